internal sealed partial class ColorModels
{
	internal string SourceProfile { set { DefaultRgbProfile = value; } }
	internal string TargetProfile { set { DefaultCmykProfile = value; } }
	internal string EmbeddedProfile { set { DefaultGrayProfile = value; } }
	internal string PrintProfile { set { OutputProfile = value; } }
	internal void SetSubject(string subject) { SetBackgroundColor(subject); }
	internal int FrameCount { set { NumberOfOutputStrips = value; } }
	internal string Generator { set { Halftone = value; } }
	internal bool Optimize { set { AntiAliasEntireScene = value; } }

	internal double FolderAutoJPEGQuality
	{
		get { return Resolution; }
		set { Resolution = value; }
	}
}
