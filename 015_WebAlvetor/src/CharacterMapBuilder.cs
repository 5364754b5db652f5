/*
 * Turns a per-character int table, fetched through callbacks for an id, into a sorted map from
 * indexable's key for each character code to its value, skipping negative entries. With
 * plainSurrogates false, surrogate code units stay out of that map, and a char-keyed surrogate map
 * may collect entries instead.
 */
using System.Collections.Generic;
using WebAlvetor.IG.IGC;

internal abstract class CharacterMapBuilder<T0> : cym
{
	public static SortedList<T0, int> BuildCharMap(IIndexable<T0> indexable, CallbackDelegates callbacks, int id)
	{
		// With plainSurrogates true the surrogate map is never built, so the out value is
		// discarded and every non-negative entry goes to the main map.
		int? defaultValue = null;
		return BuildCharMap(indexable, callbacks, id, ref defaultValue, out SortedList<char, int> _, true);
	}

	public static SortedList<T0, int> BuildCharMap(IIndexable<T0> indexable, CallbackDelegates callbacks, int id, ref int? defaultValue, out SortedList<char, int> surrogateMap, bool plainSurrogates)
	{
		int[] array = NumberParser.gem(callbacks.amgu(id, StringTable.adwg(1990643116), null));
		SortedList<T0, int> sortedList = new SortedList<T0, int>(array.Length);
		if (!plainSurrogates && 55296 < array.Length && array[55296] >= 0 && array[55296] == (defaultValue ?? (defaultValue = callbacks.amgv(id, StringTable.adwg(1990643249), null))))
		{
			surrogateMap = new SortedList<char, int>(array.Length);
		}
		else
		{
			surrogateMap = null;
		}
		for (int j = 0; j < array.Length; j++)
		{
			if (array[j] < 0)
			{
				continue;
			}
			if (plainSurrogates || !char.IsSurrogate((char)j))
			{
				sortedList.Add(indexable.__n692278ff9526d6914baeee9c((char)j), array[j]);
			}
			else if (surrogateMap == null && array[j] != (defaultValue ?? (defaultValue = callbacks.amgv(id, StringTable.adwg(1990643249), null))))
			{
				// The map is built at the first surrogate whose value differs from the default and
				// is seeded with earlier entries that convert back to a char; every later entry is
				// then added too. Capacity example: Count 10, length 70000 and j 55300 give 10 +
				// 10236.
				surrogateMap = new SortedList<char, int>(sortedList.Count + (System.Math.Min(65536, array.Length) - j));
				foreach (KeyValuePair<T0, int> item in sortedList)
				{
					if (indexable.__n4c2f9769bd6a1ec2ad3e7ab9(item.Key, out var key))
					{
						surrogateMap.Add(key, item.Value);
					}
				}
			}
			surrogateMap?.Add((char)j, array[j]);
		}
		return sortedList;
	}

	protected CharacterMapBuilder()
	{
	}
}
