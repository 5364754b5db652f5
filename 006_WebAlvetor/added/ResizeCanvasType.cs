internal enum ResizeCanvasType
{
    Auto = 0,
    Minimum = 1,
    None = 2,
}
