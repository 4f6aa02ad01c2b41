/*
 * Lets the Scenes enum be used with scene APIs that take names, converting each value with
 * ToString.
 */
using System.Collections.Generic;

namespace OBTAVEL
{
    public static class ScenesUsageExtension
    {
        public static LoadableObject SetNecessaryFor(this LoadableObject loadable, Scenes[] necessary_for_scenes)
        {
            // An already finished loadable is returned unchanged, without calling SetNecessaryFor.
            if (loadable.isDone == false)
            {
                HashSet<string> hashSet = new HashSet<string>();

                // Repeated scenes collapse into one entry in the HashSet.
                for (int i = 0; i < necessary_for_scenes.Length; i++)
                {
                    hashSet.Add(necessary_for_scenes[i].ToString());
                }

                return loadable.SetNecessaryFor(hashSet);
            }
            else
            {
                return loadable;
            }
        }

        // Lets a HashSet<string> of scene names take a Scenes value (by name).
        public static void Add(this HashSet<string> set, Scenes scene)
        {
            set.Add(scene.ToString());
        }
    }
}
