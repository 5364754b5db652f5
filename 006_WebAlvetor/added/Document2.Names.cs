using System;

internal partial class Document2
{
    internal int GetLayer() { int id = nativeDocument.GetCapacity(); GC.KeepAlive(this); return id; }
}

// GetPageByNumber(n) = the page object of page number n (NullableHelper walks 1..PageCount and reports a missing page when null),
// through GetPageId(n) = NDoc_GetPageByNumber as ImageGlueHelpers walks pages.
internal partial class Document2
{
    internal PageRef GetPageByNumber(int pageNumber)
    {
        int id = nativeDocument.GetPageId(pageNumber);
        GC.KeepAlive(this);
        return IndirectObjectStore[id] as PageRef;
    }
}
