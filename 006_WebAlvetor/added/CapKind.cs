internal enum CapKind
{
    Butt = 0,
    Flat = 0,
    Round = 1,
    Square = 2,
}
