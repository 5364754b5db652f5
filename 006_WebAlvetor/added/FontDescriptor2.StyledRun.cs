// Restored for the build: FontDescriptor2, IStyledRun's one implementer, declares the interface's members in the
// interface's order under other names: GetName = GetOriginalName (between GetFamily and GetAlignment in both),
// IsVisible = IsItalic (between IsEnabled/bold and IsSelected/underline), Refresh = Relax (after GetStyleMask), and
// takes the run of Apply/Contains as `in` where the interface writes `[In] ref`: explicit forwarding implementations.
// GetOriginalFontName (ImageGlue8/9 Font.OriginalFontName, "Font face name as exported in fonts.conf mapping"):
// GetOriginalName.
internal partial struct FontDescriptor2
{
	void IStyledRun<FontDescriptor2, HandleHolder>.Apply( ref FontDescriptor2 other, TextStyle style ) {
		Apply( in other, style );
	}

	string IStyledRun<FontDescriptor2, HandleHolder>.GetName() {
		return GetOriginalName();
	}

	bool IStyledRun<FontDescriptor2, HandleHolder>.IsVisible() {
		return IsItalic();
	}

	void IStyledRun<FontDescriptor2, HandleHolder>.Refresh() {
		Relax();
	}

	bool IStyledRun<FontDescriptor2, HandleHolder>.Contains( ref FontDescriptor2 other ) {
		return Contains( in other );
	}

	public string GetOriginalFontName() {
		return GetOriginalName();
	}
}
