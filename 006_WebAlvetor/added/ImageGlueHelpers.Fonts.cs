// The loader of the shared installed-font list.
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
