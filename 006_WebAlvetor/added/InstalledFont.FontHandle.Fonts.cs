internal sealed partial class InstalledFont
{
    internal sealed partial class FontHandle
    {
        public FontHandle(InstalledFont.FontHandle other) : this()
        {
            Transfer(other);
        }

        internal void EnsureFonts()
        {
            if (nativeSet.IsSatisfied())
                return;
            NativeFontStore.FontStoreArgs args = nativeSet.CreateArgs(true);
            int count = 0, extra = 0;
            global::FontHandle.QueryFlags(args, ref count, ref extra);
            if (fonts != null && fonts.Length == count && extra == reserved)
                return;
            fonts = global::FontHandle.FillFonts<InstalledFont, InstalledFont.FontLoader>(new NativeFontStore.FontSet(args), new InstalledFont.FontLoader(this), fonts, count);
            reserved = extra;
            System.GC.KeepAlive(this);
        }
    }
}
