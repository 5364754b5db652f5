using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#pragma warning disable CS0169, CS0414, CS0108, CS0219

/// <summary>
/// Provides cached access to Atom instances.
/// </summary>
internal sealed class AtomResolver
{
	/// <summary>
	/// Indexed by the integer value of ResourceType, so this order must match that enum.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly string[] containerKeys = new string[8]
	{
		StringTable.Get(1990482679),
		StringTable.Get(1990504547),
		StringTable.Get(1990495151),
		StringTable.Get(1990506046),
		StringTable.Get(1990506439),
		StringTable.Get(1990498619),
		StringTable.Get(1990506414),
		StringTable.Get(1990474664)
	};

	/// <summary>
	/// Identifies a lookup by owner object ID, resource kind and name. A null name would throw in
	/// GetHashCode.
	/// </summary>
	private struct CacheKey : IEqualityComparer<CacheKey>
	{
		public readonly int ownerId;

		public readonly ResourceType kind;

		public readonly string name;

		public CacheKey(int iAtomPdfVersion, ResourceType eAtomPdfType, string strAtomKey)
		{
			ownerId = iAtomPdfVersion;
			kind = eAtomPdfType;
			name = strAtomKey;
		}

		public bool Equals(CacheKey x, CacheKey y)
		{
			return x.ownerId == y.ownerId && x.kind == y.kind && x.name == y.name;
		}

		public int GetHashCode(CacheKey z)
		{
			// Standard multiply-and-add combination with seed 391 (17*23) and factor 23.
			return ((391 + z.ownerId.GetHashCode()) * 23 + z.kind.GetHashCode()) * 23 + z.name.GetHashCode();
		}

		public override bool Equals(object o)
		{
			if (!(o is CacheKey))
			{
				return false;
			}
			return Equals(this, (CacheKey)o);
		}

		public override int GetHashCode()
		{
			return GetHashCode(this);
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Dictionary<CacheKey, AtomEntry> cache = new Dictionary<CacheKey, AtomEntry>();

	public void Clear()
	{
		cache.Clear();
	}

	public AtomEntry Resolve(ParseContext obj, ResourceType pdfAtomType, string key)
	{
		return Resolve(obj, null, pdfAtomType, key);
	}

	/// <summary>
	/// Misses are cached as null too, so a failed lookup is not repeated until Clear is called.
	/// </summary>
	public AtomEntry Resolve(ParseContext obj, Page2 objMain, ResourceType pdfAtomType, string key)
	{
		CacheKey key2 = new CacheKey(obj.ID, pdfAtomType, key);
		AtomEntry value = null;
		if (cache.TryGetValue(key2, out value))
		{
			return value;
		}
		Atom value2 = FindAtom(obj, objMain, pdfAtomType, key);
		value = ((value2 != null) ? new AtomEntry(value2, obj.ResolveObject(value2)) : null);
		cache[key2] = value;
		return value;
	}

	internal static Atom FindAtom(ParseContext objSearch, Page2 objMain, ResourceType pdfAtomType, string key)
	{
		return FindAtom(objSearch, objMain, containerKeys[(int)pdfAtomType], key);
	}

	/// <summary>
	/// Searches objSearch and its page ancestors first, then falls back to objMain unless it is the
	/// same object.
	/// </summary>
	internal static Atom FindAtom(ParseContext objSearch, Page2 objMain, string strContainerKey, string strAtomKey)
	{
		if (objSearch == null)
		{
			return null;
		}
		Atom atom = FindAtom(objSearch, strContainerKey, strAtomKey);
		if (atom != null)
		{
			return atom;
		}
		if (objMain == null || objMain.ID == objSearch.ID)
		{
			return null;
		}
		return FindAtom(objMain, strContainerKey, strAtomKey);
	}

	/// <summary>
	/// Walks up the parent chain only while the current object is a Page2. It stops if the walk
	/// returns to the starting object, which guards against a cycle through it.
	/// </summary>
	internal static Atom FindAtom(ParseContext objSearch, string strContainerKey, string strAtomKey)
	{
		ParseContext objMainDoc = objSearch;
		while (objSearch != null)
		{
			AtomDictionary asDictContainerFromPage = objSearch.ResolveAtom(Atom.GetItem(objSearch.ObjectAtom, StringTable.Get(1990524530))) as AtomDictionary;
			AtomDictionary asDictContainer = objSearch.ResolveAtom(Atom.GetItem(asDictContainerFromPage, strContainerKey)) as AtomDictionary;
			Atom atom = Atom.GetItem(asDictContainer, strAtomKey);
			if (atom != null)
			{
				// For this container key, an inline dictionary is moved into a new document object
				// and replaced by a reference to it, so later lookups get an indirect object.
				if (strContainerKey == StringTable.Get(1990498619) && atom is AtomDictionary)
				{
					int id = objSearch.Document.AddObject(atom.ToString());
					ParseContext obj = objSearch.Document.Objects[id];
					atom = Atom.SetItem(asDictContainer, strAtomKey, new ReferenceAtom(obj));
				}
				return atom;
			}
			if (!(objSearch is Page2))
			{
				break;
			}
			objSearch = (objSearch.ResolveObject(Atom.GetItem(objSearch.ObjectAtom, StringTable.Get(1990485719))) as Page2);
			if (objSearch == objMainDoc)
			{
				break;
			}
		}
		return null;
	}
}
