using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

// Restored for the build: two members ported from the other copy's PageContents (015_WebAlvetor/src/PageContents.cs,
// rule 1; that copy is another generation of this class, with a different loading design, so only these are taken):
// - GetTrailingToken(text) = TrimTypeName: the text after the last space, ')', '>', ']', tab, line feed, carriage
//   return, form feed or NUL (the whole text when there is none). TextOperation and XmlEntryReader compare it with
//   their tag lists.
// - FindResource / FindAtom(pageId, objectNumber, category, name) = FindTuple: the named entry of that category for the
//   object (the page's qqt(objectNumber, category) = the newer copy's GetAtomDictionary, the entries the other copy's
//   GetNamedAtoms gives), else the same lookup on the page itself; each entry with the object it resolves to
//   (ObjectCollection.FindObject, the older ResolveObject); built once per (object, category). The other copy keys its
//   cache by a formatted string whose format is hidden; a (number, category) pair keys it here.
partial class PageContents
{
	private readonly Dictionary<Tuple<int, string>, Dictionary<string, Tuple<IndirectObject, Atom>>> namedAtoms =
		new Dictionary<Tuple<int, string>, Dictionary<string, Tuple<IndirectObject, Atom>>>();

	internal static string GetTrailingToken(string text)
	{
		int n = text.LastIndexOfAny(new char[] { ' ', ')', '>', ']', '\t', '\n', '\r', '\f', '\0' });
		if (n < 0)
		{
			return text;
		}
		return text.Substring(n + 1);
	}

	internal Tuple<IndirectObject, Atom> FindResource(int pageId, int objectNumber, string category, string name)
	{
		Tuple<IndirectObject, Atom> found = LookupNamed(pageId, objectNumber, category, name);
		if (found != null)
		{
			return found;
		}
		return LookupNamed(pageId, pageId, category, name);
	}

	internal Tuple<IndirectObject, Atom> FindAtom(int pageId, int objectNumber, string category, string name)
	{
		return FindResource(pageId, objectNumber, category, name);
	}

	private Tuple<IndirectObject, Atom> LookupNamed(int pageId, int objectNumber, string category, string name)
	{
		Tuple<int, string> key = Tuple.Create(objectNumber, category);
		Dictionary<string, Tuple<IndirectObject, Atom>> entries;
		if (!namedAtoms.TryGetValue(key, out entries))
		{
			entries = BuildNamedAtoms(pageId, objectNumber, category);
			namedAtoms[key] = entries;
		}
		Tuple<IndirectObject, Atom> found;
		entries.TryGetValue(name, out found);
		return found;
	}

	private Dictionary<string, Tuple<IndirectObject, Atom>> BuildNamedAtoms(int pageId, int objectNumber, string category)
	{
		PageRef page = (PageRef)document.IndirectObjectStore[pageId];
		IDictionary<string, Atom> named = page.qqt(objectNumber, category);
		Dictionary<string, Tuple<IndirectObject, Atom>> entries = new Dictionary<string, Tuple<IndirectObject, Atom>>(named.Count);
		foreach (KeyValuePair<string, Atom> entry in named)
		{
			entries[entry.Key] = new Tuple<IndirectObject, Atom>(document.IndirectObjectStore.FindObject(entry.Value), entry.Value);
		}
		return entries;
	}
}
