using System;

internal partial class ManagedImage
{
	internal int ogd() { return GetDepth(); }
	internal int ogw() { return GetRotation(); }
	internal double ogr() { return GetDuration(); }
	internal double ogs() { return GetMovieTime(); }
	internal bool ohe() { return HasColorProfile(); }
	internal ColorSpaceKind ohc() { return GetColorSpace(); }
	internal bool ogu() { return GetSmoothing(); }

	internal void SetAutoRotation(bool value) { SetSmoothing(value); }
	internal void LoadData(byte[] data) { LoadBytes(data); }
	internal int GetBitsPerPixel() { return GetDepth(); }
	internal ColorSpaceKind GetColorSpaceKind() { return GetColorSpace(); }
	internal string GetFormatName() { return ImageType; }

	// oge: whether the image has more than one frame.
	internal bool oge() { return FrameCount > 1; }
}
