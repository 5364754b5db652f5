internal enum SyntheticBold
{
    Outline = 0,
    YLine,
}
