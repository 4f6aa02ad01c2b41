// Stands in for spine-unity's SkeletonDataAsset: an asset holding the skeleton JSON, read once into SkeletonData.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public TextAsset skeletonJSON;
        SkeletonData data;

        /// <summary>Null (logged unless quiet) when the asset has no skeleton JSON.</summary>
        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (data == null && skeletonJSON != null)
            {
                data = SkeletonData.FromJson(skeletonJSON.text);
            }
            if (data == null && !quiet)
            {
                Debug.LogError("Skeleton JSON is missing on SkeletonDataAsset " + name);
            }
            return data;
        }
    }
}
