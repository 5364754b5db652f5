internal enum LineCapKind
{
    Flat = 0,
    Square = 1,
    Round = 2,
    Triangle = 3,
    NoAnchor = 0x10,
    Circle = 0x12,
    Diamond = 0x13,
    StealthArrow = 0x14,
    OpenArrow = 0x15,
    ClosedArrow = 0x16,
    LongClosedArrow = 0x17,
    Butt = 0x18,
    LongButt = 0x19,
    ReverseOpenArrow = 0x1A,
    ReverseClosedArrow = 0x1C,
    Slash = 0x1D,
}
