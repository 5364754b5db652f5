using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

// Restored for the build: page operations after the newer copy's Page (012 Page.cs), under the callers' names.
// - GetNamedValue(target, category, baseName): the resource name for target in that category, made on first use =
//   FormXObject.GetEntryText(file, comp, type), the same FindOrCreateKey(this, target, <type -42185838>, category,
//   baseName) on the page (012 Page.GetStringValue(source, key, pattern); PageRenderer2 names page and form content
//   resources with the same type id).
// - qqt(objectNumber, category): 012 Page.GetAtomDictionary(nbr, name) = CollectEntries(nbr, name, false, false,
//   false, true, new visited set, null, dictionary) (StructureTree reads the page's fonts into IDictionary<string, Atom>).
// - RenderPage(allowFlip): 012 Page.ToFormXObject(doit) = StoreWriter.Write(this, MediaBox, doit), the image the page
//   is nothing but; 006's ImageGlueHelpers.ResolveSurface(source, rect, allowFlip) (declared, otherwise unused) follows
//   pages and forms down to that one PixMap or null (ImageInfo: "is raster" with false, "is raster rotated" with true).
// - qqx(stream) / SetContentStream(stream): 012 Page.InsertContent(stream) appends a reference to the Contents entry
//   (key -42058550, the entry RenderCache appends a new content stream to), wrapping a single reference in a new array;
//   SetContentStream follows the removal of that entry (imageglue.net9-threadsafe) and so leaves the stream the page's
//   only content.
// - qqp(apply[, compress]): 012 Page.Normalize: merge the content streams into one (GetContentBytes with the single-space
//   joins) and Flate-compress it (StreamObject.IsWellFormed(force, level) is the Flate call); true when the page is left
//   with at most one content stream (sv.ex merges "so a marked content id can be resolved against a single stream").
//   Not written: 012's apply=false branch (sets the store's page and target index, whose 006 counterparts are not shown).
partial class PageRef
{
    internal string GetNamedValue(IndirectObject target, string category, string baseName)
    {
        return FindOrCreateKey(this, target, ManifestStrings.ResolveString(-42185838), category, baseName);
    }

    internal IDictionary<string, Atom> qqt(int objectNumber, string category)
    {
        ISet<int> visited = new SortedSet<int>();
        IDictionary<string, Atom> entries = new Dictionary<string, Atom>();
        CollectEntries(objectNumber, category, false, false, false, true, visited, null, entries);
        return entries;
    }

    internal PixMap RenderPage(bool allowFlip)
    {
        return ImageGlueHelpers.ResolveSurface(this, MediaBox, allowFlip);
    }

    internal int qqx(StreamObject stream)
    {
        Atom contents = Atom.GetChild(Content, ManifestStrings.ResolveString(-42058550));
        ArrayAtom list = ResolveAtom(contents) as ArrayAtom;
        if (list == null)
        {
            list = (ArrayAtom)Atom.SetChild(Content, ManifestStrings.ResolveString(-42058550), new ArrayAtom());
            if (contents != null)
            {
                list.Append(contents);
            }
        }
        list.Append(new ReferenceAtom2(stream));
        return stream.ObjectId;
    }

    internal void SetContentStream(StreamObject stream)
    {
        qqx(stream);
    }

    internal bool qqp(bool apply)
    {
        return qqp(apply, true);
    }

    internal bool qqp(bool apply, bool compress)
    {
        if (apply)
        {
            StreamObject[] streams = GetContentStreams();
            StreamObject merged = null;
            if (streams.Length == 1)
            {
                merged = streams[0];
            }
            else if (streams.Length > 1)
            {
                merged = new StreamObject(Soup, GetContentBytes());
                ArrayAtom list = new ArrayAtom();
                list.Append(new ReferenceAtom2(merged));
                Atom.SetChild(Content, ManifestStrings.ResolveString(-42058550), list);
            }
            if (compress && merged != null && !merged.IsEncoded)
            {
                merged.IsWellFormed(true, -1);
            }
        }
        return GetContentStreams().Length <= 1;
    }
}
