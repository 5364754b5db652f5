using System;

internal partial class Document2
{
    internal int GetLayer() { int id = nativeDocument.GetCapacity(); GC.KeepAlive(this); return id; }
}

// FontCache = the native document (TextOnPathLayout takes a NativeHandle5 as its source; Document2's one NativeHandle5);
// GetPageByNumber(n) = the page object of page number n (NullableHelper walks 1..PageCount and reports a missing page when null),
// through GetPageId(n) = NDoc_GetPageByNumber as ImageGlueHelpers walks pages.
internal partial class Document2
{
    internal NativeHandle5 FontCache { get { return nativeDocument; } }
    internal PageRef GetPageByNumber(int pageNumber)
    {
        int id = nativeDocument.GetPageId(pageNumber);
        GC.KeepAlive(this);
        return IndirectObjectStore[id] as PageRef;
    }
}
