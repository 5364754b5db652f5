// Restored for the build: the save options read and set under other generations' names.
// Format (ImageGlue8 Image: `SaveOptionsProperty.Format = targetExt`), Extension (ImageGlue9 Image, the same
// statement: `SaveOptionsProperty.Extension = ext`, "to help identify proper target format") and FileExtension
// (`= Path.GetExtension(format)`) set the target extension: DefaultFileExtension, the options' one extension
// setting (stored as the wrapper's label). Quality (the XPS writers' JPEG quality) reads the int
// LossyImageQuality stores (the wrapper's level); anii (LayoutHelpers' folder for additional files) reads the
// string AdditionalFilesFolder stores (the wrapper's description); AttributeState (a pooled document taking over
// the caller's AttributeStateWrapper) is the options' one AttributeStateWrapper, the writer.
// FileName (XExport: set to the target name, a type such as ".pdf" for GetAs, just before Document2.Save(Stream),
// which picks the format from DefaultFileExtension alone) sets DefaultFileExtension, as Format/Extension do.
// __nfd0e…/__n4985… (Document2.PrepareForSave saves two flags, switches them off with SetOptimizeEnabled(false)/
// SetStrictEnabled(false) and restores them with SetOptimizeEnabled(first)/SetStrictEnabled(second) in its finally
// block) read the same wrapper flags: FlagX and FlagY.
// Alpha (ImageGlue7 Canvas.ToImage saves, clears and restores it around the PDF round trip) and Enabled (switched off
// for the first PDF/A part) are the one bool save setting without a property here: the wrapper's one unused flag
// (GetSnapping/SetSnapping, a document-stored bool between the CompressObjectStreams and UpdateFileVersion slots).
internal sealed partial class ExportSettings3
{
	public string Format { set { DefaultFileExtension = value; } }
	public string Extension { set { DefaultFileExtension = value; } }
	public string FileExtension { set { DefaultFileExtension = value; } }

	public int Quality
	{
		get { int a = writer.GetLevel(); GC.KeepAlive(document); return a; }
	}

	public string anii
	{
		get { string a = writer.GetDescription(); GC.KeepAlive(document); return a; }
	}

	internal AttributeStateWrapper AttributeState
	{
		get { return writer; }
		set { writer = value; }
	}

	public string FileName { set { DefaultFileExtension = value; } }

	public bool __nfd0e0eca2791a382152f88c5()
	{ bool a = writer.GetFlagX(); GC.KeepAlive(document); return a; }

	public bool __n4985ff9c66ad3185f28af51b()
	{ bool a = writer.GetFlagY(); GC.KeepAlive(document); return a; }

	public bool Alpha
	{
		get { bool a = writer.GetSnapping(); GC.KeepAlive(document); return a; }
		set { writer.SetSnapping(value); GC.KeepAlive(document); }
	}

	public bool Enabled { set { Alpha = value; } }
}
