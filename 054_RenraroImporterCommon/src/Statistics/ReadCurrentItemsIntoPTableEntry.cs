/*
 * Timing entry for reading current items into the PTable. It records how many keys were looked up
 * and how many items and specs were found.
 */
using System;


namespace Renraro.ImporterCommon.Statistics
{
    public class ReadCurrentItemsIntoPTableEntry:BaseStatEntry
    {
        public readonly int NoOfKeysLookingFor;
        public readonly int NoOfItemsFound;
        public readonly int NoOfSpecsFound;

        public ReadCurrentItemsIntoPTableEntry(DateTime started, TimeSpan timeSpan, int noOfKeysLookingFor, int noOfItemsFound, int noOfSpecsFound) 
            : base(ImportPhase.ReadCurrentItemsIntoPTable, started, timeSpan)
        {
            this.NoOfKeysLookingFor = noOfKeysLookingFor;
            this.NoOfItemsFound = noOfItemsFound;
            this.NoOfSpecsFound = noOfSpecsFound;
        }

        /// <summary>
        /// Produces text such as "Keys: 100, Items found: 95, Specs found: 1200", with the counts
        /// in constructor order.
        /// </summary>
        public override String ToLogInfoString()
        {
            return String.Format("Keys: {0}, Items found: {1}, Specs found: {2}", NoOfKeysLookingFor, NoOfItemsFound, NoOfSpecsFound);
        }
    }
}
