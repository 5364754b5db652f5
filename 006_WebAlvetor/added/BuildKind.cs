internal enum BuildKind
{
    Contextual = 0,
    Extended = 1,
    None = 2,
    StringArray = 3,
    Values = 4,
}
