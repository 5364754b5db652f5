using System;

internal partial class Catalog
{
    internal PageNode Pages
    {
        get
        {
            if (Soup == null)
            {
                return null;
            }
            int id = Handle.GetPropInt32(LookupKeys3.LookupKey001, 0);
            GC.KeepAlive(this);
            return Soup[id] as PageNode;
        }
    }

    internal string[] GetFieldNames()
    {
        string names = Handle.GetPropString(LookupKeys3.LookupKey013, 0);
        GC.KeepAlive(this);
        return Utilities.SplitUnescape(names, ManifestStrings.ResolveString(-42047742));
    }
}
