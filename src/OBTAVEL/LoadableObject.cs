using System.Collections.Generic;

namespace OBTAVEL
{
    // A load handle (an asset bundle). A scene switch waits while a handle necessary for the target is not done.
    public class LoadableObject
    {
        private static readonly List<LoadableObject> necessary = new List<LoadableObject>();

        public bool isDone;
        private HashSet<string> scenes;

        public LoadableObject SetNecessaryFor(HashSet<string> sceneNames)
        {
            scenes = sceneNames;
            if (!necessary.Contains(this))
            {
                necessary.Add(this);
            }
            return this;
        }

        internal static bool IsPendingFor(string scene)
        {
            necessary.RemoveAll(o => o.isDone);
            return necessary.Exists(o => o.scenes.Contains(scene));
        }

        internal static void Clear()
        {
            necessary.Clear();
        }
    }
}
