/*
 * Helpers that move data between the atom tree and flat collections. CollectAtoms walks a
 * dictionary atom and its nested children and gathers their keyed entries into one integer-keyed
 * map. BuildAtomTree goes the other way: it writes such a map back into a new context in ascending
 * key order. GetBytes and WriteSegment read and write raw content for the two context kinds that
 * carry it. ParseStyleString is a separate text utility for "key:value;" strings.
 */
using System.Collections.Generic;

using WebAlvetor.IG.Atoms;

internal sealed class AtomHelpers
{
    /// <summary>
    /// Looks up a fixed child dictionary under the document root, then sets the value of the named
    /// entry inside it.
    /// </summary>
    public static void SetNestedAtom(Page2 document, string name, string value)
    {
        var jobAtom = document.nxd(Atom.albi(document.amuj, StringTable.adwg(1990524530)));

        Atom.albj(document.nxd(Atom.albi(jobAtom, name)), value);
    }

    public static Dictionary<int, Atom> CollectAtoms(ParseContext parent, AtomDictionary atom)
    {
        var dictionary = new Dictionary<int, Atom>();
        CollectAtoms(parent, atom, dictionary);
        return dictionary;
    }

    /// <summary>
    /// Walks depth-first and handles children before the atom's own entries. So on a duplicate key,
    /// the parent's value overwrites what a child stored.
    /// </summary>
    private static void CollectAtoms(ParseContext parent, AtomDictionary atom, Dictionary<int, Atom> dictionaries)
    {
        if (atom != null)
        {
            var children = parent.nxd(Atom.albi(atom, StringTable.adwg(1990483343))) as AtomList;
            if (children != null)
            {
                foreach (Atom child in children)
                {
                    CollectAtoms(parent, child as AtomDictionary, dictionaries);
                }
            }
            
            var events = parent.nxd(Atom.albi(atom, StringTable.adwg(1990476358))) as AtomList;
            var count = events != null ? events.Count : 0;
            // The list is read as flat key/value pairs: an integer key at an even index, followed
            // by its atom.
            for (int i = 0; i < count; i += 2)
            {
                var key = events[i] as AtomValue;
                dictionaries[key.IntegerValue] = events[i + 1];
            }
        }
    }

    /// <summary>
    /// The reverse of CollectAtoms. The keys are sorted so the pairs are appended in ascending
    /// order, for example {7, 2} becomes 2, value, 7, value.
    /// </summary>
    public static ParseContext BuildAtomTree(
        Dictionary<int, Atom> dictionaries,
        AtomResolver2 rootContent)
    {
        var callbacks = ParseContext.nwm(StringTable.adwg(1990441246));

        rootContent.wcj(callbacks);
        var sortedKeys = new List<int>(dictionaries.Keys);
        sortedKeys.Sort();

        var events = Atom.albi(callbacks.amuj, StringTable.adwg(1990476358)) as AtomList;
        foreach (var key in sortedKeys)
        {
            events.jym(key);
            events.jym(dictionaries[key]);
        }

        return callbacks;
    }

    /// <summary>
    /// For "Fill: red; STROKE:blue;x" the result is {"fill":"red","stroke":"blue"}. Parts with no
    /// colon, or with a colon at index 0, are dropped. Keys are lowercased and a repeated key keeps
    /// its last value.
    /// </summary>
    public static Dictionary<string, string> ParseStyleString(string name)
    {
        var tags = new Dictionary<string, string>();
        foreach (var tag in name.Split(';'))
        {
            var index = tag.IndexOf(':');
            if (index > 0)
            {
                var key = tag.Substring(0, index).Trim().ToLowerInvariant();
                var value = tag.Substring(index + 1).Trim();
                tags[key] = value;
            }
        }

        return tags;
    }

    /// <summary>
    /// Returns an empty array for Annotation3 but null for any other unmatched type, so callers can
    /// tell "no content" apart from "not supported".
    /// </summary>
    public static byte[] GetBytes(ParseContext data)
    {
        if (data is Page2 imageData)
        {
            return imageData.GetContentData();
        }

        if (data is FormXObject element)
        {
            return element.qkd(true);
        }

        if (data is Annotation3)
        {
            return new byte[0];
        }
        
        return null;
    }

    /// <summary>
    /// The FormXObject branch hands over the whole src array without offset or count, and returns
    /// the element itself as the stream.
    /// </summary>
    public static ContentStream WriteSegment(ParseContext data, byte[] src, int offset, int count)
    {
        if (data is Page2 imageData)
        {
            return imageData.CreateStream(src, offset, count, true);
        }

        if (data is FormXObject element)
        {
            element.__n431e962aca91ade8a5db3538(src, true);
            element.qkj();
            return element;
        }

        return null;
    }
}
