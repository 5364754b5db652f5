// Restored for the build: ReadOptions members under the names other callers use. ImageGlue6's Graphic requests
// metadata as SetAuxiliary(ExportFormat.Exif/IPTC, true) where XImage (ImageGlue7) and ImageGlue9's Metadata write
// SetFlag(ExportFormat.Exif, true): the one (ExportFormat, bool) member. PixMap.FindPixMap imports with
// `image.loader != null && image.loader.PreserveSource` where Document2.AddImage(ManagedImage) passes
// `file.loader != null && file.loader.PreserveTransparency` at the same argument: PreserveTransparency.
internal sealed partial class ReadOptions
{
	internal void SetAuxiliary(ExportFormat value, bool flag) { SetFlag(value, flag); }
	internal bool PreserveSource { get { return PreserveTransparency; } }
}
