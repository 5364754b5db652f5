/*
 * Records how many supplier items received a link item id, under the SetLinkItemIdOnSupplierItems
 * phase. ToString appends it as " - No of Items Linked: n".
 */
using System;
using JetBrains.Annotations;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class SetLinkItemIdOnSupplierItemsEntry : BaseStatEntry
    {
        public readonly int NoOfItemsLinked;

        public SetLinkItemIdOnSupplierItemsEntry(DateTime started, TimeSpan timeSpan, int noOfItemsLinked) :
            base(ImportPhase.SetLinkItemIdOnSupplierItems, started, timeSpan)
        {
            NoOfItemsLinked = noOfItemsLinked;
        }

        [StringFormatMethod("value")]
        public override string ToString()
        {
            return string.Format("{0} - No of Items Linked: {1}", base.ToString(), NoOfItemsLinked);
        }
    }
}
