/*
 * Records the item count, copied single values and deleted values for the phase that auto-accepts
 * values on standard items matched by key. The phase is fixed through the base constructor, and
 * ToString appends the three numbers to the base text.
 */
using System;
using JetBrains.Annotations;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class AutoAcceptValuesKeyMatchingStandardItemsEntry : BaseStatEntry
    {
        public readonly int NoOfItems;
        public readonly int ValueSinglesCopied;
        public readonly int ValuesDeleted;

        public AutoAcceptValuesKeyMatchingStandardItemsEntry(DateTime started, TimeSpan timeSpan, int noOfItems, int valueSinglesCopied, int valuesDeleted) :
            base(ImportPhase.AutoAcceptValuesKeyMatchingStandardItems, started, timeSpan)
        {
            NoOfItems = noOfItems;
            ValueSinglesCopied = valueSinglesCopied;
            ValuesDeleted = valuesDeleted;
        }

        [StringFormatMethod("value")]
        public override string ToString()
        {
            // For example, 4 items, 9 copied and 1 deleted give " - Items: 4, Values copied: 9,
            // Values deleted: 1".
            return string.Format("{0} - Items: {1}, Values copied: {2}, Values deleted: {3}", base.ToString(), NoOfItems, ValueSinglesCopied, ValuesDeleted);
        }
    }
}
