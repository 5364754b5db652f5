/*
 * Records the numbers of features, items and values read as selectable items. ToString appends
 * them in that order, for example " - Features: 6, Items 12, Values: 80", where Items has no colon
 * as written.
 */
using System;
using JetBrains.Annotations;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class ReadSelectableItemsEntry : BaseStatEntry
    {
        public readonly int NoOfFeatures;
        public readonly int NoOfItems;
        public readonly int NoOfValues;

        public ReadSelectableItemsEntry(DateTime started, TimeSpan timeSpan, int noOfFeatures, int noOfItems, int noOfValues) :
            base(ImportPhase.ReadSelectableItems, started, timeSpan)
        {
            NoOfFeatures = noOfFeatures;
            NoOfItems = noOfItems;
            NoOfValues = noOfValues;
        }

        [StringFormatMethod("value")]
        public override string ToString()
        {
            return string.Format("{0} - Features: {1}, Items {2}, Values: {3}", base.ToString(), NoOfFeatures, NoOfItems, NoOfValues);
        }
    }
}
