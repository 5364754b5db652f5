// Restored for the build: PathGeometryAdapter2 builds an indexed bitmap's palette from an image's PixelBuffer2 as
// GetColorCount() entries (2, 4, 16 or 256 for Indexed1/2/4/8) of GetColor(i), each turned into a WPF colour from a
// Color32: GetColorCount = GetCount (its entry count), GetColor = GetPixel (the one Color32(int) member).
internal sealed partial class PixelBuffer2
{
	internal int GetColorCount ()
	{
		return GetCount ();
	}
	internal Color32 GetColor (int index)
	{
		return GetPixel (index);
	}
}
