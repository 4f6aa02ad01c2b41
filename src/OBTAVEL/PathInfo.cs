namespace OBTAVEL
{
    // The path of an asset bundle (prefix + postfix; unique: loaded once). Nothing loads bundles, so it keeps none.
    public class PathInfo
    {
        public PathInfo(string postfix, bool unique = true)
        {
        }

        public PathInfo(string prefix, string postfix)
        {
        }
    }
}
