using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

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
		IDictionary<string, Atom> named = page.GetNamedEntries(objectNumber, category);
		Dictionary<string, Tuple<IndirectObject, Atom>> entries = new Dictionary<string, Tuple<IndirectObject, Atom>>(named.Count);
		foreach (KeyValuePair<string, Atom> entry in named)
		{
			entries[entry.Key] = new Tuple<IndirectObject, Atom>(document.IndirectObjectStore.FindObject(entry.Value), entry.Value);
		}
		return entries;
	}
}
