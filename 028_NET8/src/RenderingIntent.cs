/// <summary>
/// Four colour rendering intents, perceptual through absolute colorimetric, as 0 to 3.
/// </summary>
internal enum RenderingIntent : int
{
	Perceptual = 0,
	RelativeColorimetric = 1,
	Saturation = 2,
	AbsoluteColorimetric = 3,
}
