// Restored for the build: FontHandle members the callers use that no copy holds.
// QueryFlags(args, ref first, ref second): judgement = NFont_GetCount on the store's font set (the one declared entry
// point taking a font set and two ints by reference and returning an int; InstalledFont.FontHandle.GetFlags hands it
// the session store's arguments and returns the result); alternative: none declared.
// FromSlot(slot) = NFont_GetStandardFont(context, slot) (the one entry point taking a number and returning a font;
// FontDescriptor2 caches one handle per standard face). OPEN: the FontSlot numbers cross into the native call and are
// shown nowhere (see FontHandle.Enums.cs).
// GetGlyphIndex(text) and Execute(option, index) (InstalledFont.GetGlyphIndex / Release): no copy declares a native entry
// point for either, so they throw NotSupportedException naming it.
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
