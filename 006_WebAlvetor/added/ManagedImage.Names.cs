using System;

internal partial class ManagedImage
{
	internal string GetFormatName() { return ImageType; }

	// HasMultipleFrames: whether the image has more than one frame.
	internal bool HasMultipleFrames() { return FrameCount > 1; }
}
