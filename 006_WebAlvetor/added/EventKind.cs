internal enum EventKind
{
    Fill = 0,
    Stroke = 1,
    Primary = 2,
    Secondary = 3,
}
