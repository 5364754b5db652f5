/*
 * Reads pixels from a packed byte array. Each pixel is either two bytes, gray then alpha, or four
 * bytes, red, green, blue then alpha. GetPixel returns one pixel as a Color32, GetColors converts
 * all of them to PdfColor, and GetColorSpace reports the color space that the stride implies.
 */
using System;
using System.Diagnostics;

internal sealed partial class PixelBuffer2
{
	private int count;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int bytesPerPixel;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte[] data;
	internal PixelBuffer2 (int count, int bytesPerPixel, byte[] data)
	{
		SetCount (count);
		this.bytesPerPixel = bytesPerPixel;
		this.data = data;
	}
	internal Color32 GetPixel (int index)
	{
		if (index >= GetCount () || index < 0)
			throw new ArgumentException (ManifestStrings.ResolveString (-42025300));
		// Index 3 with 4 bytes per pixel reads bytes 12 to 15.
		int offset = index * bytesPerPixel;
		if (bytesPerPixel == 2)
			return Color32.FromBytes (data[offset + 1], data[offset], data[offset], data[offset]);
		if (bytesPerPixel == 4)
			return Color32.FromBytes (data[offset + 3], data[offset], data[offset + 1], data[offset + 2]);
		throw new InvalidOperationException (ManifestStrings.ResolveString (-42025327) + bytesPerPixel.ToString ());
	}
	public PdfColor[] GetColors ()
	{
		PdfColor[] colors = new PdfColor[GetCount ()];
		for (int i = 0; i < GetCount (); i++) {
			int offset = i * bytesPerPixel;
			if (bytesPerPixel == 2) {
				PdfColor gray = PdfColor.FromGray (data[offset++]);
				gray.Alpha = data[offset];
				colors[i] = gray;
			}
			else if (bytesPerPixel == 4) {
				PdfColor rgb = PdfColor.FromRgb (data[offset++], data[offset++], data[offset++]);
				rgb.Alpha = data[offset];
				colors[i] = rgb;
			}
		}
		return colors;
	}
	internal ColorSpaceKind GetColorSpace ()
	{
		// Any stride other than 2 reports DeviceRGB.
		if (bytesPerPixel != 2)
			return ColorSpaceKind.DeviceRGB;
		return ColorSpaceKind.DeviceGray;
	}
	public int GetCount ()
	{
		return count;
	}
	private void SetCount (int value)
	{
		count = value;
	}
}
