// Restored for the build: two members of a font session's handle (InstalledFont.FontHandle) its callers use.
// - FontHandle(other) (FontSession's copy constructor): a new session holding the other's fonts. Judgement: the same as
//   FontSession.Merge(other) on a new session, i.e. Transfer(other) (the other store's fonts added to this one, the
//   name maps merged with bridging); alternative: Merge(other, false) alone (name maps only, no native fonts).
// - EnsureFonts() (GetFonts, FontSession.Prepare before GetCachedFonts reads `fonts`): the session's font list from its
//   own native store, as ImageGlueHelpers.EnsureLoaded does for the system fonts: NFont_GetCount (FontHandle.QueryFlags)
//   on the store's set, refilled with FontHandle.FillFonts when the count or its version value differ, the wrappers
//   cached on this session (FontLoader(this): one wrapper per native handle). Judgement: the unused `reserved` field
//   keeps that version, as InstalledFont.installedVersion does for the shared list. A session without a store has no
//   fonts of its own (GetFonts answers an empty array).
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
