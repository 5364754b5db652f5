internal enum ScaleMode
{
    NoScale = 0,
    ExactFit = 1,
    NoBorder = 2,
    ShowAll = 3,
    Custom = 4,
    Fill = 5,
    Fit = 6,
    Stretch = 7,
}
