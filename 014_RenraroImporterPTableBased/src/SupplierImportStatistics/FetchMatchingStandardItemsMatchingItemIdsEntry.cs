/*
 * Records how many matched standard items were fetched by item id. The entry is tagged with
 * ImportPhase.FetchMatchedStandardItemsMatchingItemIds, and ToString appends the count as " -
 * Items: n".
 */
using System;
using JetBrains.Annotations;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class FetchMatchingStandardItemsMatchingItemIdsEntry : BaseStatEntry
    {
        public readonly int NoOfItems;

        public FetchMatchingStandardItemsMatchingItemIdsEntry(DateTime started, TimeSpan timeSpan, int noOfItems) :
            base(ImportPhase.FetchMatchedStandardItemsMatchingItemIds, started, timeSpan)
        {
            NoOfItems = noOfItems;
        }

        [StringFormatMethod("value")]
        public override string ToString()
        {
            return string.Format("{0} - Items: {1}", base.ToString(), NoOfItems);
        }
    }
}
