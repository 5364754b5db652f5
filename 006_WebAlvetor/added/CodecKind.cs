[System.Flags]
internal enum CodecKind
{
    Office = 1 << 0,
    Html = 1 << 1,
    Raw = 1 << 2,
    Xps = 1 << 3,
    CHROMIUM = 1 << 4,
    Internal = 1 << 5,
    None = 0,
    Pdf = 1 << 6,
    Standard = 1 << 7,
    Vector = 1 << 8,
    WEBKIT = 1 << 9,
}
