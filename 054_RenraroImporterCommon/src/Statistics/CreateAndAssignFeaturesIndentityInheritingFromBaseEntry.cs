/*
 * Statistics entry for the CreateAndAssignFeaturesIndentityInheritingFromBase phase that records
 * the items inserted and updated and logs them as a pair.
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class CreateAndAssignFeaturesIndentityInheritingFromBaseEntry : BaseStatEntry
    {
        public readonly int ItemsInserted;
        public readonly int ItemsUpdated;

        public CreateAndAssignFeaturesIndentityInheritingFromBaseEntry(DateTime started, TimeSpan timeSpan, int itemsInserted, int itemsUpdated)
            : base(ImportPhase.CreateAndAssignFeaturesIndentityInheritingFromBase, started, timeSpan)
        {
            ItemsInserted = itemsInserted;
            ItemsUpdated = itemsUpdated;
        }

        public override string ToLogInfoString()
        {
            // Example: 4 inserted and 1 updated gives "Items Inserted/Updated: 4/1".
            return string.Format("Items Inserted/Updated: {0}/{1}", ItemsInserted, ItemsUpdated);
        }
    }
}
