using System;

// Restored for the build: the page properties the older copy's Page reads through native property keys (030 ABCpdf8
// Objects/Page.cs: Parent = get_PropInt32(ObjectMethod.Parent), GetLayers() = the ids in get_PropString(Layers),
// GetAnnotations() = the ids in get_PropString(Annotations), Rotation = get_PropInt32(Rotate); the newer copy's Page,
// 012 Page.cs, reads the same as GetContents/GetAnnotations/Rotation). 006's LookupKeys3 is that key list (four-character
// codes in the older ObjectMethod's declaration order; the codes stay hidden here): 002 = Page (Bookmark.DestinationId
// beside the older Bookmark.PageID), 005 = Detach (the bookmark's `SetPropInt32(LookupKey005, 0, 0)` is the older
// `set_PropInt32(ObjectMethod.Detach, 0, 0)`, and LookupKeys.LookupKey4, the atom Detach, shares 005's string id, as the
// older AtomMethod shares the Detach code), so 004 = Parent. 032-036 = Open/Title/Kids/Insert/Attach (Bookmark's IsOpen,
// Title, LoadChildren, child insert at an index, child append) and 042 = Recolor (RecolorOperation's
// `Apply(LookupKeys2.LookupKey005, objectId, flags, parameters)` is the older Page.Recolor's InvokeMethod(Recolor,
// newSpace.ID, flags, null); LookupKeys2.LookupKey005 has 042's string id). Between Attach (older 32nd) and Recolor (39th)
// 006 has five keys for the older six Count, Value, Layers, Annotations, Rotate, Separations.
// Layers/Annotations/Rotate = 038/039/040: 039 has the string id of LookupKeys2.LookupKey078, the render option
// behind ColorModels.RenderFieldsAndAnnotations ("Whether to render fields and annotations"), so 039 is the annotations
// code; and Separations is still read by the newer copy (012 Page GetFilters) while Count is read nowhere in the older.
// GetContentStreams = GetLayers (StreamObject[]), GetFormFields = GetAnnotations (Annotation2[]).
partial class PageRef
{
    internal PageNode Parent
    {
        get
        {
            if (Soup == null)
            {
                return null;
            }
            int id = Handle.GetPropInt32(LookupKeys3.LookupKey004, 0);
            GC.KeepAlive(this);
            return Soup[id] as PageNode;
        }
    }

    internal int Rotation
    {
        get
        {
            int rotation = Handle.GetPropInt32(LookupKeys3.LookupKey040, 0);
            GC.KeepAlive(this);
            return rotation;
        }
    }

    internal StreamObject[] GetContentStreams()
    {
        string ids = Handle.GetPropString(LookupKeys3.LookupKey038, 0);
        GC.KeepAlive(this);
        return ResolveAll<StreamObject>(Utilities.ParseCommaIntList(ids), Soup);
    }

    internal Annotation2[] GetFormFields()
    {
        string ids = Handle.GetPropString(LookupKeys3.LookupKey039, 0);
        GC.KeepAlive(this);
        return ResolveAll<Annotation2>(Utilities.ParseCommaIntList(ids), Soup);
    }
}
