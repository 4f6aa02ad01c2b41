/*
 * Points the rate-me offer at RateMeScene and gives its base class a set holding s9Entrance and
 * s18AirportIndorPart5Corridor, built once and returned as the same instance by every ScenesList
 * call.
 */
using System.Collections.Generic;
using OBTAVEL;
using OBTAVEL.SceneManagement;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RateMePlugin
{
    [InitializeSceneOffer]
    public class RateMeOffer : RataMeBaseOffer
    {
        private readonly HashSet<string> rate_me_after_end;

        public RateMeOffer ()
        {
            HashSet<string> list = new HashSet<string>();

            list.Add ( Scenes.s9Entrance );
            list.Add ( Scenes.s18AirportIndorPart5Corridor );

            rate_me_after_end = list;
        }

        public override HashSet<string> ScenesList ()
        {
            return rate_me_after_end;
        }

        public override string OfferScene ()
        {
            return Scenes.RateMeScene.ToString ();
        }
    }
}
