using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL.SceneManagement
{
    // Told of every scene switch, once the new scene is loaded and before it fades in.
    public interface IFadeReceiver
    {
        void OnSceneSwitched(string sceneName);
    }

    // The screen fade of scene switches (a full-screen black Image) and the receivers told of each switch.
    public static class ServiceFade
    {
        public const float duration = 0.3f;

        private static readonly List<IFadeReceiver> receivers = new List<IFadeReceiver>();
        internal static Image overlay;

        public static void AddReceiver(IFadeReceiver receiver)
        {
            receivers.Add(receiver);
        }

        internal static void Clear()
        {
            receivers.Clear();
        }

        internal static void TellSwitched(string sceneName)
        {
            foreach (IFadeReceiver receiver in receivers.ToArray())
            {
                receiver.OnSceneSwitched(sceneName);
            }
        }

        internal static IEnumerator FadeOut()
        {
            return Fade(0f, 1f);
        }

        internal static IEnumerator FadeIn()
        {
            return Fade(1f, 0f);
        }

        // Unscaled time, so a paused game still switches. The overlay covers the screen; it is off when clear
        // and never takes the pointer.
        private static IEnumerator Fade(float from, float to)
        {
            RectTransform rect = (RectTransform)overlay.transform;
            rect.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
            rect.sizeDelta = new Vector2(Screen.width, Screen.height);
            overlay.enabled = true;
            for (float t = 0f; t < duration; t += Time.unscaledDeltaTime)
            {
                overlay.color = new Color(0f, 0f, 0f, Mathf.Lerp(from, to, t / duration));
                yield return null;
            }
            overlay.color = new Color(0f, 0f, 0f, to);
            overlay.enabled = to > 0f;
        }
    }
}
