// The game's own enums; serialized ones keep their declaration order.

public enum Players
{
    Liza,
    Malysh,
    Druzhok,
    Father,
    Gena,
    Mother,
    Roza,
}

public enum BagColor
{
    Black,
    Blue,
    Green,
    LightBlue,
    Orange,
    Red,
    Violet,
    Yellow,
}

/// Kinds of the baggage items on the shelf; none matches nothing.
public enum Things
{
    none,
    razor,
    magazine,
    hat,
    cap,
    alarm,
    glasses,
    camera,
    teddy,
    wallet,
    doll,
    book,
}

public enum CorridorRoom
{
    First,
    Second,
    Third,
    Fourth,
    End,
    Finish,
}

namespace Galvovan
{
    public enum AspectRation
    {
        aspect4_3,
        aspect16_9,
        aspect18_9,
        aspect16_12,
    }
}

namespace old
{
    public enum Aspects
    {
        wide,
        iPad,
        t1610,
        other,
    }
}
