// Restored for the build: the render options under the names hermes' ExportSettings.PrepareDocument and ImageGlue8's
// XSettings use. The pairing, from the code:
// - hermes' PrepareDocument is statement for statement the twin of ImageGlue7's XExport.PrepareForRendering: its four
//   profile lines sit where XExport sets IccRgb, IccCmyk, IccGray, IccOutput (same order, same string type);
//   SetSubject sits where XExport's SetComment does (the string after title/author); FrameCount (int) where TiffStrips
//   does (between SetDither and SetCompression); Generator (a fixed string) where DefaultHalftone does (the one string
//   option set before the metadata block). Judgement: by position; the names agree only for PrintProfile = the output
//   profile (alternative by name: EmbeddedProfile = the output profile, PrintProfile = the gray profile).
// - Optimize (bool, after SetCompression): XExport sets Progressive there (hermes sets it earlier by SetProgressive),
//   then AntiAlias. Judgement: AntiAlias, the next bool setting of the twin; alternatives: Append, Overprint.
// - ImageGlue8 XSettings.SetProperty's FolderAutoJPEGQuality is ImageGlue7's Resolution: the same statements under the
//   same hidden key id -42343380.
// - zzy(): RenderOperation calls it on the document's options right before taking the page's options handle for a
//   render; of the four void() members (Dispose, ApplySettings, ApplyPalette, ApplyBackgroundColor) ApplySettings is
//   the one that commits the settings held on the handle. Judgement; alternative: ApplyPalette.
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
