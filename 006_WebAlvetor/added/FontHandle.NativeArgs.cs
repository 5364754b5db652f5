// Restored for the build: the argument NativeFontStore hands NFontStore_AddFont / NFontStore_GetSolelyOwnedFonts
// before a pointer-sized user value; nothing managed names its type. Judgement: the record callback, because both
// entry points have the shape of NFont_FindName / NFont_FindFamily (context, store, FontCallback callback, nint
// userData[, …]) and the store's callers want the records back (NativeFontStore.LoadFile fills a List<FontRecord>,
// DetachFonts returns the detached records); it is declared here with FontCallback's signature so
// FontRecordCollector.CollectRecord serves it. Alternative (the earlier placeholder): a struct holding one pointer,
// which nothing builds.
// EnumerateFonts: the enumeration FillFonts calls, over NFont_GetFont (the overload taking a callback).
partial struct FontHandle
{
	internal delegate int NativeArgs(nint context, FontHandle.FontRecord record, int index);

	internal static int EnumerateFonts(NativeFontStore.FontSet fontSet, FontHandle.FontCallback callback, nint userData, int index) {
		ErrorThrower.Default();
		return WebAlvetor.IG.Internal.Product.Uses32Bit ? FontHandle.NativeFontMethods.GetFont(NativeHandleHolder.GetHandle(), ref fontSet, callback, userData, index) : FontHandle.NativeFontMethods.GetFont2(NativeHandleHolder.GetHandle(), ref fontSet, callback, userData, index);
	}
}
