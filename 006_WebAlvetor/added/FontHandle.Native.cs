partial struct FontHandle
{
	internal static int QueryFlags(NativeFontStore.FontStoreArgs args, ref int first, ref int second) {
		NativeFontStore.FontSet fontSet = new NativeFontStore.FontSet(args);
		ErrorThrower.Default();
		return WebAlvetor.IG.Internal.Product.Uses32Bit ? FontHandle.NativeFontMethods.GetCount2(NativeHandleHolder.GetHandle(), ref fontSet, ref first, ref second) : FontHandle.NativeFontMethods.GetCount(NativeHandleHolder.GetHandle(), ref fontSet, ref first, ref second);
	}

	internal static FontHandle FromSlot(FontHandle.FontSlot slot) {
		ErrorThrower.Default();
		return new FontHandle(WebAlvetor.IG.Internal.Product.Uses32Bit ? FontHandle.NativeFontMethods.GetStandardFont2(NativeHandleHolder.GetHandle(), (int)slot) : FontHandle.NativeFontMethods.GetStandardFont(NativeHandleHolder.GetHandle(), (int)slot));
	}

	public int GetGlyphIndex(string text) {
		throw new System.NotSupportedException("FontHandle.GetGlyphIndex: no native entry point for a font's glyph index is declared in this library.");
	}

	public void Execute(int option, int index) {
		throw new System.NotSupportedException("FontHandle.Execute: no native entry point running a font option is declared in this library.");
	}
}
