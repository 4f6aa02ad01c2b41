/*
 * Keeps the old name usable by passing both constructors' arguments unchanged to PathInfo, which
 * it extends.
 */
using UnityEngine;

namespace OBTAVEL.AssetBundles
{
    [System.Obsolete("Class renamed to OBTAVEL.PathInfo")]
    public class PathToBundle : PathInfo
    {
        public PathToBundle(string postfix, bool unique = true) : base(postfix, unique) { }
        public PathToBundle(string prefix, string postfix) : base(prefix, postfix) { }
    }
}
