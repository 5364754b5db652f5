using System;
using WebAlvetor.IG.Atoms;

internal partial class PageRef
{
    private static nint FontObjectPointer(IndirectObject fontObject) { return (fontObject == null) ? IntPtr.Zero : fontObject.Handle.GetRawPointer(); }
    private static nint FontAtomPointer(Atom fontAtom) { return (fontAtom == null) ? IntPtr.Zero : fontAtom.handle.GetHandle(); }

    internal int ReadChar(FontDecoderHandle decoder, byte[] fontName, IndirectObject fontObject, Atom fontAtom, uint glyphId, out char unicode, out string glyphName, out bool isSymbolic, out nint outline)
    {
        int v = decoder.GetGlyph(Handle.GetRawPointer(), fontName, FontObjectPointer(fontObject), FontAtomPointer(fontAtom), glyphId, out unicode, out glyphName, out isSymbolic, out outline);
        GC.KeepAlive(this);
        GC.KeepAlive(fontObject);
        GC.KeepAlive(fontAtom);
        return v;
    }

    internal int CountGlyphs(FontDecoderHandle decoder, byte[] fontName, IndirectObject fontObject, Atom fontAtom, int flags, uint[] intervals, int intervalCount, NativeCallback callback)
    {
        int v = decoder.GetEmbeddedGlyphWidths(Handle.GetRawPointer(), fontName, FontObjectPointer(fontObject), FontAtomPointer(fontAtom), flags, intervals, intervalCount, callback);
        GC.KeepAlive(this);
        GC.KeepAlive(fontObject);
        GC.KeepAlive(fontAtom);
        return v;
    }

    internal int ReadCodes(FontDecoderHandle decoder, byte[] fontName, IndirectObject fontObject, Atom fontAtom, int flags, uint[] intervals, int intervalCount, NativeCallback callback)
    {
        return CountGlyphs(decoder, fontName, fontObject, fontAtom, flags, intervals, intervalCount, callback);
    }

    internal int EnumerateEntries(FontDecoderHandle decoder, byte[] fontName, IndirectObject fontObject, Atom fontAtom, uint first, uint last, NativeCallback callback)
    {
        int v = decoder.GetGlyphNames(Handle.GetRawPointer(), fontName, FontObjectPointer(fontObject), FontAtomPointer(fontAtom), first, last, callback);
        GC.KeepAlive(this);
        GC.KeepAlive(fontObject);
        GC.KeepAlive(fontAtom);
        return v;
    }

    internal bool TryGetEntryValue(FontDecoderHandle decoder, byte[] fontName, IndirectObject fontObject, Atom fontAtom, int type, int index, int flags, out int value)
    {
        bool v = decoder.GetFontPropInt32(Handle.GetRawPointer(), fontName, FontObjectPointer(fontObject), FontAtomPointer(fontAtom), type, index, flags, out value);
        GC.KeepAlive(this);
        GC.KeepAlive(fontObject);
        GC.KeepAlive(fontAtom);
        return v;
    }

    internal void ReadBuffer(FontDecoderHandle decoder, byte[] fontName, IndirectObject fontObject, Atom fontAtom, string text, out nint fontText, out int length)
    {
        decoder.ToFontChar(Handle.GetRawPointer(), fontName, FontObjectPointer(fontObject), FontAtomPointer(fontAtom), text, out fontText, out length);
        GC.KeepAlive(this);
        GC.KeepAlive(fontObject);
        GC.KeepAlive(fontAtom);
    }

    internal void GetImageInfo(IndirectObject fontObject, Atom fontAtom, int flags, out int fontFlags, out int weight, out string name)
    {
        Handle.GetFontInfo((fontObject != null) ? fontObject.Handle : default(NativeThingHandle), (fontAtom != null) ? fontAtom.handle : default(AtomHandle), flags, out fontFlags, out weight, out name);
        GC.KeepAlive(this);
        GC.KeepAlive(fontObject);
        GC.KeepAlive(fontAtom);
    }
}
