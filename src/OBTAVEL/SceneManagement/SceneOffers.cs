using System;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.SceneManagement
{
    // An offer gets its turn on every scene switch, after the fade out and before the load.
    public interface ISceneOffer
    {
        // Returns the scene to load instead of `to` (or `to` itself). Redirects run before BeforeLoad.
        string Redirect(string from, string to);

        // Called with the final target (interstitials, screen sleep).
        void BeforeLoad(string from, string to);
    }

    // The framework creates every class marked with it at start and adds it with SceneLoaderBase.AddOffer.
    [AttributeUsage(AttributeTargets.Class)]
    public class InitializeSceneOffer : Attribute
    {
    }

    // Leaving a listed scene opens OfferScene() instead of the one asked for (rate-me, purchase).
    public abstract class RedirectSceneOffer : ISceneOffer
    {
        public abstract HashSet<string> ScenesList();

        public abstract string OfferScene();

        // The scene asked for when the player was last sent to OfferScene(); the offer scene goes on to it.
        public string KeptScene { get; private set; }

        public string Redirect(string from, string to)
        {
            if (!ScenesList().Contains(from))
            {
                return to;
            }
            KeptScene = to;
            return OfferScene();
        }

        public void BeforeLoad(string from, string to)
        {
        }
    }

    // Keeps the screen awake while a listed scene is active.
    public abstract class SleeplessSceneBaseOffer : ISceneOffer
    {
        public abstract HashSet<string> ScenesList();

        public string Redirect(string from, string to)
        {
            return to;
        }

        public void BeforeLoad(string from, string to)
        {
            Screen.sleepTimeout = ScenesList().Contains(to) ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;
        }
    }
}
