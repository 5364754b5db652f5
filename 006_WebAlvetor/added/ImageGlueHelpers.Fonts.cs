// Restored for the build: the loader of the shared installed-font list (InstalledFont.GetInstalledFonts and
// GetFamilyNames call it holding the list's reader lock). Over the font store layer the code has: NFont_GetCount
// (FontHandle.QueryFlags: count, extra) on the system fonts' set (`default(NativeFontStore)`, as ListSegment.DeriveFace
// passes for them) and FontHandle.FillFonts, which fills count slots reusing the wrappers already held.
// Judgement: the count's second value (`extra`) is the list's version the caller keeps (InstalledFont.installedVersion
// starts at 0, the list empty); the list is refilled, under the writer lock, when the version or the count differ.
// Alternative: refill by count alone (would miss a changed list of the same length).
internal static partial class ImageGlueHelpers
{
    internal static void EnsureLoaded<T, TLoader>(System.Threading.ReaderWriterLock listLock, ref int version, ref T[] items)
        where T : class, IHandleProvider<FontHandle>
        where TLoader : struct, IDescriptorReader<T, FontHandle>
    {
        NativeFontStore.FontStoreArgs args = default(NativeFontStore).CreateArgs(true);
        int count = 0, extra = 0;
        FontHandle.QueryFlags(args, ref count, ref extra);
        if (extra == version && items != null && items.Length == count)
            return;
        System.Threading.LockCookie cookie = listLock.UpgradeToWriterLock(-1);
        try
        {
            items = FontHandle.FillFonts<T, TLoader>(new NativeFontStore.FontSet(args), default(TLoader), items, count);
            version = extra;
        }
        finally
        {
            listLock.DowngradeFromWriterLock(ref cookie);
        }
    }
}
