internal sealed partial class ColorModels
{
	internal string SourceProfile { set { IccRgb = value; } }
	internal string TargetProfile { set { IccCmyk = value; } }
	internal string EmbeddedProfile { set { IccGray = value; } }
	internal string PrintProfile { set { IccOutput = value; } }
	internal void SetSubject(string subject) { SetComment(subject); }
	internal int FrameCount { set { TiffStrips = value; } }
	internal string Generator { set { DefaultHalftone = value; } }
	internal bool Optimize { set { AntiAlias = value; } }

	internal double FolderAutoJPEGQuality
	{
		get { return Resolution; }
		set { Resolution = value; }
	}

	internal void zzy() { ApplySettings(); }
}
