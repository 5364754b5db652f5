internal enum LengthUnit
{
    Point = 0,
    Pixels = 1,
    Centimeters = 2,
    Inches = 3,
    Millimeters = 4,
    Percentage = 5,
    Picas = 6,
    Points = 7,
    Auto = 8,
    UserUnits = 9,
}
