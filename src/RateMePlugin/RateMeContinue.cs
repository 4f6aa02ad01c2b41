using System;
using OBTAVEL;
using UnityEngine;
using UnityEngine.UI;

namespace RateMePlugin
{
    // The rate-me scene's button: a press goes on, with the usual fade, to the scene the offer was opened instead of.
    public class RateMeContinue : MonoBehaviour
    {
        private void Awake()
        {
            Button btn = GetComponent<Button>();
            if (btn) btn.onClick.AddListener(Continue);
        }

        private void Continue()
        {
            string kept = SceneLoader.FindOffer<RataMeBaseOffer>().KeptScene;
            SceneLoader.SwitchToScene((Scenes)Enum.Parse(typeof(Scenes), kept));
        }
    }
}
