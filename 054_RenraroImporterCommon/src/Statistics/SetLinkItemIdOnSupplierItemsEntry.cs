/*
 * Statistics entry for the SetLinkItemIdOnSupplierItems phase that records how many items were
 * linked and logs that count.
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class SetLinkItemIdOnSupplierItemsEntry : BaseStatEntry
    {
        public readonly int NoOfItemsLinked;

        public SetLinkItemIdOnSupplierItemsEntry(DateTime started, TimeSpan timeSpan, int noOfItemsLinked)
            : base(ImportPhase.SetLinkItemIdOnSupplierItems, started, timeSpan)
        {
            NoOfItemsLinked = noOfItemsLinked;
        }

        public override string ToLogInfoString()
        {
            return string.Format("No of Items Linked: {0}", NoOfItemsLinked);
        }
    }
}
