[System.Flags]
internal enum AlignmentKind
{
    Round = 1 << 0,
    None = 0,
    Square = 1 << 1,
    Bevel = 1 << 2,
    Flat = 1 << 3,
    Near = 1 << 4,
}
