namespace OBTAVEL_Tutorials
{
    /// <summary>Clip names of the finger skeleton; None means no clip.</summary>
    public enum FingerAnimations
    {
        None,
        Swipe_Up,
        Tap,
        Tap_Down,
        Tap_Up,
        Shake,
        Zoom_In,
        Double_Tap,
        Twist_ClockWise,
        Point_Up,
        Wipe
    }

    // The names of these three are the suffixes of the finger clips ("Swipe_Left", "Twist_CounterClockWise",
    // "Zoom_Out", ...).
    public enum Directions
    {
        Left,
        Right,
        Up,
        Down
    }

    public enum RotationType
    {
        ClockWise,
        CounterClockWise
    }

    public enum ZoomType
    {
        In,
        Out
    }
}
