namespace OBTAVEL.Basement
{
    // FADE: the loader fades the screen out and in. BLOCK: the caller has faded itself, no fade.
    public enum TransitionMethod
    {
        FADE,
        BLOCK
    }
}
