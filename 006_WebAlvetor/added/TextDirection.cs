internal enum TextDirection
{
    Forward = 0,
    Backward = 1,
    RightToLeft = 2,
}
