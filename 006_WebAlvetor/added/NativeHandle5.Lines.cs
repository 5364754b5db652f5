using System;
using WebAlvetor.IG.Internal;

internal partial struct NativeHandle5
{
    public int AddLine(double x1, double y1, double x2, double y2)
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.AddLine(handle, x1, y1, x2, y2) : NativeMethods.AddLine64(handle, x1, y1, x2, y2);
    }
}

// Inflate = NDoc_DecompressFlate; AddImageUrl = NDoc_AddImageUrl (its flags passed as 1/0).
internal partial struct NativeHandle5
{
    public static int Inflate(byte[] data, int expectedSize, int offset, int count, out MemoryHandle result, out int resultLength)
    {
        IntPtr block;
        int status = Product.Uses32Bit
            ? NativeMethods.DecompressFlate(NativeHandleHolder.GetHandle(), data, offset, count, expectedSize, out block, out resultLength)
            : NativeMethods.DecompressFlate64(NativeHandleHolder.GetHandle(), data, offset, count, expectedSize, out block, out resultLength);
        result = new MemoryHandle(block);
        return status;
    }

    public int AddImageUrl(string url, string settings, bool paged, int width, bool disableCache, NativeCallDispatcher.DispatchCallback dispatch, ImageUrlLoader.ResponseCallback responseCallback, ArrayOpKind arrayOp, out string error)
    {
        return Product.Uses32Bit
            ? NativeMethods.AddImageUrl(handle, url, settings, paged ? 1 : 0, width, disableCache ? 1 : 0, dispatch, responseCallback, arrayOp, out error)
            : NativeMethods.AddImageUrl64(handle, url, settings, paged ? 1 : 0, width, disableCache ? 1 : 0, dispatch, responseCallback, arrayOp, out error);
    }
}

// MeasureTextNative = NDoc_MeasureText: the widest line returned, the line count as fitCount, line widths through the reader.
internal partial struct NativeHandle5
{
    public static double MeasureTextNative(NativeThingHandle font, string text, double size, double charSpacing, double wordSpacing, bool kerning, bool bold, double maxWidth, bool wrap, int startIndex, int endIndex, int flags, string paramName, out int lineCount, System.Collections.Generic.IList<double> lineWidths)
    {
        ErrorThrower.Default();
        NativeBufferReader reader = new NativeBufferReader();
        reader.paramName = paramName;
        reader.items = lineWidths;
        AtomHandle.StreamReadCallback callback = lineWidths == null ? null : new AtomHandle.StreamReadCallback(reader.ReadFromNative);
        int count = 0;
        int length = text == null ? 0 : text.Length;
        double width = Product.Uses32Bit
            ? NativeMethods.MeasureText(NativeHandleHolder.GetHandle(), font.GetRawPointer(), text, length, size, charSpacing, wordSpacing, kerning, bold, maxWidth, wrap, startIndex, endIndex, flags, ref count, callback)
            : NativeMethods.MeasureText64(NativeHandleHolder.GetHandle(), font.GetRawPointer(), text, length, size, charSpacing, wordSpacing, kerning, bold, maxWidth, wrap, startIndex, endIndex, flags, ref count, callback);
        GC.KeepAlive(callback);
        lineCount = count;
        return width;
    }
}

// Process(other, index, rect, annotations, state): the 5-argument form NativeHandle5's own 3-argument Process hands on
// to ("supplies false and a zero pointer for the two trailing arguments") = the declared, unwrapped NDoc_AddImageDoc(doc,
// sourceDoc, page, rect, annotations, state): the same values in the same order (the source document's handle, the
// page, the rectangle's handle), as Document2's page import (AddImage(doc, page, rect)) uses it.
internal partial struct NativeHandle5
{
    public int Process(NativeHandle5 other, int index, NativeRect rect, bool annotations, IntPtr state)
    {
        ErrorThrower.Default();
        return Product.Uses32Bit
            ? NativeMethods.AddImageDoc(handle, other.handle, index, rect.GetHandle(), annotations, state)
            : NativeMethods.AddImageDoc64(handle, other.handle, index, rect.GetHandle(), annotations, state);
    }
}

// FlattenPage(id) = the declared, unwrapped NDoc_Flatten(doc, id), for Document2.FindNext(id) (Document2.Lookups.cs).
internal partial struct NativeHandle5
{
    public int FlattenPage(int id)
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.Flatten(handle, id) : NativeMethods.Flatten64(handle, id);
    }
}

// CreateImportState() (NativeHandleMap's constructor: the import state reused across pages from one source, handed to
// Process and given back through Attach) = the declared, unwrapped NDoc_AddImageDocStateCreate(doc).
internal partial struct NativeHandle5
{
    public nint CreateImportState()
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.AddImageDocStateCreate(handle) : NativeMethods.AddImageDocStateCreate64(handle);
    }
}
