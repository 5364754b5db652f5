// Restored for the build: the compiler's cache of a capture-free lambda (`Cached ?? (Cached = new NativeCallback(
// Instance.Compare))` is its shape), whose class the decompiled code names but does not hold. ActionResolver.6 hands it
// to ReadCodes with mode 1 and the used code ranges, and reads only the returned count (fewer found than used is
// reported). The older copy's twin statement (030 ABCpdf8 PdfAValidator.3.cs: GetEmbeddedGlyphWidths with flags 1,
// the font's used-character intervals and the "embedded font program does not define all glyphs" report) passes an
// empty callback: `delegate (IntPtr data, IntPtr parameters) { return; }`. Compare is that body.
partial class ActionResolver
{
	private sealed class ComparerCache
	{
		public static readonly ComparerCache Instance = new ComparerCache();

		public static NativeCallback Cached;

		internal void Compare(nint record, nint result)
		{
		}
	}
}
