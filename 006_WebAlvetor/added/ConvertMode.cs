internal enum ConvertMode
{
    Align = 0,
    ExactFit = 1,
    Fit = 2,
    NoBorder = 3,
    NoScale = 4,
    None = 5,
    Scale = 6,
    ScaleToFit = 7,
    ShowAll = 8,
}
