using System;

// Restored for the build: the catalog's reads after the older copy's Catalog (030 ABCpdf7 Objects/Catalog.cs):
// Pages = get_PropInt32(ObjectMethod.Pages) resolved in the soup as the root page-tree node; GetFieldNames() =
// get_PropString(ObjectMethod.FieldNames) split with unescaping on the delimiter the older Field splits its options on: 006's Utilities.SplitUnescape(text, delim) with the
// delimiter id ie.ReadOptions uses for a field's option list (-42047742).
// LookupKeys3.LookupKey001 = the older Pages key (see added/PageRef.Properties.cs); the older FieldNames and FullName
// share one code, as 006's LookupKey013 and LookupKey021 share one string id (LookupKeys3's own comment), 021 being
// the field's full name in the older order: 013 is read here.
// ampu = Pages (FlattenTransOperation `Flatten(amtv.ampu)` / RecolorOperation `RecolorItems(Catalog.Pages)`,
// LinkIndex `GetCatalog().ampu.afri()` / sv.ex `Catalog.Pages.afri()`).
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

    internal PageNode ampu { get { return Pages; } }

    internal string[] GetFieldNames()
    {
        string names = Handle.GetPropString(LookupKeys3.LookupKey013, 0);
        GC.KeepAlive(this);
        return Utilities.SplitUnescape(names, ManifestStrings.ResolveString(-42047742));
    }
}
