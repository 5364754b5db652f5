/*
 * Records the number of linked standard items fetched, under the FetchLinkedStandardItems phase.
 * ToString appends it to the base text as " - Items: n".
 */
using System;
using JetBrains.Annotations;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class FetchLinkedStandardItemsEntry : BaseStatEntry
    {
        public readonly int NoOfItems;

        public FetchLinkedStandardItemsEntry(DateTime started, TimeSpan timeSpan, int noOfItems) :
            base(ImportPhase.FetchLinkedStandardItems, started, timeSpan)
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
