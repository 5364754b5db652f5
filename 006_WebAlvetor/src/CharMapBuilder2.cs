/*
 * Turns a font's per-encoding comma-separated integer list into a sorted map from mapped
 * characters to values, where a list position is the character code and negative entries are
 * skipped. The short overload allows surrogates and discards the side outputs. With surrogates
 * disallowed, surrogate codes stay out of the main map and may instead go into a char-keyed remap
 * that also copies earlier entries; the missing value is read at most once per call.
 */
using System;
using System.Collections.Generic;

/// <exclude></exclude>
internal abstract class CharMapBuilder2<T0> : ResourceBase
{

	protected CharMapBuilder2() { }

	public static SortedList<T0, int> BuildCharMap(ICharacterMap<T0> treelist, NativeHandle5 font, int encoding) {
		int? missing = null;
		SortedList<char, int> remap;
		return BuildCharMap(treelist, font, encoding, ref missing, out remap, true);
	}

	public static SortedList<T0, int> BuildCharMap(ICharacterMap<T0> treelist, NativeHandle5 font, int encoding, ref int? missing, out SortedList<char, int> remap, bool allowSurrogates)
	{

		int[] glyphmap = Utilities.ParseCommaIntList(font.GetStringAttribute(encoding, ManifestStrings.ResolveString(-42181502), null));

		SortedList<T0, int> result = new SortedList<T0, int>(glyphmap.Length);

		remap = null;
		if (!allowSurrogates && 0xD800 < glyphmap.Length && glyphmap[0xD800] >= 0)
		{
			if (!missing.HasValue) missing = font.GetIntAttribute(encoding, ManifestStrings.ResolveString(-42180833), null);
			if (glyphmap[0xD800] == missing.Value) remap = new SortedList<char, int>(glyphmap.Length);
		}

		for (int index = 0; index < glyphmap.Length; index++)
		{
			if (glyphmap[index] >= 0)
			{
				if (allowSurrogates || !char.IsSurrogate((char)index))
				{
					result.Add(treelist.MapChar((char)index), glyphmap[index]);
				}
				else if (remap == null)
				{
					if (!missing.HasValue) missing = font.GetIntAttribute(encoding, ManifestStrings.ResolveString(-42180833), null);
					if (glyphmap[index] != missing.Value)
					{
						// Capacity is the entries so far plus the codes still to visit, capped at
						// 65536.
						remap = new SortedList<char, int>(result.Count + (Math.Min(65536, glyphmap.Length) - index));
						foreach (KeyValuePair<T0, int> pair in result)
						{
							char ch;
							if (treelist.TryGetChar(pair.Key, out ch)) remap.Add(ch, pair.Value);
						}
					}
				}
				if (remap != null) remap.Add((char)index, glyphmap[index]);
			}
		}
		return result;
	}

}
