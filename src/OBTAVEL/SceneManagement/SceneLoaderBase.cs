/*
 * Runs one switch at a time as a coroutine on a runner object kept across loads. The switch fades
 * out, passes the target through every offer's Redirect in registration order, calls each
 * BeforeLoad with the final target, waits for pending load handles, loads, then fades in.
 * Receivers are told by the runner's Update, not by the coroutine, whenever the active scene name
 * changes. Boot resets all shared state and registers offers before the static awakes run, so
 * those awakes can find offers or add receivers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL.SceneManagement
{
    // The offer registry and the scene switch; the framework boots itself here.
    public abstract class SceneLoaderBase
    {
        // The object the switch runs on, kept across loads. It tells the fade receivers when the active scene
        // changes (also the first scene, which the player loads without a switch).
        private class Runner : MonoBehaviour
        {
            /// <summary>
            /// The last scene name handed to receivers; Boot nulls it so the scene active after a
            /// reset is announced again.
            /// </summary>
            internal string told;

            private void Update()
            {
                string active = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
                // An empty name, before any scene is loaded, is never announced.
                if (!string.IsNullOrEmpty(active) && active != told)
                {
                    told = active;
                    ServiceFade.TellSwitched(active);
                }
            }
        }

        private static readonly List<ISceneOffer> offers = new List<ISceneOffer>();
        private static Runner runner;
        /// <summary>
        /// Set by Switch and cleared only at the very end of SwitchRoutine.
        /// </summary>
        private static bool switching;

        public static void AddOffer(ISceneOffer offer)
        {
            offers.Add(offer);
        }

        public static void RemoveOffer(ISceneOffer offer)
        {
            offers.Remove(offer);
        }

        public static void RemoveOffers<T>() where T : ISceneOffer
        {
            offers.RemoveAll(o => o is T);
        }

        /// <summary>
        /// The first registered offer of type T, or null when there is none.
        /// </summary>
        public static T FindOffer<T>() where T : ISceneOffer
        {
            return offers.OfType<T>().FirstOrDefault();
        }

        // Starts a switch unless one is running.
        protected static void Switch(string scene, bool fade)
        {
            // A running switch drops the new request, unless the runner was destroyed, which stops
            // its coroutine and would otherwise leave switching stuck at true.
            if (switching && runner != null)
            {
                return;
            }
            switching = true;
            GetRunner().StartCoroutine(SwitchRoutine(scene, fade));
        }

        private static IEnumerator SwitchRoutine(string to, bool fade)
        {
            string from = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            // Before any scene is active, offers see "None" as the source.
            if (string.IsNullOrEmpty(from))
            {
                from = "None";
            }
            if (fade)
            {
                yield return ServiceFade.FadeOut();
            }
            // The snapshot lets an offer add or remove offers during its turn. Redirects chain:
            // each one gets the previous result, so after one offer turns s2LivingRoom into its
            // offer scene, the next sees that scene name.
            ISceneOffer[] turn = offers.ToArray();
            foreach (ISceneOffer offer in turn)
            {
                to = offer.Redirect(from, to);
            }
            foreach (ISceneOffer offer in turn)
            {
                offer.BeforeLoad(from, to);
            }
            // Polled once a frame; IsPendingFor also drops handles that are already done.
            while (LoadableObject.IsPendingFor(to))
            {
                yield return null;
            }
            UnityEngine.SceneManagement.SceneManager.LoadScene(to);
            yield return null; // loaded at the end of the frame; the runner's Update tells the receivers
            if (fade)
            {
                yield return ServiceFade.FadeIn();
            }
            // Cleared only after the fade in, so requests made while fading in are ignored.
            switching = false;
        }

        private static Runner GetRunner()
        {
            // A destroyed runner compares equal to null, so after a reset a new runner is built
            // along with a new overlay.
            if (runner == null)
            {
                GameObject go = new GameObject("SceneLoader", typeof(RectTransform));
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
                // The overlay lives on the runner's object, which is why that object is created
                // with a RectTransform; it starts clear, disabled and ignoring the pointer.
                ServiceFade.overlay = go.AddComponent<Image>();
                ServiceFade.overlay.color = new Color(0f, 0f, 0f, 0f);
                ServiceFade.overlay.enabled = false;
                ServiceFade.overlay.raycastTarget = false;
            }
            return runner;
        }

        // Runs at start (and again after an engine reset): offers, then the static awakes.
        [RuntimeInitializeOnLoadMethod]
        private static void Boot()
        {
            offers.Clear();
            ServiceFade.Clear();
            LoadableObject.Clear();
            switching = false;
            Type[] types = typeof(SceneLoaderBase).Assembly.GetTypes();
            // Sorting by full name keeps registration order, and with it the Redirect order, the
            // same on every run.
            foreach (Type t in types.Where(t => t.IsDefined(typeof(InitializeSceneOffer), false)).OrderBy(t => t.FullName))
            {
                AddOffer((ISceneOffer)Activator.CreateInstance(t));
            }
            // Offers already exist here, so a static awake can find or remove them.
            AwakeStatic.RunAll(typeof(SceneLoaderBase).Assembly);
            // With told nulled, the next Update announces the current scene even if it is the same
            // one as before the reset.
            GetRunner().told = null;
        }
    }
}
