using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

// Restored for the build: the catalog's Metadata entry and font list, after the other copy's catalog
// (015_WebAlvetor/src/DocumentCatalog.cs, rule 1):
// - Metadata: "Any document level Metadata" (ISO 32000-1 7.7.2 Table 28): the entry resolved to its object, or null;
//   set stores an indirect reference ("the entry is stored as an indirect reference, matching the indirect
//   requirement"), null removes the entry. The other copy writes the key as plain text; 006 hides it: it is the key
//   the catalog element (PageElement3, PdfObjectKind.Catalog) visits right before its Metadata-kind child
//   (GetUriAction(): UriAction is the PdfObjectKind.Metadata element), id -42073780. The other copy's check that the
//   value belongs to this document throws a plain-text message that 006 shows nowhere: not written.
// - ikm(): DocumentCatalog.GetAnnotations() (returns FontObject[]: every object of the store that is a font, in
//   object order; DocumentOptimizer: "Both font steps work on the same font array, taken once"). The other copy asks
//   the store for the font kinds (Font, FontDescendant); 006's ObjectKind2 has no descendant kind and its values are
//   not the native ones, so each object is taken through the indexer and kept when the factory made a FontObject.
// Left: Refresh() (015 has two argument-less native calls on the catalog, Reset and Flush, over method keys whose
//   LookupKeys3 counterparts are not shown).
partial class Catalog
{
    internal DocumentMetadata Metadata
    {
        get
        {
            Atom entry = Atom.GetChild(Content, ManifestStrings.ResolveString(-42073780));
            if (entry == null || Soup == null)
            {
                return null;
            }
            return Soup.FindObject(entry) as DocumentMetadata;
        }
        set
        {
            if (value != null)
            {
                Atom.SetChild(Content, ManifestStrings.ResolveString(-42073780), new ReferenceAtom2(value));
            }
            else
            {
                Atom.RemoveChild(Content, ManifestStrings.ResolveString(-42073780));
            }
        }
    }

    internal FontObject[] ikm()
    {
        List<FontObject> fonts = new List<FontObject>();
        if (Soup == null)
        {
            return fonts.ToArray();
        }
        for (int i = 0; i < Soup.Count; i++)
        {
            FontObject font = Soup[i] as FontObject;
            if (font != null)
            {
                fonts.Add(font);
            }
        }
        return fonts.ToArray();
    }
}
