internal enum BrushTarget
{
    Fill = 0,
    Stroke = 1,
}
