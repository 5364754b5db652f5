internal enum Colour
{
    Aliased = 0,
    AntiAliased = 1,
}
