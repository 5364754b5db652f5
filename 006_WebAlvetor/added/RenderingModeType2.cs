[System.Flags]
internal enum RenderingModeType2
{
    Normal = 1 << 0,
    Transparent = 1 << 1,
    TransparentMask = 1 << 2,
}
