// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
[System.Flags]
internal enum ColorSpace3
{
    Fill = 1 << 0,
    JSBool = 1 << 1,
    StrokeDashArray = 1 << 2,
    None = 0,
    FillOpacity = 1 << 3,
    FillRule = 1 << 4,
    FontFamily = 1 << 5,
    FontSize = 1 << 6,
    FontStyle = 1 << 7,
    FontVariant = 1 << 8,
    FontWeight = 1 << 9,
    FormatInt = 1 << 10,
    FormatJS = 1 << 11,
    Stroke = 1 << 12,
    StrokeDashOffset = 1 << 13,
    StrokeLineCap = 1 << 14,
    StrokeLineJoin = 1 << 15,
    StrokeMiterLimit = 1 << 16,
    StrokeOpacity = 1 << 17,
    StrokeWidth = 1 << 18,
    TextAnchor = 1 << 19,
    Transform = 1 << 20,
    Units = 1 << 21,
}
