// Restored for the build: enums nested in RectOptions, missing from every copy; their members are the names the code uses.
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
