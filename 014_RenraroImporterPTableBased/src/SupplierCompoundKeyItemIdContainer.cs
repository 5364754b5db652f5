/*
 * Maps supplier compound keys to item ids, comparing keys with
 * SupplierCompoundKeyEqualityComparer.
 */
using Renraro.Model.SupplierPortal;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.ImporterPTableBased
{
	public class SupplierCompoundKeyItemIdContainer
	{
		Dictionary<SupplierCompoundKey, int> dictionary = 
			new Dictionary<SupplierCompoundKey, int>(new SupplierCompoundKeyEqualityComparer());

		public int NoOfItems
		{
			get
			{
				return dictionary.Count();
			}
		}

		/// <summary>
		/// The first item id stored for a key wins; adding the same key again is silently ignored
		/// instead of throwing.
		/// </summary>
		public void Add(SupplierCompoundKey supplierCompoundKey, int itemID)
		{
			if (!ContainsKey(supplierCompoundKey))
			{
				dictionary.Add(supplierCompoundKey, itemID);
			}
		}

		public bool ContainsKey(SupplierCompoundKey supplierCompoundKey)
		{
			return dictionary.ContainsKey(supplierCompoundKey);
		}

		/// <summary>
		/// Returns null for an unknown key instead of throwing.
		/// </summary>
		public int? GetItemId(SupplierCompoundKey supplierCompoundKey)
		{
			if (!this.ContainsKey(supplierCompoundKey)) return null;
			return dictionary[supplierCompoundKey];
		}

        public IEnumerable<int> GetItemIds()
        {
            // Returns a copied list, so later Add calls do not change it.
            return dictionary.Values.ToList();
        }
    }
}
