/*
 * Statistics entry for the AutoAcceptValuesAlreadyLinkedItems phase that records how many values
 * were copied and how many were deleted, written as one log line.
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class AutoAcceptValuesAlreadyLinkedItemsEntry : BaseStatEntry
    {
        public readonly int ValueSinglesCopied;
        public readonly int ValuesDeleted;

        public AutoAcceptValuesAlreadyLinkedItemsEntry(DateTime started, TimeSpan timeSpan, int valueSinglesCopied, int valuesDeleted)
            : base(ImportPhase.AutoAcceptValuesAlreadyLinkedItems, started, timeSpan)
        {
            ValueSinglesCopied = valueSinglesCopied;
            ValuesDeleted = valuesDeleted;
        }

        public override string ToLogInfoString()
        {
            // Example: 12 copied and 2 deleted gives "Values copied: 12, Values deleted: 2".
            return string.Format("Values copied: {0}, Values deleted: {1}", ValueSinglesCopied, ValuesDeleted);
        }
    }
}
