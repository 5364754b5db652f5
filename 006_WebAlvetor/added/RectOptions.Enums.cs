partial class RectOptions
{
	internal enum RectMode
	{
		Image = 0,
		Context = 1,
		NoInterpolate = 2,
		Solid = 3,
	}
}
