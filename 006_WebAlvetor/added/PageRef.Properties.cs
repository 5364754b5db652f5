using System;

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
