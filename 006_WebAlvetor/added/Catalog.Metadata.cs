using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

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

    internal FontObject[] GetFontObjects()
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
