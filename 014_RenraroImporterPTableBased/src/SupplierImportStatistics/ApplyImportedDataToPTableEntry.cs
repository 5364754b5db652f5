/*
 * Holds the counts of the phase that applies imported data to the PTable. The base constructor
 * fixes the phase as ApplyImportedDataToPTable, and the readonly fields are set once here and
 * never change afterwards. ToString appends the counts to the base text as one summary line.
 */
using System;
using JetBrains.Annotations;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class ApplyImportedDataToPTableEntry : BaseStatEntry
    {
        public readonly int ItemsInserted;
        public readonly int ItemsUpdated;
        public readonly int SpecsInserted;
        public readonly int SpecsUpdated;
        public readonly int SpecsDeleted;
        public readonly int BinariesUploaded;

        public ApplyImportedDataToPTableEntry(DateTime started, TimeSpan timeSpan, 
            int itemsInserted, int itemsUpdated, int specsInserted, int specsUpdated, int specsDeleted, int binariesUploaded) :
            base(ImportPhase.ApplyImportedDataToPTable, started, timeSpan)
        {
            ItemsInserted = itemsInserted;
            ItemsUpdated = itemsUpdated;
            SpecsInserted = specsInserted;
            SpecsUpdated = specsUpdated;
            SpecsDeleted = specsDeleted;
            BinariesUploaded = binariesUploaded;
        }

        [StringFormatMethod("value")]
        public override string ToString()
        {
            // The placeholders follow the field order. For example, 3 items inserted, 2 updated,
            // specs 5/1/0 and 4 binaries give " - Items inserted/updated: 3/2, Specs
            // inserted/updated/deleted: 5/1/0, Binaries uploaded: 4" after the base text.
            return string.Format("{0} - Items inserted/updated: {1}/{2}, Specs inserted/updated/deleted: {3}/{4}/{5}, Binaries uploaded: {6}", 
                base.ToString(), ItemsInserted, ItemsUpdated, SpecsInserted, SpecsUpdated, SpecsDeleted, BinariesUploaded);
        }
    }
}
