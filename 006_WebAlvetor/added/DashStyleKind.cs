internal enum DashStyleKind
{
    Array = 0,
    Dash = 1,
    DashDot = 2,
    DashDotDot = 3,
    Dot = 4,
    Solid = 5,
}
