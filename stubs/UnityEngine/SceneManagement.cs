// Stand-in for UnityEngine.SceneManagement: scenes are not assets here; LoadScene ends the current scene's objects
// and runs the builder the host registered for the name (Host.RegisterScene).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string activeName = "";
        internal static string pending;

        public static Scene GetActiveScene() => new Scene { name = activeName };

        // During a frame the load happens at the end of that frame; otherwise at once.
        public static void LoadScene(string sceneName)
        {
            if (Engine.inStep) pending = sceneName;
            else Load(sceneName);
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            Load(name);
        }

        static void Load(string sceneName)
        {
            foreach (var go in Engine.objects.ToArray())
            {
                if (go.transform.parent == null && !go.dontDestroy) Engine.DestroyNow(go);
            }
            activeName = sceneName;
            if (builders.TryGetValue(sceneName, out var build)) Host.Build(build);
        }

        internal static void Reset()
        {
            builders.Clear();
            activeName = "";
            pending = null;
        }
    }
}
