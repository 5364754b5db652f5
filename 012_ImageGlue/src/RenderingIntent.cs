/// <summary>
/// Names the four rendering intents with integer codes 0 through 3.
/// </summary>
internal enum RenderingIntent : int
{
    Perceptual = 0,
    RelativeColorimetric = 1,
    Saturation = 2,
    AbsoluteColorimetric = 3
}
