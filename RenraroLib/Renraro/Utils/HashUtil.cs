using System.Collections;
using System.Collections.Generic;

namespace Renraro.Utils
{
	/// <summary>
	/// Hash-code helpers for value comparers.
	/// </summary>
	public static class HashUtil
	{
		public static int CombineHashCodes(params int[] hashCodes)
		{
			return CombineHashCodes((IEnumerable<int>)hashCodes);
		}

		public static int CombineHashCodes(IEnumerable<int> hashCodes)
		{
			unchecked
			{
				int hash = 17;
				foreach (int h in hashCodes)
					hash = hash * 31 + h;
				return hash;
			}
		}

		/// <summary>Order-sensitive hash of the elements; null elements count as 0.</summary>
		public static int GetHashCodeForIEnumerable(IEnumerable items)
		{
			unchecked
			{
				int hash = 17;
				if (items != null)
					foreach (object item in items)
						hash = hash * 31 + (item?.GetHashCode() ?? 0);
				return hash;
			}
		}
	}
}
