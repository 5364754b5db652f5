// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum EventKind
{
    Fill = 0,
    Stroke = 1,
    Primary = 2,
    Secondary = 3,
}
