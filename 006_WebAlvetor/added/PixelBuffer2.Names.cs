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
