partial struct FontHandle
{
	internal delegate int NativeArgs(nint context, FontHandle.FontRecord record, int index);

	internal static int EnumerateFonts(NativeFontStore.FontSet fontSet, FontHandle.FontCallback callback, nint userData, int index) {
		ErrorThrower.Default();
		return WebAlvetor.IG.Internal.Product.Uses32Bit ? FontHandle.NativeFontMethods.GetFont(NativeHandleHolder.GetHandle(), ref fontSet, callback, userData, index) : FontHandle.NativeFontMethods.GetFont2(NativeHandleHolder.GetHandle(), ref fontSet, callback, userData, index);
	}
}
