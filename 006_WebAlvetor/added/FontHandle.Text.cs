partial struct FontHandle
{
	internal FontHandle.FontRecord GetFontWithStyle(NativeFontStore store, int weight, bool italic) {
		ErrorThrower.Default();
		return WebAlvetor.IG.Internal.Product.Uses32Bit ? FontHandle.NativeFontMethods.GetFontWithStyle2(NativeHandleHolder.GetHandle(), store.GetHandle(), this.ptr, weight, italic) : FontHandle.NativeFontMethods.GetFontWithStyle(NativeHandleHolder.GetHandle(), store.GetHandle(), this.ptr, weight, italic);
	}

	internal int GetTextWidth(string text) {
		ErrorThrower.Default();
		return WebAlvetor.IG.Internal.Product.Uses32Bit ? FontHandle.NativeFontMethods.TextWidth2(NativeHandleHolder.GetHandle(), this.ptr, text) : FontHandle.NativeFontMethods.TextWidth(NativeHandleHolder.GetHandle(), this.ptr, text);
	}

	internal static int GetToUnicodeMap(string encodingName, bool option, ref nint table) {
		ErrorThrower.Default();
		return WebAlvetor.IG.Internal.Product.Uses32Bit ? FontHandle.NativeFontMethods.GetToUnicodeEncoding(NativeHandleHolder.GetHandle(), encodingName, option, ref table) : FontHandle.NativeFontMethods.GetToUnicodeEncoding2(NativeHandleHolder.GetHandle(), encodingName, option, ref table);
	}

	internal static int GetFromUnicodeMap(string encodingName, bool option, ref nint table) {
		ErrorThrower.Default();
		return WebAlvetor.IG.Internal.Product.Uses32Bit ? FontHandle.NativeFontMethods.GetToCIDEncoding(NativeHandleHolder.GetHandle(), encodingName, option, ref table) : FontHandle.NativeFontMethods.GetToCIDEncoding2(NativeHandleHolder.GetHandle(), encodingName, option, ref table);
	}
}
