/*
 * Looks up a sound through LocalizationManager.GetSound, passing only the name; the multilanguage
 * flag is not used.
 */
using OBTAVEL.Localization;

using UnityEngine;

namespace OBTAVEL.Audio
{
    [System.Obsolete("This logic move to LocalizationManager.")]
    public static class LanguageAudio
    {
        public static AudioClip GetSoundByName(string name, bool multilanguage = true)
        {
            return LocalizationManager.GetSound(name);
        }
    }
}
