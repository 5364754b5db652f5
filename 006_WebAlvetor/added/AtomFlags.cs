[System.Flags]
internal enum AtomFlags
{
    Number = 1 << 0,
    Reference = 1 << 1,
    String = 1 << 2,
    Name = 1 << 3,
    Array = 1 << 4,
    Operator = 1 << 5,
    Unknown = 1 << 6,
    Dictionary = 1 << 7,
    None = 0,
    Null = 1 << 8,
    Stream = 1 << 9,
    Boolean = 1 << 10,
    Dict = 1 << 11,
    Text = 1 << 12,
}
