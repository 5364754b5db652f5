/*
 * Statistics entry for the FetchLinkedStandardItems phase that records an item count and logs it
 * as "Items: n".
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class FetchLinkedStandardItemsEntry : BaseStatEntry
    {
        public readonly int NoOfItems;

        public FetchLinkedStandardItemsEntry(DateTime started, TimeSpan timeSpan, int noOfItems)
            : base(ImportPhase.FetchLinkedStandardItems, started, timeSpan)
        {
            NoOfItems = noOfItems;
        }

        public override string ToLogInfoString()
        {
            return string.Format("Items: {0}", NoOfItems);
        }
    }
}
