internal enum BlendMode3
{
    Difference = 0,
    Lighten = 1,
    Normal = 2,
    Screen = 3,
    ColorDodge = 4,
    Darken = 5,
    Exclusion = 6,
    HardLight = 7,
    Multiply = 8,
    Overlay = 9,
    Color = 10,
    ColorBurn = 11,
    Hue = 12,
    Luminosity = 13,
    Saturation = 14,
    SoftLight = 15,
}
