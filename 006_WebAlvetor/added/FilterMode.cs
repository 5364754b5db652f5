internal enum FilterMode
{
    Add = 0,
    Darken = 1,
    Difference = 2,
    HardLight = 3,
    Invert = 4,
    Lighten = 5,
    Multiply = 6,
    Overlay = 7,
    Screen = 8,
    Subtract = 9,
    Alpha = 10,
    Erase = 11,
    Layer = 12,
    Normal = 13,
}
