/*
 * Fills the required Text component with the localized string keyed by the alias enum's name. It
 * refreshes on enable and whenever LocalizationManager raises OnLanguageLoaded while the component
 * is enabled, and it unsubscribes on disable.
 */
using OBTAVEL.Audio;

using UnityEngine;
using UnityEngine.UI;

using Languages;

namespace OBTAVEL.Localization
{
    [RequireComponent(typeof(Text))]
    [AddComponentMenu("UI/OBTAVEL/Localized Text Enum Key")]
    public class LanguageText : MonoBehaviour
    {
        public AliasNames alias;

        private void OnEnable()
        {
            Refresh();
            LocalizationManager.OnLanguageLoaded += Refresh;
        }

        private void OnDisable()
        {
            LocalizationManager.OnLanguageLoaded -= Refresh;
        }

        /// <summary>
        /// The Language parameter is there so the method can subscribe to OnLanguageLoaded; the
        /// text comes from the current lookup instead.
        /// </summary>
        public void Refresh(Language any_lang=default)
        {
            var text = GetComponent<Text>();
            text.text = LocalizationManager.GetString(alias.ToString());
        }

        public enum AliasNames
        {
            play_btn,
        }
    }
}
