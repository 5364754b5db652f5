using System.Collections.Generic;
using WebAlvetor.IG.Internal;

// Restored for the build: the store members InstalledFont.FontHandle (ag.cs) calls, over the store's declared and
// unwrapped entry points (the record callback is FontHandle.NativeArgs, see there; the user value is zero, as the
// FontHandle look-ups pass it; each branch takes the name whose DllImport is that branch's library, as Commit does).
// - LoadFile(path, records) = NFontStore_AddFont(context, store, collector, 0, no font, path): the fonts of a file added
//   to the session's store, its records gathered for the caller, the returned font the primary one (FindCore).
// - DetachFonts() = NFontStore_GetSolelyOwnedFonts: the records only this store holds, gathered before it is committed
//   (Release: "Fonts are detached from the native store before it is committed"); null when none.
// - ReleaseFonts(other) = NFontStore_AddFonts(context, store, other store): Transfer moves the other session's fonts
//   into this one and returns the count.
// - ReleaseFont(font): judgement = NFontStore_AddFont with the font as its pointer argument and no path: ReleaseFonts'
//   callers release a subscription's fonts "into this session's native store so that they count as held here", and
//   AddFont is the one declared entry point adding a single font to a store; alternative: none declared.
// NativeFontOption.Persistent (ApplyOption): OPEN: the property number NFontStore_set_PropInt32 receives is shown in no
// copy; the member is declared without a known value.
partial struct NativeFontStore
{
    internal enum NativeFontOption
    {
        Persistent,
    }

    public FontHandle LoadFile(string path, List<FontHandle.FontRecord> records)
    {
        FontHandle.FontRecordCollector collector = new FontHandle.FontRecordCollector();
        FontHandle.NativeArgs callback = new FontHandle.NativeArgs(collector.CollectRecord);
        ErrorThrower.Default();
        nint font = Product.Uses32Bit ? NativeMethods.NFontStore_AddFont2(NativeHandleHolder.GetHandle(), handle, callback, System.IntPtr.Zero, System.IntPtr.Zero, path) : NativeMethods.NFontStore_AddFont(NativeHandleHolder.GetHandle(), handle, callback, System.IntPtr.Zero, System.IntPtr.Zero, path);
        System.GC.KeepAlive(callback);
        if (collector.Records != null)
        {
            records.AddRange(collector.Records);
        }
        return new FontHandle(font);
    }

    public List<FontHandle.FontRecord> DetachFonts()
    {
        FontHandle.FontRecordCollector collector = new FontHandle.FontRecordCollector();
        FontHandle.NativeArgs callback = new FontHandle.NativeArgs(collector.CollectRecord);
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeMethods.NFontStore_GetSolelyOwnedFonts2(NativeHandleHolder.GetHandle(), handle, callback, System.IntPtr.Zero);
        }
        else
        {
            NativeMethods.NFontStore_GetSolelyOwnedFonts(NativeHandleHolder.GetHandle(), handle, callback, System.IntPtr.Zero);
        }
        System.GC.KeepAlive(callback);
        return collector.Records;
    }

    public int ReleaseFonts(NativeFontStore other)
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.NFontStore_AddFonts2(NativeHandleHolder.GetHandle(), handle, other.handle) : NativeMethods.NFontStore_AddFonts(NativeHandleHolder.GetHandle(), handle, other.handle);
    }

    private void ReleaseFont(FontHandle font)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeMethods.NFontStore_AddFont2(NativeHandleHolder.GetHandle(), handle, null, System.IntPtr.Zero, font.ToIntPtr(), null);
        }
        else
        {
            NativeMethods.NFontStore_AddFont(NativeHandleHolder.GetHandle(), handle, null, System.IntPtr.Zero, font.ToIntPtr(), null);
        }
    }
}
