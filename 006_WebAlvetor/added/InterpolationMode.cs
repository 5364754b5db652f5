internal enum InterpolationMode
{
    LinearRgb = 0,
    OriginOnly = 1,
}
