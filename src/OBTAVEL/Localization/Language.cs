namespace Languages
{
    /// The game's languages; the first is the default.
    public enum Language
    {
        English,
        Russian,
    }
}
