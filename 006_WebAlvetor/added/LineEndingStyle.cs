internal enum LineEndingStyle
{
    kjb = 0,
    kjf = 1,
    Ant = 2,
    BigDot = 3,
    Chevron1 = 4,
    Chevron2 = 5,
    Dash = 6,
    DashDot = 7,
    Dot = 8,
    DoubleDash = 9,
    DoubleDot = 10,
    DoubleDotDash = 11,
    None = 12,
    Parking = 13,
}
