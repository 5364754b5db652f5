// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum BlendMode4
{
    Normal = 0,
    Inner = 1,
    Multiply = 2,
    OnTop = 3,
    Screen = 4,
}
