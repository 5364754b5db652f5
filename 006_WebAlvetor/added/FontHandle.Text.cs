// Restored for the build: FontHandle members the code calls, over entry points NativeFontMethods declares and nothing
// wraps (each branch takes the name whose DllImport is that branch's library; the 32/64 names swap, as GetKernings
// warns). amgw(text) = NFont_TextWidth(context, font, text) (PageRenderer2 measures a string with it: the one text-width
// entry point). GetToUnicodeMap(name, flag, ref table) = NFont_GetToUnicodeEncoding and GetFromUnicodeMap = the one
// other entry point of that parameter list, NFont_GetToCIDEncoding (ImageGlueHelpers2 loads the encoding's to-Unicode
// table, and inverts the from-Unicode one when there is none). amgy(key, index) = GetStringOption, the one
// string(int, int) member (PageRenderer2 reads a font's option string as the accessors FamilyName() etc. do), and so is
// GetString(key, index): InstalledFont reads the same key 027 as `handle.GetString(LookupKey027, 0)` where PageRenderer2
// reads `fontObj.amgy(LookupKey027, 0)`. amgv(store, weight, italic) = NFont_GetFontWithStyle(context, store, font,
// style, exact), the one entry point taking a store, a font, an int and a bool and returning a FontRecord (ListSegment
// asks for the face's variant at weight 700 or 400 and the italic flag, and wraps the record's Handle).
partial struct FontHandle
{
	internal FontHandle.FontRecord amgv(NativeFontStore store, int weight, bool italic) {
		ErrorThrower.Default();
		return WebAlvetor.IG.Internal.Product.Uses32Bit ? FontHandle.NativeFontMethods.GetFontWithStyle2(NativeHandleHolder.GetHandle(), store.GetHandle(), this.ptr, weight, italic) : FontHandle.NativeFontMethods.GetFontWithStyle(NativeHandleHolder.GetHandle(), store.GetHandle(), this.ptr, weight, italic);
	}

	internal int amgw(string text) {
		ErrorThrower.Default();
		return WebAlvetor.IG.Internal.Product.Uses32Bit ? FontHandle.NativeFontMethods.TextWidth2(NativeHandleHolder.GetHandle(), this.ptr, text) : FontHandle.NativeFontMethods.TextWidth(NativeHandleHolder.GetHandle(), this.ptr, text);
	}

	internal string amgy(int option, int index) {
		return this.GetStringOption(option, index);
	}

	internal string GetString(int option, int index) {
		return this.GetStringOption(option, index);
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
