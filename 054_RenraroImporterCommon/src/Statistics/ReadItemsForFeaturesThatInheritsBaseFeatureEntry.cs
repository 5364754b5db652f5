/*
 * Statistics entry for the ReadItemsForFeaturesThatInheritsBaseFeature phase. It records feature
 * counts split into fully read and addressed-only, together with item and value counts, and
 * derives the total number of features.
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class ReadItemsForFeaturesThatInheritsBaseFeatureEntry : BaseStatEntry
    {
        /// <summary>
        /// Computed, not stored: for example 3 all-items features plus 2 addressed-only features
        /// gives 5.
        /// </summary>
        public int NoOfFeatures
        {
            get
            {
                return NoOfFeaturesAllItemsRead + NoOfFeatureOnlyAddressedRead;
            }
        }
        /// <summary>
        /// Private setters, so the values are fixed once the constructor has set them.
        /// </summary>
        public int NoOfFeaturesAllItemsRead { get; private set; }
        public int NoOfFeatureOnlyAddressedRead { get; private set; }
        public int NoOfItems { get; private set; }
        public int NoOfValues { get; private set; }

        public ReadItemsForFeaturesThatInheritsBaseFeatureEntry(DateTime started, TimeSpan timeSpan, int noOfFeaturesAllItemsRead, int noOfFeatureOnlyAddressedRead, int noOfItems, int noOfValues)
            : base(ImportPhase.ReadItemsForFeaturesThatInheritsBaseFeature, started, timeSpan)
        {
            NoOfFeaturesAllItemsRead = noOfFeaturesAllItemsRead;
            NoOfFeatureOnlyAddressedRead = noOfFeatureOnlyAddressedRead;
            NoOfItems = noOfItems;
            NoOfValues = noOfValues;
        }

        public override string ToLogInfoString()
        {
            // Example: 3, 2, 40, 120 gives "Features (All/Subset): 5 (3/2), Read Items/Values
            // 40/120".
            return string.Format("Features (All/Subset): {0} ({1}/{2}), Read Items/Values {3}/{4}",
                NoOfFeatures,
                NoOfFeaturesAllItemsRead,
                NoOfFeatureOnlyAddressedRead,
                NoOfItems,
                NoOfValues
                );
        }
    }
}
