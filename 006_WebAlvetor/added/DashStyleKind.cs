// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum DashStyleKind
{
    Array = 0,
    Dash = 1,
    DashDot = 2,
    DashDotDot = 3,
    Dot = 4,
    Solid = 5,
}
