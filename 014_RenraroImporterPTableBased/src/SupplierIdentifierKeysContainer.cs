/*
 * Groups supplier compound keys by identifier, ignoring case, and remembers the position of each
 * key in the input sequence. Enumerating the container yields the distinct identifiers, whose keys
 * are then fetched with GetSupplierKeysForIdentifier. Row positions come from
 * GetRowIndexForSupplierCompoundKey.
 */
using Renraro.Lib.Extensions;
using Renraro.Model.SupplierPortal;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.ImporterPTableBased
{
	public class SupplierIdentifierKeysContainer : IEnumerable<string>
	{
		private Dictionary<string, List<string>> dictionary =
			new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        private Dictionary<SupplierCompoundKey, int> rowIndexDictionary =
            new Dictionary<SupplierCompoundKey, int>(new SupplierCompoundKeyEqualityComparer());

        public SupplierIdentifierKeysContainer(IEnumerable<SupplierCompoundKey> supplierCompoundKeys)
        {
            // Positions start at 1, so the third key in the input gets row index 3.
            int rowIndex = 1;
            foreach (var supplierCompoundKey in supplierCompoundKeys)
			{
				var identifier = supplierCompoundKey.Identifier;
				var key = supplierCompoundKey.Key;

				if (!this.dictionary.ContainsKey(identifier))
				{
					this.dictionary[identifier] = new List<string>();
				}
				this.dictionary[identifier].Add(key);
                // Dictionary.Add throws if an equal compound key already appeared earlier in the
                // input, so construction fails on duplicates.
                this.rowIndexDictionary.Add(supplierCompoundKey, rowIndex);
                rowIndex++;
			}
		}

		public int NoOfSuppliers
		{
			get
			{
				return this.dictionary.Keys.Count;
			}
		}

		public int NoOfSupplierCompoundKeys
		{
			get
			{
				// Counts stored keys over all identifiers, which equals the number of keys in the
				// input sequence.
				return this.dictionary.Values.Sum(l => l.Count);
			}
		}

		public IEnumerator<string> GetEnumerator()
		{
			return this.dictionary.Keys.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.dictionary.Keys.GetEnumerator();
		}

		public List<string> GetSupplierKeysForIdentifier(string identifier)
		{
			// Lookup ignores case; an identifier that was never added throws KeyNotFoundException.
			return this.dictionary[identifier];
		}

        public int GetRowIndexForSupplierCompoundKey(SupplierCompoundKey key)
        {
            if (this.rowIndexDictionary.ContainsKey(key))
            {
                return this.rowIndexDictionary[key];
            }
            throw new PImportInternalException($"Cannot find Supplier Compound Key {key} in {nameof(SupplierIdentifierKeysContainer)}.", null, null);
        }

    }
}
