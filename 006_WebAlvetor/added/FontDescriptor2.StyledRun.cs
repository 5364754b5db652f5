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
