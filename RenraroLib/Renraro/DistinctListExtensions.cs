using System.Collections.Generic;

namespace Renraro
{
	public static class DistinctListExtensions
	{
		/// <summary>The elements, each once by the comparer, in the order first met.</summary>
		public static DistinctList<T> ToDistinctList<T>(this IEnumerable<T> source, IEqualityComparer<T> comparer = null)
		{
			var list = new DistinctList<T>(comparer);
			list.AddRange(source);
			return list;
		}
	}
}
