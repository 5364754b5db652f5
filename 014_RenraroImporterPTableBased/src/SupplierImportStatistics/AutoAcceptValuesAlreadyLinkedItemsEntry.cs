/*
 * Records, in readonly fields, how many single values were copied and how many values were deleted
 * while auto-accepting values for already linked items. ToString renders both numbers after the
 * base text.
 */
using System;
using JetBrains.Annotations;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class AutoAcceptValuesAlreadyLinkedItemsEntry : BaseStatEntry
    {
        public readonly int ValueSinglesCopied;
        public readonly int ValuesDeleted;

        public AutoAcceptValuesAlreadyLinkedItemsEntry(DateTime started, TimeSpan timeSpan, int valueSinglesCopied, int valuesDeleted) :
            base(ImportPhase.AutoAcceptValuesAlreadyLinkedItems, started, timeSpan)
        {
            ValueSinglesCopied = valueSinglesCopied;
            ValuesDeleted = valuesDeleted;
        }

        [StringFormatMethod("value")]
        public override string ToString()
        {
            // With 7 copied and 2 deleted, the suffix reads " - Values copied: 7, Values deleted:
            // 2".
            return string.Format("{0} - Values copied: {1}, Values deleted: {2}", base.ToString(), ValueSinglesCopied, ValuesDeleted);
        }
    }
}
