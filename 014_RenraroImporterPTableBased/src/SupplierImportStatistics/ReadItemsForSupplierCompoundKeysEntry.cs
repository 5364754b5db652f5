/*
 * Records how many suppliers and supplier compound keys were looked up and how many items were
 * read for them. ToString appends the three counts in that order, for example " - Suppliers: 1,
 * Keys 50, Items: 48".
 */
using System;
using JetBrains.Annotations;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class ReadItemsForSupplierCompoundKeysEntry : BaseStatEntry
    {
        public readonly int NoOfSuppliers;
        public readonly int NoOfSupplierCompoundKeys;
        public readonly int NoOfItems;

        public ReadItemsForSupplierCompoundKeysEntry(DateTime started, TimeSpan timeSpan, int noOfSuppliers, int noOfSupplierCompoundKeys, int noOfItems) :
            base(ImportPhase.ReadItemsForSupplierCompoundKeys, started, timeSpan)
        {
            NoOfSuppliers = noOfSuppliers;
            NoOfSupplierCompoundKeys = noOfSupplierCompoundKeys;
            NoOfItems = noOfItems;
        }

        [StringFormatMethod("value")]
        public override string ToString()
        {
            return string.Format("{0} - Suppliers: {1}, Keys {2}, Items: {3}", base.ToString(), NoOfSuppliers, NoOfSupplierCompoundKeys, NoOfItems);
        }
    }
}
