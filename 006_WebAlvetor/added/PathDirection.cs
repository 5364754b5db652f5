// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum PathDirection
{
    Forward = 0,
    Left = 1,
    Backward = 2,
    Right = 3,
}
