namespace OBTAVEL
{
    /// The game's name for the audio API; all members come from AudioControllerBase.
    public abstract class AudioController : Audio.AudioControllerBase
    {
    }

    /// Sound channel groups.
    public enum StreamGroup
    {
        FX,
        VOICE,
        MUSIC,
    }
}
