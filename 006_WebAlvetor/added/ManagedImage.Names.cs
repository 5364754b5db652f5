using System;

// Restored for the build: ManagedImage's members under the names other generations of its callers use.
// ImageLoader2 is XImage's twin (GetDpiX/GetDpiY = XImage.HRes/VRes statement for statement) and keeps
// obfuscated names; Graphic.Image (ImageGlue6) stores what they return as depth, rotation, duration,
// colour-profile flag and colour space (mDepth = GetPageCount() -> ogd, mRotation = GetFrameCount() -> ogw,
// mTime = GetDuration() -> ogr, mColorProfile = HasAlpha() -> ohe, mColorSpace = GetColorSpace() -> ohc),
// in XImage's order Depth, Rotation, Duration, HasColorProfile, ColorSpace; ogs is XImage.Time's movie clock
// (QuickTimeMovie branch), ogu XImage's AutoRotate test (`ogu() != settings...` as `GetSmoothing() !=
// inOptions.AutoRotate`; DescriptionBuilder: `ogw() != 0 && ogu()` = rotation and auto-rotate).
// The ImageGlue6/8 callers: SetAutoRotation = SetSmoothing (the auto-rotate setter), LoadData = LoadBytes,
// GetBitsPerPixel = GetDepth ("natural depth, in bits per pixel"), GetColorSpaceKind = GetColorSpace,
// GetFormatName = ImageType (ImageLoader2.GetFormatName returns the ImageType it stored).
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

	// oge: ImageLoader2.IsMultiPage() => image.oge(); no copy shows the member and several bool() members fit by
	// shape only, so it is written from that caller's name: more than one frame (this class's FrameCount).
	internal bool oge() { return FrameCount > 1; }
}
