/*
 * Static facade whose four members each forward to the matching SceneLoaderBase offer method; the
 * generic RemoveOffer maps to the plural RemoveOffers.
 */
using System;

using UnityEngine;
using OBTAVEL.SceneManagement;

namespace OBTAVEL
{
    [Obsolete("Logic moved to SceneLoader.")]
    public static class OffersManager
    {
        public static void AddOffer(ISceneOffer offer) => SceneLoaderBase.AddOffer(offer);

        public static void RemoveOffer(ISceneOffer offer) => SceneLoaderBase.RemoveOffer(offer);

        public static void RemoveOffer<T>() where T : ISceneOffer => SceneLoaderBase.RemoveOffers<T>();

        public static T Find<T>() where T : ISceneOffer => SceneLoaderBase.FindOffer<T>();
    }
}
