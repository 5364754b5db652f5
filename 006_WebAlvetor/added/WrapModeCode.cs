internal enum WrapModeCode
{
    Tile = 0,
    Clamp = 1,
}
