using System;

internal sealed partial class PixMap
{
	public void SetBpc(int value) { SetRenderQuality(value); }
	public void SetConstantAlpha(double value) { SetResolution(value); }
	public void SetColorSpace(ColorSpaceConverter colorSpace) { Convert(colorSpace); }
	public void SetPalette(string palette, int maxSize, bool dither) { DrawText(palette, maxSize, dither); }
	public void Separate() { Normalize(); }

	public void SetContent(byte[] data, int offset, int length)
	{
		SetData(data, offset, length);
	}

	public void SetContent(IntPtr data, int length)
	{
		Decode();
		AddData(data, length);
	}
}
