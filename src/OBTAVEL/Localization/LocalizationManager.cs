/*
 * Keeps one language's string table and finds its sound clips. Setting CurrentLanguage reloads the
 * table at once and raises OnLanguageLoaded. GetString loads the table lazily on first use, so the
 * default language, the enum's first member, is read without any setter call. GetSound looks in
 * the language folder before the shared one.
 */
using System;
using System.Collections.Generic;

using Languages;

using UnityEngine;

namespace OBTAVEL.Localization
{
    /// Strings and voice clips of the current language.
    /// Strings: Resources/Localization/<Language>.txt, one "key=value" a line.
    /// Sounds: Resources/Sounds/<Language>/<name> (voice lines), else Resources/Sounds/<name>.
    public static class LocalizationManager
    {
        public static event Action<Language> OnLanguageLoaded;

        static Language language;
        static Dictionary<string, string> strings;

        public static Language CurrentLanguage
        {
            get { return language; }
            set
            {
                language = value;
                // Setting the same language again still rereads the file and fires the event
                // again.
                Load();
            }
        }

        /// The text for key in the current language; a missing key gives the key back.
        public static string GetString(string key)
        {
            if (strings == null)
                Load();
            string value;
            return strings.TryGetValue(key, out value) ? value : key;
        }

        public static AudioClip GetSound(string name)
        {
            // The enum formats as its name, e.g. Russian gives Sounds/Russian/name; if neither
            // path loads, null is returned.
            AudioClip clip = Resources.Load<AudioClip>("Sounds/" + language + "/" + name);
            if (clip == null)
                clip = Resources.Load<AudioClip>("Sounds/" + name);
            return clip;
        }

        static void Load()
        {
            strings = new Dictionary<string, string>();
            TextAsset file = Resources.Load<TextAsset>("Localization/" + language);
            // A missing file leaves an empty table, so every key comes back unchanged.
            if (file != null)
            {
                foreach (string line in file.text.Split('\n'))
                {
                    int eq = line.IndexOf('=');
                    // eq > 0 skips lines with no '=' and lines that start with it. A later
                    // duplicate key overwrites an earlier one, and Trim strips the '\r' of CRLF
                    // files.
                    if (eq > 0)
                        strings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            if (OnLanguageLoaded != null)
                OnLanguageLoaded(language);
        }
    }
}
