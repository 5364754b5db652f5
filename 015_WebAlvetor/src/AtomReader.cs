/*
 * Reads typed values out of an atom's store through an AtomResolver2 handle, and returns null
 * instead of throwing when the atom is null or the store reports no value. There are three
 * overload families: by integer index, by string key, and on the atom itself. In the last family a
 * ReferenceAtom is resolved through the store, and any other atom is read directly from its own
 * typed subclass. Each store call passes the resolver's Handle plus a small type code, and each is
 * followed by GC.KeepAlive on the resolver and the atom. Element lookups turn a stored integer
 * into a ParseContext by indexing the resolver.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.IG.Atoms;

[Category("Component")]
internal sealed class AtomReader
{
	/// <summary>
	/// Every store call uses this resolver's Handle, and its indexer maps stored integers to
	/// ParseContext objects. With a null target, any index or key read of a non-null atom throws,
	/// because Handle is read unconditionally.
	/// </summary>
	private AtomResolver2 target;

	/// <summary>
	/// Private, so callers must supply a resolver through the public constructor; SetTarget can
	/// still replace it later, including with null.
	/// </summary>
	private AtomReader()
	{
	}

	public AtomReader(AtomResolver2 resolver)
	{
		SetTarget(resolver);
	}

	public AtomResolver2 GetTarget()
	{
		return target;
	}

	public void SetTarget(AtomResolver2 resolver)
	{
		target = resolver;
	}

	public bool? ReadBool(Atom atom, int index)
	{
		int num = 0;
		// The && short-circuits, so a null atom skips the store call and the method returns null;
		// otherwise num is used only when the store reports success. Each index overload passes
		// the matching key overload's code plus int.MinValue, for example -2147483647 here against
		// 1 in the key version.
		bool flag = atom != null && atom.Store.TryGetInt(GetTarget().Handle, -2147483647, index, ref num);
		// Keeps the resolver and the atom reachable until the store call has returned, so neither
		// can be collected while its handle is still in use; every read below repeats this pair.
		GC.KeepAlive(GetTarget());
		GC.KeepAlive(atom);
		if (!flag)
		{
			return null;
		}
		// Any nonzero stored integer counts as true: 2 gives true and 0 gives false.
		return num != 0;
	}

	public int? ReadInt(Atom atom, int index)
	{
		int num = 0;
		bool flag = atom != null && atom.Store.TryGetInt(GetTarget().Handle, -2147483646, index, ref num);
		GC.KeepAlive(GetTarget());
		GC.KeepAlive(atom);
		if (!flag)
		{
			return null;
		}
		return num;
	}

	public double? ReadDouble(Atom atom, int index)
	{
		double num = 0.0;
		bool flag = atom != null && atom.Store.TryGetDouble(GetTarget().Handle, -2147483646, index, ref num);
		GC.KeepAlive(GetTarget());
		GC.KeepAlive(atom);
		if (!flag)
		{
			return null;
		}
		return num;
	}

	public string ReadString(Atom atom, int index)
	{
		// Unlike the numeric readers there is no success flag, so whatever the store returns,
		// including null, is passed straight through.
		string result = ((atom != null) ? atom.Store.GetString(GetTarget().Handle, -2147483644, index) : null);
		GC.KeepAlive(GetTarget());
		GC.KeepAlive(atom);
		return result;
	}

	public string ReadText(Atom atom, int index)
	{
		string result = ((atom != null) ? atom.Store.GetString(GetTarget().Handle, -2147483640, index) : null);
		GC.KeepAlive(GetTarget());
		GC.KeepAlive(atom);
		return result;
	}

	public ParseContext ReadElement(Atom atom, int index)
	{
		int num = 0;
		// The stored integer is an index into the resolver and becomes a ParseContext on the last
		// line; a failed read returns null without touching the indexer.
		bool flag = atom != null && atom.Store.TryGetInt(GetTarget().Handle, -2147483392, index, ref num);
		GC.KeepAlive(GetTarget());
		GC.KeepAlive(atom);
		if (!flag)
		{
			return null;
		}
		return GetTarget()[num];
	}

	public int[] ReadIntArray(Atom atom, int defaultValue)
	{
		// defaultValue is handed to the store unchanged; the code 2 is the same one the key-based
		// int reader uses.
		int[] result = ((atom != null) ? atom.Store.GetIntArray(GetTarget().Handle, 2, defaultValue) : null);
		GC.KeepAlive(GetTarget());
		GC.KeepAlive(atom);
		return result;
	}

	public double[] ReadDoubleArray(Atom atom, double defaultValue)
	{
		double[] result = ((atom != null) ? atom.Store.GetDoubleArray(GetTarget().Handle, 2, defaultValue) : null);
		GC.KeepAlive(GetTarget());
		GC.KeepAlive(atom);
		return result;
	}

	public string[] ReadStringArray(Atom atom)
	{
		// The two string-array readers differ only in the code they pass, 4 here and 8 in
		// ReadStringArrayAlt, matching ReadString and ReadText.
		string[] result = ((atom != null) ? atom.Store.GetStringArray(GetTarget().Handle, 4) : null);
		GC.KeepAlive(GetTarget());
		GC.KeepAlive(atom);
		return result;
	}

	public string[] ReadStringArrayAlt(Atom atom)
	{
		string[] result = ((atom != null) ? atom.Store.GetStringArray(GetTarget().Handle, 8) : null);
		GC.KeepAlive(GetTarget());
		GC.KeepAlive(atom);
		return result;
	}

	public bool? ReadBool(Atom atom, string key)
	{
		int num = 0;
		// Same flow as the index overload, but the store is addressed by key and the plain code 1
		// is passed.
		bool flag = atom != null && atom.Store.TryGetInt(GetTarget().Handle, 1, key, ref num);
		GC.KeepAlive(GetTarget());
		GC.KeepAlive(atom);
		if (!flag)
		{
			return null;
		}
		return num != 0;
	}

	public int? ReadInt(Atom atom, string key)
	{
		int num = 0;
		bool flag = atom != null && atom.Store.TryGetInt(GetTarget().Handle, 2, key, ref num);
		GC.KeepAlive(GetTarget());
		GC.KeepAlive(atom);
		if (!flag)
		{
			return null;
		}
		return num;
	}

	public double? ReadDouble(Atom atom, string key)
	{
		double num = 0.0;
		bool flag = atom != null && atom.Store.TryGetDouble(GetTarget().Handle, 2, key, ref num);
		GC.KeepAlive(GetTarget());
		GC.KeepAlive(atom);
		if (!flag)
		{
			return null;
		}
		return num;
	}

	public string ReadString(Atom atom, string key)
	{
		string result = ((atom != null) ? atom.Store.GetString(GetTarget().Handle, 4, key) : null);
		GC.KeepAlive(GetTarget());
		GC.KeepAlive(atom);
		return result;
	}

	public string ReadText(Atom atom, string key)
	{
		string result = ((atom != null) ? atom.Store.GetString(GetTarget().Handle, 8, key) : null);
		GC.KeepAlive(GetTarget());
		GC.KeepAlive(atom);
		return result;
	}

	public ParseContext ReadElement(Atom atom, string key)
	{
		int num = 0;
		bool flag = atom != null && atom.Store.TryGetInt(GetTarget().Handle, 256, key, ref num);
		GC.KeepAlive(GetTarget());
		GC.KeepAlive(atom);
		if (!flag)
		{
			return null;
		}
		return GetTarget()[num];
	}

	public Dictionary<string, int> ReadIntDictionary(Atom atom, int defaultValue)
	{
		// The dictionary readers mirror the array readers above: they use the codes 2, 2, 4 and 8
		// and return null for a null atom.
		Dictionary<string, int> result = ((atom != null) ? atom.Store.GetIntDictionary(GetTarget().Handle, 2, defaultValue) : null);
		GC.KeepAlive(GetTarget());
		GC.KeepAlive(atom);
		return result;
	}

	public Dictionary<string, double> ReadDoubleDictionary(Atom atom, double defaultValue)
	{
		Dictionary<string, double> result = ((atom != null) ? atom.Store.GetDoubleDictionary(GetTarget().Handle, 2, defaultValue) : null);
		GC.KeepAlive(GetTarget());
		GC.KeepAlive(atom);
		return result;
	}

	public Dictionary<string, string> ReadStringDictionary(Atom atom)
	{
		Dictionary<string, string> result = ((atom != null) ? atom.Store.GetStringDictionary(GetTarget().Handle, 4) : null);
		GC.KeepAlive(GetTarget());
		GC.KeepAlive(atom);
		return result;
	}

	public Dictionary<string, string> ReadStringDictionaryAlt(Atom atom)
	{
		Dictionary<string, string> result = ((atom != null) ? atom.Store.GetStringDictionary(GetTarget().Handle, 8) : null);
		GC.KeepAlive(GetTarget());
		GC.KeepAlive(atom);
		return result;
	}

	public bool? ReadBool(Atom atom)
	{
		// A ReferenceAtom is resolved through the store only when a target is set; with no target,
		// or for any other atom, the method falls back to checking the atom's own type.
		if (atom is ReferenceAtom && GetTarget() != null)
		{
			int num = 0;
			bool flag = atom.Store.TryResolveInt(GetTarget().Handle, 1, ref num);
			GC.KeepAlive(GetTarget());
			GC.KeepAlive(atom);
			if (!flag)
			{
				return null;
			}
			return num != 0;
		}
		// Only a BoolAtom carries a direct boolean; any other atom type yields null.
		if (!(atom is BoolAtom boolAtom))
		{
			return null;
		}
		return boolAtom.Value;
	}

	public int? ReadInt(Atom atom)
	{
		if (atom is ReferenceAtom && GetTarget() != null)
		{
			int num = 0;
			bool flag = atom.Store.TryResolveInt(GetTarget().Handle, 2, ref num);
			GC.KeepAlive(GetTarget());
			GC.KeepAlive(atom);
			if (!flag)
			{
				return null;
			}
			return num;
		}
		// ReadInt and ReadDouble both accept any AtomValue and read IntegerValue or RealValue from
		// the same object.
		if (!(atom is AtomValue value))
		{
			return null;
		}
		return value.IntegerValue;
	}

	public double? ReadDouble(Atom atom)
	{
		if (atom is ReferenceAtom && GetTarget() != null)
		{
			double num = 0.0;
			bool flag = atom.Store.TryResolveDouble(GetTarget().Handle, 2, ref num);
			GC.KeepAlive(GetTarget());
			GC.KeepAlive(atom);
			if (!flag)
			{
				return null;
			}
			return num;
		}
		if (!(atom is AtomValue value))
		{
			return null;
		}
		return value.RealValue;
	}

	public string ReadString(Atom atom)
	{
		if (atom is ReferenceAtom && GetTarget() != null)
		{
			string result = atom.Store.ResolveString(GetTarget().Handle, 4);
			GC.KeepAlive(GetTarget());
			GC.KeepAlive(atom);
			return result;
		}
		// The direct read uses TextAtom here but NameAtom in ReadText, so the two methods are not
		// interchangeable on unresolved atoms.
		return (atom as TextAtom)?.Text;
	}

	public string ReadText(Atom atom)
	{
		if (atom is ReferenceAtom && GetTarget() != null)
		{
			string result = atom.Store.ResolveString(GetTarget().Handle, 8);
			GC.KeepAlive(GetTarget());
			GC.KeepAlive(atom);
			return result;
		}
		return (atom as NameAtom)?.Text;
	}

	public ParseContext ReadElement(Atom atom)
	{
		if (atom is ReferenceAtom && GetTarget() != null)
		{
			int num = 0;
			bool flag = atom.Store.TryResolveInt(GetTarget().Handle, 256, ref num);
			GC.KeepAlive(GetTarget());
			GC.KeepAlive(atom);
			if (!flag)
			{
				return null;
			}
			return GetTarget()[num];
		}
		// A non-reference atom, or a reference read with no target set, never produces an element.
		return null;
	}
}
