/*
 * Timing entry that holds feature, item and value counts, logged as "Features: f, Items i, Values:
 * v".
 */
using System;


namespace Renraro.ImporterCommon.Statistics
{
    public class ReadBaseIdentityInheritentFeaturesEntry:BaseStatEntry
    {
        public readonly int NoOfFeatures;
        public readonly int NoOfItems;
        public readonly int NoOfValues;

        /// <summary>
        /// The phase is fixed by the base constructor call; callers pass only the timing and the
        /// three counts.
        /// </summary>
        public ReadBaseIdentityInheritentFeaturesEntry(DateTime started, TimeSpan timeSpan, int noOfFeatures, int noOfItems, int noOfValues) 
            : base(ImportPhase.ReadSelectableItems, started, timeSpan)
        {
            this.NoOfFeatures = noOfFeatures;
            this.NoOfItems = noOfItems;
            this.NoOfValues = noOfValues;
        }

        public override String ToLogInfoString()
        {
            return String.Format("Features: {0}, Items {1}, Values: {2}", NoOfFeatures, NoOfItems, NoOfValues);
        }
    }
}
