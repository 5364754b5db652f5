internal enum AtomKind
{
    Dictionary = 0,
    None = 1,
    Array = 2,
    Boolean = 3,
    Font = 4,
    Lookup = 5,
    Name = 6,
    Number = 7,
}
