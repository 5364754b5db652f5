using System;

internal sealed partial class PixMap
{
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
