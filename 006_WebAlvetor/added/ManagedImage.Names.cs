using System;

internal partial class ManagedImage
{

	internal string GetFormatName() { return ImageType; }

	// oge: whether the image has more than one frame.
	internal bool oge() { return FrameCount > 1; }
}
