/*
 * Statistics entry tagged FetchMatchedStandardItemsMatchingItemIds that records an item count and
 * logs it as "Items: n".
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class FetchMatchingStandardItemsMatchingItemIdsEntry : BaseStatEntry
    {
        public readonly int NoOfItems;

        public FetchMatchingStandardItemsMatchingItemIdsEntry(DateTime started, TimeSpan timeSpan, int noOfItems)
            : base(ImportPhase.FetchMatchedStandardItemsMatchingItemIds, started, timeSpan)
        {
            NoOfItems = noOfItems;
        }

        public override string ToLogInfoString()
        {
            return string.Format("Items: {0}", NoOfItems);
        }
    }
}
