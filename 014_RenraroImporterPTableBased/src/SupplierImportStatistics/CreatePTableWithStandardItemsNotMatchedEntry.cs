/*
 * Records how many items were created and how many single values were copied when standard items
 * without a match were put into a PTable. ToString appends both counts, for example " - Items
 * created: 5, Values copied: 20".
 */
using System;
using JetBrains.Annotations;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class CreatePTableWithStandardItemsNotMatchedEntry : BaseStatEntry
    {
        public readonly int ItemsCreated;
        public readonly int ValueSinglesCopied;

        public CreatePTableWithStandardItemsNotMatchedEntry(DateTime started, TimeSpan timeSpan, int itemsCreated, int valueSinglesCopied) :
            base(ImportPhase.CreatePTableWithStandardItemsNotMatched, started, timeSpan)
        {
            ItemsCreated = itemsCreated;
            ValueSinglesCopied = valueSinglesCopied;
        }

        [StringFormatMethod("value")]
        public override string ToString()
        {
            return string.Format("{0} - Items created: {1}, Values copied: {2}", base.ToString(), ItemsCreated, ValueSinglesCopied);
        }
    }
}
