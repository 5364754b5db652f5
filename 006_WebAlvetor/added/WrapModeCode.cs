// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum WrapModeCode
{
    Tile = 0,
    Clamp = 1,
}
