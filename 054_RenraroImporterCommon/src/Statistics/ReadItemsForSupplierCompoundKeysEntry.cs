/*
 * Timing entry for the ReadItemsForSupplierCompoundKeys phase. It records the number of suppliers,
 * of supplier compound keys and of items read.
 */
using System;


namespace Renraro.ImporterCommon.Statistics
{
    public class ReadItemsForSupplierCompoundKeysEntry : BaseStatEntry
    {
        public readonly int NoOfSuppliers;
        public readonly int NoOfSupplierCompoundKeys;
        public readonly int NoOfItems;

        public ReadItemsForSupplierCompoundKeysEntry(DateTime started, TimeSpan timeSpan, int noOfSuppliers, int noOfSupplierCompoundKeys, int noOfItems)
            : base(ImportPhase.ReadItemsForSupplierCompoundKeys, started, timeSpan)
        {
            this.NoOfSuppliers = noOfSuppliers;
            this.NoOfSupplierCompoundKeys = noOfSupplierCompoundKeys;
            this.NoOfItems = noOfItems;
        }

        /// <summary>
        /// Produces text such as "Suppliers: 2, Keys 40, Items: 38", always in this order.
        /// </summary>
        public override String ToLogInfoString()
        {
            return String.Format("Suppliers: {0}, Keys {1}, Items: {2}", NoOfSuppliers, NoOfSupplierCompoundKeys, NoOfItems);
        }
    }
}
