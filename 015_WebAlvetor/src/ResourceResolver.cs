/*
 * Provides the shared lookup steps for finding named resources by category, leaving the actual
 * search and object resolution to subclasses. A subclass supplies FindAtom, which locates an Atom
 * and reports a ResourceName describing where it was found. It also supplies ResolveObject, which
 * may replace the Atom in place and returns a ParseContext when the Atom maps to a resolved
 * object. The public helpers chain those two steps. They return null when nothing is found and
 * prefer a context-based identity when one exists. Otherwise they build an identity from the Atom,
 * its index and a path assembled by ResourceName.
 */
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;

internal abstract class ResourceResolver
{
	[StructLayout(LayoutKind.Auto)]
	internal struct PendingState
	{
		public ResourceResolver owner;

		public object state;

		public PendingState(ResourceResolver owner, object state)
		{
			this = default(PendingState);
			this.owner = owner;
			this.state = state;
		}

		/// <summary>
		/// Used after Resolve hands back a PendingState. The stored state is pushed into the owner
		/// through ApplyState before the owner is returned, so the caller gets a resolver that
		/// already carries that state.
		/// </summary>
		public ResourceResolver ApplyAndGet()
		{
			owner.ApplyState(state);
			return owner;
		}
	}

	[StructLayout(LayoutKind.Auto)]
	internal struct ResourceName
	{
		public int index;

		public string prefix;

		public string suffix;

		public ResourceName(int index)
		{
			this = default(ResourceName);
			this.index = index;
		}

		public ResourceName(int index, string prefix, string suffix)
		{
			this = default(ResourceName);
			this.index = index;
			this.prefix = prefix;
			this.suffix = suffix;
		}

		/// <summary>
		/// Flattens prefix and suffix into one path and then appends name. It mutates this copy, so
		/// a second call on the same value reuses the merged prefix. A part that starts with '[' is
		/// attached directly, and any other part is joined with the separator string. Example:
		/// prefix A, suffix [0] and name B make the prefix A[0], and the call returns A[0], then
		/// the separator, then B. With neither prefix nor suffix, the name comes back unchanged,
		/// even when it is null.
		/// </summary>
		public string Combine(string name)
		{
			if (prefix != null)
			{
				if (suffix != null)
				{
					prefix = ((suffix.Length <= 0 || suffix[0] != '[') ? (prefix + StringTable.adwg(1990524890) + suffix) : (prefix + suffix));
					suffix = null;
				}
			}
			else
			{
				if (suffix == null)
				{
					return name;
				}
				prefix = suffix;
				suffix = null;
			}
			if (name != null)
			{
				if (name.Length <= 0 || name[0] != '[')
				{
					return prefix + StringTable.adwg(1990524890) + name;
				}
				return prefix + name;
			}
			return prefix;
		}

		/// <summary>
		/// Returns a new value with name added to the path, without merging anything into the
		/// prefix. The name extends an existing suffix, becomes the suffix when only a prefix
		/// exists, or becomes the prefix when both are empty. A null name returns this value
		/// unchanged.
		/// </summary>
		public ResourceName WithSuffix(string name)
		{
			if (name == null)
			{
				return this;
			}
			if (suffix != null)
			{
				return new ResourceName(index, prefix, (name.Length > 0 && name[0] == '[') ? (suffix + name) : (suffix + StringTable.adwg(1990524890) + name));
			}
			if (prefix != null)
			{
				return new ResourceName(index, prefix, name);
			}
			return new ResourceName(index, name, null);
		}
	}

	[StructLayout(LayoutKind.Auto)]
	protected struct ResourceEntry
	{
		public AtomDictionary resource;

		public int slot;

		public string key;
	}

	public abstract ResourceResolver Resolve(ParseContext context, out PendingState pending);

	protected abstract void ApplyState(object state);

	protected abstract ParseContext ResolveObject(ref Atom atom);

	protected abstract Atom FindAtom(NameToken type, string name, out ResourceName resourceName);

	protected ResourceResolver()
	{
	}

	/// <summary>
	/// Any category not listed falls back to the enum member's own name through ToString.
	/// </summary>
	protected static string ResourceTypeName(NameToken type)
	{
		switch (type)
		{
		case NameToken.ExtGState:
			return StringTable.adwg(1990482679);
		case NameToken.ColorSpace:
			return StringTable.adwg(1990504547);
		case NameToken.Pattern:
			return StringTable.adwg(1990495151);
		case NameToken.Shading:
			return StringTable.adwg(1990506046);
		case NameToken.XObject:
			return StringTable.adwg(1990506439);
		case NameToken.Font:
			return StringTable.adwg(1990498619);
		case NameToken.ProcSet:
			return StringTable.adwg(1990506414);
		case NameToken.Properties:
			return StringTable.adwg(1990474664);
		default:
			return type.ToString();
		}
	}

	public Atom GetAtom(NameToken type, string name)
	{
		// The found Atom goes through ResolveObject by reference, so the caller may receive a
		// different Atom than the one FindAtom returned.
		Atom atom = FindAtom(type, name, out var _);
		if (atom != null)
		{
			return GetAtom(atom);
		}
		return null;
	}

	public Atom GetAtomWithInfo(NameToken type, string name, out ResourceName resourceName)
	{
		Atom atom = FindAtom(type, name, out resourceName);
		if (atom == null)
		{
			return null;
		}
		ParseContext context = ResolveObject(ref atom);
		if (context != null)
		{
			// When the Atom resolves to a context, the path reported by FindAtom is discarded. It
			// is replaced by a ResourceName that holds only the context's amud as its index.
			resourceName = new ResourceName(context.amud);
		}
		return atom;
	}

	public ParseContext ResolveObject(NameToken type, string name)
	{
		Atom atom = FindAtom(type, name, out var _);
		if (atom != null)
		{
			return ResolveObject(atom);
		}
		return null;
	}

	public ObjectKey GetResult(NameToken type, string name)
	{
		ResourceName resourceName;
		Atom atom = FindAtom(type, name, out resourceName);
		// A null Atom skips ResolveObject, which leaves the context null, and the method then
		// returns null.
		ParseContext context = ((atom == null) ? null : ResolveObject(ref atom));
		if (atom == null)
		{
			return null;
		}
		if (context != null)
		{
			return new ObjectKey(context);
		}
		// With no resolved context, the identity comes from the Atom plus the index and path that
		// FindAtom reported for it.
		return new ObjectKey(atom, resourceName.index, resourceName.Combine(name));
	}

	public Atom GetAtom(Atom atom)
	{
		ResolveObject(ref atom);
		return atom;
	}

	public Atom GetAtomWithInfo(Atom atom, ref ResourceName resourceName, string name)
	{
		ParseContext context = ResolveObject(ref atom);
		if (context != null)
		{
			resourceName = new ResourceName(context.amud);
		}
		else if (atom != null)
		{
			resourceName = resourceName.WithSuffix(name);
		}
		return atom;
	}

	public ParseContext ResolveObject(Atom atom)
	{
		return ResolveObject(ref atom);
	}

	public ObjectKey GetResult(Atom atom, ResourceName resourceName, string name)
	{
		ParseContext context = ResolveObject(ref atom);
		// The Atom is checked only after ResolveObject, because it is passed by reference and may
		// be replaced during resolution.
		if (atom != null)
		{
			if (context == null)
			{
				return new ObjectKey(atom, resourceName.index, resourceName.Combine(name));
			}
			return new ObjectKey(context);
		}
		return null;
	}
}
