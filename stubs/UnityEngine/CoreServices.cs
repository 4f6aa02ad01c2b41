// Stand-in for UnityEngine.Time, Debug, Random, PlayerPrefs, Resources, TextAsset and KeyCode.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        static float scale = 1f;

        public static float time => (float)timeD;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }

        // Unity refuses a negative scale.
        public static float timeScale
        {
            get => scale;
            set
            {
                // Only negative values are refused here; Unity also refuses values above 100.
                if (value < 0f)
                {
                    Debug.LogError("Time.timeScale is out of range. The value needs to be between 0 and 100.");
                    return;
                }
                scale = value;
            }
        }

        internal static void Reset()
        {
            timeD = 0;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            scale = 1f;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Random
    {
        internal const int ResetSeed = 12345;
        /// <summary>
        /// With this fixed seed, every run gives the same sequence until InitState is called. Unity
        /// seeds its generator differently at each startup.
        /// </summary>
        static System.Random rng = new System.Random(ResetSeed);

        public static void InitState(int seed) => rng = new System.Random(seed);

        public static float value => (float)rng.NextDouble();

        // The top is excluded, as in Unity.
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
        }

        /// <summary>
        /// Here max is never returned, since NextDouble is below 1. Unity's float Range can return
        /// max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
        public static void Save() { }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    // Files under <output>/Resources/ (copied from src/Resources). Sounds are missing art: a blank placeholder clip.
    public static class Resources
    {
        public const float PlaceholderClipLength = 1f;

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            string fileName = Path.GetFileName(path);
            if (type == typeof(AudioClip)) return new AudioClip(fileName, PlaceholderClipLength);
            if (type != typeof(TextAsset) && type != typeof(Object)) return null;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            var files = Directory.GetFiles(dir, fileName + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (var f in files)
            {
                if (f.EndsWith(".meta")) continue;
                return new TextAsset(File.ReadAllText(f)) { name = fileName };
            }
            return null;
        }
    }

    public enum KeyCode
    {
        Space = 32
    }
}
