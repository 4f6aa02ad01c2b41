/*
 * Registers a small banner lifecycle with ServiceFade that hides the banner on a fixed set of
 * scenes and forces a bottom position on a few others, deferring every other scene to the base
 * class. Both tables are filled once in the constructor and only read afterwards.
 */
using System;
using System.Collections.Generic;
using OBTAVEL.ADS.Core;
using OBTAVEL.SceneManagement;

using UnityEngine;


namespace OBTAVEL.ADS
{
    public class SmallBannerLifecycle:SmallBannerAdLifecycle
    {
        /// <summary>
        /// Scene names for which IsVisibleOnScene answers false without asking the base; matching
        /// uses case-sensitive string equality.
        /// </summary>
        private readonly HashSet<string> not_allowed_scenes = new HashSet<string> ();

        /// <summary>
        /// Dictionary.Add throws on a repeated key, so listing a scene twice here fails
        /// construction, while the hidden set silently ignores duplicates.
        /// </summary>
        private readonly Dictionary<string, AdPosition> position_override_scenes = new Dictionary<string, AdPosition> ();


        public SmallBannerLifecycle ()
        {
            FillSceneArray ();
        }

        [AwakeStatic]
        public new static void StaticAwake()
        {
            // Reports this type to AwakeStatic, then hands a new instance, whose tables the
            // constructor has already filled, to ServiceFade.
            AwakeStatic.Done(typeof(SmallBannerLifecycle));
            ServiceFade.AddReceiver(new SmallBannerLifecycle());
        }

        private void FillSceneArray ()
        {

            not_allowed_scenes.Add( Scenes.MainMenu);
            not_allowed_scenes.Add(Scenes.PurchaseMeNew);
            not_allowed_scenes.Add(Scenes.RateMeScene);
            not_allowed_scenes.Add(Scenes.HomeADSBox);
            not_allowed_scenes.Add(Scenes.s2LivingRoom);
            not_allowed_scenes.Add(Scenes.s6ThingsSorting);
            not_allowed_scenes.Add( Scenes.s8Hall );
            not_allowed_scenes.Add(Scenes.s10AirportOutdoor);
            not_allowed_scenes.Add(Scenes.s11AirportIndorPart1Entry);
            not_allowed_scenes.Add(Scenes.s13AirportIndorPart2TicketsCheck);
            not_allowed_scenes.Add(Scenes.s15AirportIndorPart3GetOut);
            not_allowed_scenes.Add(Scenes.s17AirportIndorPart4Cases);
            not_allowed_scenes.Add(Scenes.s16BoardingFlightLanding);
            not_allowed_scenes.Add(Scenes.s18AirportIndorPart5Corridor);
            

            // Keys are stored as strings, so they must match the scene_name passed to
            // GetPositionOnScene exactly.
            position_override_scenes.Add(Scenes.s12BaggageInspection.ToString(),AdPosition.Bottom);
            position_override_scenes.Add(Scenes.s16BoardingFlightLanding.ToString(),AdPosition.Bottom);
            position_override_scenes.Add(Scenes.s14FindTheTicket.ToString(),AdPosition.Bottom);
        }

        protected override bool IsVisibleOnScene(string scene_name)
        {
            if (not_allowed_scenes.Contains(scene_name))
            {
                return false;
            }
            return base.IsVisibleOnScene(scene_name);
        }

        /// <summary>
        /// A scene in the table gets its stored position, which is Bottom for all three entries;
        /// other scenes get the base answer.
        /// </summary>
        protected override AdPosition GetPositionOnScene(string scene_name)
        {
            if (position_override_scenes.ContainsKey(scene_name))
            {
                return position_override_scenes[scene_name];
            }
            return base.GetPositionOnScene(scene_name);
        }
    }
}
