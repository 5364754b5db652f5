// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum RotationMode
{
    Fleuron = 0,
    Horizontal = 1,
    None = 2,
    Vertical = 3,
}
