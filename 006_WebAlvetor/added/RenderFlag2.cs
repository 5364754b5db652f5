[System.Flags]
internal enum RenderFlag2
{
    KeepCmyk = 1 << 0,
    KeepPalette = 1 << 1,
}
