// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum BuildKind
{
    Contextual = 0,
    Extended = 1,
    None = 2,
    StringArray = 3,
    Values = 4,
}
