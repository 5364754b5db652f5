internal enum ColorInterpolationMode
{
    sRGBLinearInterpolation = 0,
    scRGBLinearInterpolation = 1,
}
