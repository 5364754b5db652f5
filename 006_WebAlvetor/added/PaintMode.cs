internal enum PaintMode
{
    Fill = 0,
    Stroke = 1,
    FillAndStroke = 2,
}
