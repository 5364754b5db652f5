/*
 * Records how many current items and specs were read into the PTable, under the
 * ReadCurrentItemsIntoPTable phase. ToString appends both, for example " - Items: 40, Specs: 310".
 */
using System;
using JetBrains.Annotations;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class ReadCurrentItemsIntoPTableEntry : BaseStatEntry
    {
        public readonly int NoOfItems;
        public readonly int NoOfSpecs;

        public ReadCurrentItemsIntoPTableEntry(DateTime started, TimeSpan timeSpan, int noOfItems, int noOfSpecs) :
            base(ImportPhase.ReadCurrentItemsIntoPTable, started, timeSpan)
        {
            NoOfItems = noOfItems;
            NoOfSpecs = noOfSpecs;
        }

        [StringFormatMethod("value")]
        public override string ToString()
        {
            return string.Format("{0} - Items: {1}, Specs: {2}", base.ToString(), NoOfItems, NoOfSpecs);
        }
    }
}
