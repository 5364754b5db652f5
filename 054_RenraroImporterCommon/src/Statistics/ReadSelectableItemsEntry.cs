/*
 * Timing entry for the ReadSelectableItems phase. It splits the features read into those read for
 * all items and those read only for the items addressed, and adds item and value totals.
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class ReadSelectableItemsEntry:BaseStatEntry
    {

        public readonly int NoOfFeaturesAllItemsRead;
        public readonly int NoOfFeaturesOnlyAddressedRead;
        public readonly int NoOfItems;
        public readonly int NoOfValues;
        /// <summary>
        /// Computed total; for example, 3 features read for all items plus 2 subset features gives
        /// 5.
        /// </summary>
        public int NoOfFeatures { get { return NoOfFeaturesAllItemsRead + NoOfFeaturesOnlyAddressedRead; } }

        public ReadSelectableItemsEntry(DateTime started, TimeSpan timeSpan, int noOfFeaturesAllItemsRead, int noOfFeaturesOnlyAddressedRead, int noOfItems, int noOfValues) 
            : base(ImportPhase.ReadSelectableItems, started, timeSpan)
        {
            NoOfFeaturesAllItemsRead = noOfFeaturesAllItemsRead;
            NoOfFeaturesOnlyAddressedRead = noOfFeaturesOnlyAddressedRead;
            NoOfItems = noOfItems;
            NoOfValues = noOfValues;
        }

        /// <summary>
        /// With those numbers plus 10 items and 40 values, this gives "Features (All/Subset): 5
        /// (3/2), Read Items/Values 10/40".
        /// </summary>
        public override String ToLogInfoString()
        {
            return String.Format("Features (All/Subset): {0} ({1}/{2}), Read Items/Values {3}/{4}", NoOfFeatures, NoOfFeaturesAllItemsRead, NoOfFeaturesOnlyAddressedRead, NoOfItems, NoOfValues);
        }
    }
}
