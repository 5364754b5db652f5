// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum ColorAlgorithm
{
    Clip = 0,
    Fill = 1,
    None = 2,
    Standard = 3,
    Stroke = 4,
}
