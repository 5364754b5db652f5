/*
 * Hands out temporary negative item ids, starting at -1 and counting down. It records the
 * SupplierCompoundKey each id was issued for, so the key can be looked up later by that id. Asking
 * for an id that was never issued throws.
 */
using Renraro.Model.SupplierPortal;
using System;
using System.Collections.Generic;


namespace Renraro.ImporterPTableBased
{
    public class NegativeItemIdsToKeyContainer
    {
        private int nextNegativeId = -1;
        private Dictionary<int, SupplierCompoundKey> dictionary = new Dictionary<int, SupplierCompoundKey>();

        private void addItemIdWithKey(int itemId, SupplierCompoundKey key)
        {
            if (dictionary.ContainsKey(itemId))
            {
                throw new Exception(String.Format("Error adding same ItemId twice. Id was {0}", itemId));
            }
            dictionary.Add(itemId, key);
        }

        public SupplierCompoundKey GetSupplierCompoundKey(int itemId)
        {
            if (!dictionary.ContainsKey(itemId))
            {
                throw new Exception(String.Format("Error finding {0} for ItemId. Id was {1}", "SupplierCompoundKey", itemId));
            }
            return dictionary[itemId];
        }

        public int GetNextNegativeIdAndStoreKey(SupplierCompoundKey key)
        {
            addItemIdWithKey(nextNegativeId, key);
            // Post-decrement returns the id just stored: the first call yields -1 and leaves -2
            // for the next.
            return nextNegativeId--;
        }
    }
}
