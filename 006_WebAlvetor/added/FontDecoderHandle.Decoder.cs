using WebAlvetor.IG.Internal;

internal partial struct FontDecoderHandle
{
    public static FontDecoderHandle Create()
    {
        ErrorThrower.Default();
        return new FontDecoderHandle(Product.Uses32Bit ? NativeDecoder.NFontDecoder_New32(NativeHandleHolder.GetHandle()) : NativeDecoder.NFontDecoder_New64(NativeHandleHolder.GetHandle()));
    }

    public static FontDecoderHandle Open() { return Create(); }

    public bool GetFontPropInt32(nint context, byte[] fontName, nint fontObject, nint fontAtom, int propertyId, int tableIndex, int flags, out int value)
    {
        return Product.Uses32Bit
            ? NativeDecoder.NFontDecoder_GetFontPropInt32_32(context, handle, fontName, fontObject, fontAtom, propertyId, tableIndex, flags, out value)
            : NativeDecoder.NFontDecoder_GetFontPropInt32_64(context, handle, fontName, fontObject, fontAtom, propertyId, tableIndex, flags, out value);
    }

    public bool ToFontChar(nint context, byte[] fontName, nint fontObject, nint fontAtom, string text, out nint fontChars, out int fontCharCount)
    {
        int length = (text == null) ? 0 : text.Length;
        return Product.Uses32Bit
            ? NativeDecoder.NFontDecoder_ToFontChar32(context, handle, fontName, fontObject, fontAtom, text, length, out fontChars, out fontCharCount)
            : NativeDecoder.NFontDecoder_ToFontChar64(context, handle, fontName, fontObject, fontAtom, text, length, out fontChars, out fontCharCount);
    }

    public int GetGlyph(nint context, byte[] fontName, nint fontObject, nint fontAtom, uint glyphId, out char unicode, out string glyphName, out bool isSymbolic, out nint outline)
    {
        return Product.Uses32Bit
            ? NativeDecoder.NFontDecoder_GetGlyph32(context, handle, fontName, fontObject, fontAtom, glyphId, out unicode, out glyphName, out isSymbolic, out outline)
            : NativeDecoder.NFontDecoder_GetGlyph64(context, handle, fontName, fontObject, fontAtom, glyphId, out unicode, out glyphName, out isSymbolic, out outline);
    }

    public int GetEmbeddedGlyphWidths(nint context, byte[] fontName, nint fontObject, nint fontAtom, int flags, uint[] intervals, int count, NativeCallback callback)
    {
        return Product.Uses32Bit
            ? NativeDecoder.NFontDecoder_GetEmbeddedGlyphWidths32(context, handle, fontName, fontObject, fontAtom, flags, intervals, count, callback)
            : NativeDecoder.NFontDecoder_GetEmbeddedGlyphWidths64(context, handle, fontName, fontObject, fontAtom, flags, intervals, count, callback);
    }

    public int GetGlyphNames(nint context, byte[] fontName, nint fontObject, nint fontAtom, uint firstGlyph, uint lastGlyph, NativeCallback callback)
    {
        return Product.Uses32Bit
            ? NativeDecoder.NFontDecoder_GetGlyphNames32(context, handle, fontName, fontObject, fontAtom, firstGlyph, lastGlyph, callback)
            : NativeDecoder.NFontDecoder_GetGlyphNames64(context, handle, fontName, fontObject, fontAtom, firstGlyph, lastGlyph, callback);
    }
}
