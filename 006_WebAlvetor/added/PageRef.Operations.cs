using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

partial class PageRef
{
    internal string GetNamedValue(IndirectObject target, string category, string baseName)
    {
        return FindOrCreateKey(this, target, ManifestStrings.ResolveString(-42185838), category, baseName);
    }

    internal IDictionary<string, Atom> GetNamedEntries(int objectNumber, string category)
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

    internal int AddContentStream(StreamObject stream)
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
        AddContentStream(stream);
    }

    internal bool MergeContentStreams(bool apply)
    {
        return MergeContentStreams(apply, true);
    }

    internal bool MergeContentStreams(bool apply, bool compress)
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
