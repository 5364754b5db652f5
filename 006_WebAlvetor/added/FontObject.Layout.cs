using System;

partial class FontObject
{
    internal string Layout(string text, PointD2 origin, XRect2 frame, TextStyle3 style, double leading, XRect2 measured, out string overflow)
    {
        throw new NotSupportedException("FontObject.Layout: the font text layout (PdfFont.LayoutText in the older copy) is not in any copy and no native entry point provides it.");
    }
}

// GetDescendantFontId(): the descendant font's id of a composite font (PageRenderer: "For composite fonts the flags go on the descendant
// font found through GetDescendantFontId. If that lookup fails, the font is skipped"; ZoomLevelMap reads the widths from the object it
// names). The code reads that reference as the attribute -42242489 in ImageGlueHelpers2.ReadObjectNumber (which falls
// back to the font's own id and is GetFontDictId, where FontObject reads the FontDescriptor entry -42180666 that
// ResolveEmbeddedId reads on a simple font itself); GetDescendantFontId() is the attribute alone: 0 when absent, so the store lookup
// fails and the font is skipped.
partial class FontObject
{
    internal int GetDescendantFontId()
    {
        int id;
        Utilities.TryParseInt(Handle.GetInfo(ManifestStrings.ResolveString(-42242489), null), out id);
        GC.KeepAlive(this);
        return id;
    }
}
