internal enum ValueKind3
{
    Gray = 0,
    CMYK = 1,
    Lab = 2,
}
