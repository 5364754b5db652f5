internal enum GradientSpreadMethod
{
    spreadPad = 0,
    spreadReflect = 1,
    spreadRepeat = 2,
}
