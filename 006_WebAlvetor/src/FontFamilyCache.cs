/*
 * Lazily creates and caches font family objects of type T0, one per static slot, each built
 * through a fresh T1 accessor. Plain slots are set up from a format kind, and when the accessor
 * asks for the named form the plain slot shares the object held in the matching named slot. Named
 * slots are set up directly from a font handle. Every slot uses one lock, SyncRoot, with
 * double-checked initialization, so each slot is built at most once and is then read without
 * locking. GetByName maps a string to a named slot, first by exact match and then ignoring case.
 */
using System;
using System.ComponentModel;
using System.Threading;

internal static class FontFamilyCache<T0, T1> where T0 : class where T1 : IFontAccessor<T0, FontFace>, new()
{
	private static T0 primary;

	private static T0 secondary;

	private static T0 tertiary;

	private static T0 primaryNamed;

	private static T0 secondaryNamed;

	private static T0 tertiaryNamed;

	private static T0 quaternaryNamed;

	private static T0 quinaryNamed;

	public static readonly Object SyncRoot = new Object();

	/// <summary>
	/// If TrySetFamily fails, InvalidEnumArgumentException is thrown and the slot stays null, so a
	/// later call tries again. When useNamed is set, a family already in the named slot wins and
	/// the new one is dropped; otherwise the new one also fills the named slot, so both slots then
	/// hold the same object.
	/// </summary>
	private static T0 GetOrCreate(ref T0 field, ref T0 namedField, FormatKind2 kind)
	{
		if (field == null)
		{
			lock (SyncRoot)
			{
				if (field == null)
				{
					T1 accessor = new T1();
					T0 family = accessor.NewFontFamily();
					if (!accessor.GetFamily(family).TrySetFamily(kind, out bool useNamed))
					{
						throw new InvalidEnumArgumentException();
					}
					// Readers check field outside the lock, so the barrier keeps the stores that
					// set up the family from moving after its publication.
					Thread.MemoryBarrier();
					if (!useNamed)
					{
						field = family;
					}
					else
					{
						if (namedField == null)
						{
							namedField = family;
						}
						field = namedField;
					}
				}
			}
		}
		return field;
	}

	private static T0 GetOrCreateNamed(ref T0 field, FontHandle handle)
	{
		if (field == null)
		{
			lock (SyncRoot)
			{
				if (field == null)
				{
					T1 accessor = new T1();
					T0 family = accessor.NewFontFamily();
					accessor.GetFamily(family).SetFace(handle);
					Thread.MemoryBarrier();
					field = family;
				}
			}
		}
		return field;
	}

	public static T0 GetPrimary()
	{
		return GetOrCreate(ref primary, ref primaryNamed, FormatKind2.Primary);
	}

	public static T0 GetSecondary()
	{
		return GetOrCreate(ref secondary, ref secondaryNamed, FormatKind2.Secondary);
	}

	public static T0 GetTertiary()
	{
		return GetOrCreate(ref tertiary, ref tertiaryNamed, FormatKind2.Tertiary);
	}

	public static T0 GetPrimaryNamed()
	{
		return GetOrCreateNamed(ref primaryNamed, FontDescriptor2.GetRegularHandle());
	}

	public static T0 GetSecondaryNamed()
	{
		return GetOrCreateNamed(ref secondaryNamed, FontDescriptor2.GetRegularHandleB());
	}

	public static T0 GetTertiaryNamed()
	{
		return GetOrCreateNamed(ref tertiaryNamed, FontDescriptor2.GetRegularHandleC());
	}

	public static T0 GetQuaternaryNamed()
	{
		return GetOrCreateNamed(ref quaternaryNamed, FontDescriptor2.GetSymbolHandle());
	}

	public static T0 GetQuinaryNamed()
	{
		return GetOrCreateNamed(ref quinaryNamed, FontDescriptor2.GetDingbatHandle());
	}

	public static T0 GetDefaultPrimary()
	{
		return GetPrimaryNamed();
	}

	public static T0 GetDefaultSecondary()
	{
		return GetSecondaryNamed();
	}

	public static T0 GetDefaultTertiary()
	{
		return GetTertiaryNamed();
	}

	/// <summary>
	/// Kinds other than the three listed yield null, and each listed kind returns the named slot
	/// rather than the plain one.
	/// </summary>
	public static T0 GetByIndex(FormatKind2 kind)
	{
		switch (kind)
		{
			case FormatKind2.Primary:
				return GetDefaultPrimary();
			case FormatKind2.Secondary:
				return GetDefaultSecondary();
			case FormatKind2.Tertiary:
				return GetDefaultTertiary();
		}
		return null;
	}

	public static T0 GetByName(string name)
	{
		// The switch on length is a fast path that compares exact strings only at a length that
		// can match; for length 11 the character at index 5 picks which of two candidate names to
		// compare.
		if (name != null)
		{
			switch (name.Length)
			{
				case 11:
					if ((name[5] == '-' && name == ManifestStrings.ResolveString(-42065891)) || (name[5] == ' ' && name == ManifestStrings.ResolveString(-42187920)))
					{
						return GetPrimaryNamed();
					}
					break;
				case 5:
					if (name == ManifestStrings.ResolveString(-42187932))
					{
						return GetPrimaryNamed();
					}
					break;
				case 9:
					if (name == ManifestStrings.ResolveString(-42065746))
					{
						return GetSecondaryNamed();
					}
					break;
				case 7:
					if (name == ManifestStrings.ResolveString(-42065730))
					{
						return GetTertiaryNamed();
					}
					break;
				case 6:
					if (name == ManifestStrings.ResolveString(-42175117))
					{
						return GetQuaternaryNamed();
					}
					break;
				case 12:
					if (name == ManifestStrings.ResolveString(-42028069))
					{
						return GetQuinaryNamed();
					}
					break;
				case 13:
					if (name == ManifestStrings.ResolveString(-42187962))
					{
						return GetQuinaryNamed();
					}
					break;
			}
		}
		// Falls back to case-insensitive invariant comparison of the same names; a null name
		// matches none of them, because String.Compare orders null before any string, and so it
		// reaches the final null.
		if (String.Compare(name, ManifestStrings.ResolveString(-42187932), StringComparison.InvariantCultureIgnoreCase) == 0 || (String.Compare(name, ManifestStrings.ResolveString(-42065891), StringComparison.InvariantCultureIgnoreCase) == 0 || String.Compare(name, ManifestStrings.ResolveString(-42187920), StringComparison.InvariantCultureIgnoreCase) == 0))
		{
			return GetPrimaryNamed();
		}
		else if (String.Compare(name, ManifestStrings.ResolveString(-42065746), StringComparison.InvariantCultureIgnoreCase) == 0)
		{
			return GetSecondaryNamed();
		}
		else if (String.Compare(name, ManifestStrings.ResolveString(-42065730), StringComparison.InvariantCultureIgnoreCase) == 0)
		{
			return GetTertiaryNamed();
		}
		else if (String.Compare(name, ManifestStrings.ResolveString(-42175117), StringComparison.InvariantCultureIgnoreCase) == 0)
		{
			return GetQuaternaryNamed();
		}
		else if (String.Compare(name, ManifestStrings.ResolveString(-42028069), StringComparison.InvariantCultureIgnoreCase) == 0 || String.Compare(name, ManifestStrings.ResolveString(-42187962), StringComparison.InvariantCultureIgnoreCase) == 0)
		{
			return GetQuinaryNamed();
		}
		return null;
	}
}
