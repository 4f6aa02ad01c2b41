namespace OBTAVEL
{
    // The path of an asset bundle: prefix + postfix; unique marks a bundle loaded once.
    public class PathInfo
    {
        private readonly string prefix;
        private readonly string postfix;
        private readonly bool unique;

        public PathInfo(string postfix, bool unique = true)
        {
            this.postfix = postfix;
            this.unique = unique;
        }

        public PathInfo(string prefix, string postfix)
        {
            this.prefix = prefix;
            this.postfix = postfix;
            unique = true;
        }
    }
}
