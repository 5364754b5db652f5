internal enum ColorAlgorithm
{
    Clip = 0,
    Fill = 1,
    None = 2,
    Standard = 3,
    Stroke = 4,
}
