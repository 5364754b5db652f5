using System.Collections.Generic;
using WebAlvetor.IG.Internal;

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
