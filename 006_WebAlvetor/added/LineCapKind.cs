// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
// The ImageGlue8/9 Pen casts its public LineCap to this kind and back, so the values are the public enum's
// (Flat 0, Square 1, Round 2, Triangle 3, NoAnchor 0x10 ... SlashAnchor 0x1D), matched by name: the anchor
// caps under their shape names (RoundAnchor = Circle, DiamondAnchor = Diamond, ArrowAnchor = StealthArrow,
// ButtAnchor = Butt, BigButtAnchor = LongButt). LongClosedArrow has no public value: 0x17, the free slot
// after ClosedArrowAnchor (as BigButtAnchor follows ButtAnchor).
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
