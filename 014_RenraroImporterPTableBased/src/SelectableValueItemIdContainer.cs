using System.Collections.Generic;
using System.Linq;
using Renraro.Model;

namespace Renraro.ImporterPTableBased
{
	/// <summary>
	/// Pairs a value of a SelectableValue with an ItemId. Use it like this:
	/// If values are ["A", "B", "C"], and itemIds are [1, 2, 3], then:
	/// "A" maps to 1
	/// "B" maps to 2
	/// "C" maps to 3
	/// 
	/// Now use GetItemIdForValue("A") to get 1.
	/// </summary>
	public class SelectableValueItemIdContainer
	{
		private readonly Dictionary<object, int> valueItemIdDictionary;
		private readonly HashSet<object> duplicates;

		public int NoOfValues
		{ 
			get {return valueItemIdDictionary.Count;}
		}

		/// <param name="dataType">The datatype of the selectable value.</param>
		public SelectableValueItemIdContainer(DataType dataType)
		{
			valueItemIdDictionary	= new Dictionary<object, int>(new SelectableValueEqualityComparer(dataType));
			duplicates				= new HashSet<object>(new SelectableValueEqualityComparer(dataType));
		}

		/// <summary>
		/// Adding a value that already maps to an item id throws; use ContainsKey and
		/// RegisterDuplicate for repeats.
		/// </summary>
		public void Add(object value, int itemId)
		{
			valueItemIdDictionary.Add(value, itemId);
		}

		public bool ContainsKey(object value)
		{
			return valueItemIdDictionary.ContainsKey(value);            
		}

		public bool Any()
		{
			return valueItemIdDictionary.Any();
		}

		/// <returns>ItemId for a given value.</returns>
		public int GetItemIdForValue(object value)
		{
			// Throws KeyNotFoundException for an unmapped value; check ContainsKey first.
			return valueItemIdDictionary[value];
		}

		/// <summary>
		/// Registering the same value again has no effect; the set only records that it was seen
		/// twice.
		/// </summary>
		public void RegisterDuplicate(object value)
		{
			if (!duplicates.Contains(value))
			{
				duplicates.Add(value);
			}
		}

		public bool IsDuplicate(object value)
		{
			return duplicates.Contains(value);                                    
		}
	}
}
