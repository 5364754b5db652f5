/*
 * Statistics entry for the CreatePTablesWithNewSelectableItems phase. It records how many features
 * were involved and how many items were created, and chooses its wording by the item count.
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class CreatePTablesWithNewSelectableItemskEntry : BaseStatEntry
    {
        public readonly int NoOfFeatures;
        public readonly int NoOfItemsCreated;

        public CreatePTablesWithNewSelectableItemskEntry(DateTime started, TimeSpan timeSpan, int noOfFeatures, int noOfItemsCreated)
            : base(ImportPhase.CreatePTablesWithNewSelectableItems, started, timeSpan)
        {
            NoOfFeatures = noOfFeatures;
            NoOfItemsCreated = noOfItemsCreated;
        }

        public override string ToLogInfoString()
        {
            // With 0 or 1 items the feature count is not printed; 5 items over 2 features gives
            // "Created 5 item(s) of 2 different features".
            if (NoOfItemsCreated <= 1)
            {
                return string.Format("Created {0} item(s) of the same feature",
                    NoOfItemsCreated);
            }
            else
            {
                return string.Format("Created {0} item(s) of {1} different features",
                    NoOfItemsCreated, NoOfFeatures);
            }
        }
    }
}
