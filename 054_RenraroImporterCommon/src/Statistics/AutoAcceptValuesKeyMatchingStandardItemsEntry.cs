/*
 * Statistics entry for the AutoAcceptValuesKeyMatchingStandardItems phase that records the item
 * count, the values copied and the values deleted, and writes them as one log line.
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class AutoAcceptValuesKeyMatchingStandardItemsEntry : BaseStatEntry
    {
        public readonly int NoOfItems;
        public readonly int ValueSinglesCopied;
        public readonly int ValuesDeleted;

        public AutoAcceptValuesKeyMatchingStandardItemsEntry(DateTime started, TimeSpan timeSpan, int noOfItems, int valueSinglesCopied, int valuesDeleted)
            : base(ImportPhase.AutoAcceptValuesKeyMatchingStandardItems, started, timeSpan)
        {
            NoOfItems = noOfItems;
            ValueSinglesCopied = valueSinglesCopied;
            ValuesDeleted = valuesDeleted;
        }

        public override string ToLogInfoString()
        {
            // Example: 6 items, 12 copied, 2 deleted gives "Items: 6, Values copied: 12, Values
            // deleted: 2".
            return string.Format("Items: {0}, Values copied: {1}, Values deleted: {2}", NoOfItems, ValueSinglesCopied, ValuesDeleted);
        }
    }
}
