internal enum FormatKind
{
    Empty = 0,
    Fifth = 1,
    First = 2,
    Fourth = 3,
    Html = 4,
    RequiresCrop = 5,
    Second = 6,
    SupportsTransparency = 7,
    Third = 8,
    Xml = 9,
    Xps = 10,
}
