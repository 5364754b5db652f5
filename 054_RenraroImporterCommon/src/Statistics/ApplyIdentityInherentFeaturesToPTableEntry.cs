/*
 * Statistics entry for the ApplyIdentityInherentFeaturesToPTable phase. It holds the count of
 * identity-inherent features together with item insert and update counts and spec insert, update
 * and delete counts, and writes them all as one log line.
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class ApplyIdentityInherentFeaturesToPTableEntry : BaseStatEntry
    {
        public readonly int IdentityInherentFeatureCount;

        public readonly int ItemsInserted;
        public readonly int ItemsUpdated;
        public readonly int SpecsInserted;
        public readonly int SpecsUpdated;
        public readonly int SpecsDeleted;

        /// <summary>
        /// All the counts are ints, so swapping two arguments still compiles but mislabels the log
        /// line; keep the order items, then specs.
        /// </summary>
        public ApplyIdentityInherentFeaturesToPTableEntry(DateTime started, TimeSpan timeSpan, int identityInherentFeatureCount, int itemsInserted, int itemsUpdated, int specsInserted, int specsUpdated, int specsDeleted)
            : base(ImportPhase.ApplyIdentityInherentFeaturesToPTable, started, timeSpan)
        {
            IdentityInherentFeatureCount = identityInherentFeatureCount;
            ItemsInserted = itemsInserted;
            ItemsUpdated = itemsUpdated;
            SpecsInserted = specsInserted;
            SpecsUpdated = specsUpdated;
            SpecsDeleted = specsDeleted;
        }

        public override string ToLogInfoString()
        {
            // Example: 2, 4, 1, 10, 3, 0 gives "Iteminherent features updated: 2 - Items
            // inserted/updated: 4/1, Specs inserted/updated/deleted: 10/3/0".
            return string.Format("Iteminherent features updated: {0} - Items inserted/updated: {1}/{2}, Specs inserted/updated/deleted: {3}/{4}/{5}",
                IdentityInherentFeatureCount, ItemsInserted, ItemsUpdated, SpecsInserted, SpecsUpdated, SpecsDeleted);
        }
    }
}
