internal enum ColorKind
{
    Matrix = 0,
    Transform = 1,
    Factors = 2,
    Transform2 = 3,
    Transform3 = 4,
    Transform4 = 5,
    ColorMatrix3 = 6,
    ColorTransform = 7,
    ChannelFactors = 8,
    ColorTransform2 = 9,
    ColorTransform3 = 10,
    ColorTransform4 = 11,
}
