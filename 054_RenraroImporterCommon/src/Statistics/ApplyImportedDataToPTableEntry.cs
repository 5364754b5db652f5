/*
 * Statistics entry for the ApplyImportedDataToPTable phase. It records how many items were
 * inserted or updated and how many specs were inserted, updated or deleted, and writes them as one
 * log line.
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class ApplyImportedDataToPTableEntry : BaseStatEntry
    {
        public readonly int ItemsInserted;
        public readonly int ItemsUpdated;
        public readonly int SpecsInserted;
        public readonly int SpecsUpdated;
        public readonly int SpecsDeleted;

        /// <summary>
        /// Five int counts in a fixed order; a swapped argument compiles but mislabels the output.
        /// </summary>
        public ApplyImportedDataToPTableEntry(DateTime started, TimeSpan timeSpan, int itemsInserted, int itemsUpdated, int specsInserted, int specsUpdated, int specsDeleted)
            : base(ImportPhase.ApplyImportedDataToPTable, started, timeSpan)
        {
            ItemsInserted = itemsInserted;
            ItemsUpdated = itemsUpdated;
            SpecsInserted = specsInserted;
            SpecsUpdated = specsUpdated;
            SpecsDeleted = specsDeleted;
        }

        public override string ToLogInfoString()
        {
            // Example: 4, 1, 10, 3, 0 gives "Items inserted/updated: 4/1, Specs
            // inserted/updated/deleted: 10/3/0".
            return string.Format("Items inserted/updated: {0}/{1}, Specs inserted/updated/deleted: {2}/{3}/{4}",
                ItemsInserted, ItemsUpdated, SpecsInserted, SpecsUpdated, SpecsDeleted);
        }
    }
}
