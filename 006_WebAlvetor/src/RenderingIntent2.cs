/// <summary>
/// The four ICC rendering intents, numbered 0 to 3, stored as int.
/// </summary>
internal enum RenderingIntent2 : int
{
	Perceptual = 0,
	RelativeColorimetric = 1,
	Saturation = 2,
	AbsoluteColorimetric = 3,
}
