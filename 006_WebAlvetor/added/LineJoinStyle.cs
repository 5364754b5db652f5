internal enum LineJoinStyle
{
    HonorAndPreserve = 0,
    Honor = 1,
}
