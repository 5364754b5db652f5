/*
 * Statistics entry for the CreatePTableWithStandardItemsNotMatched phase that records items
 * created and values copied, and writes both as one log line.
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class CreatePTableWithStandardItemsNotMatchedEntry : BaseStatEntry
    {
        public readonly int ItemsCreated;
        public readonly int ValueSinglesCopied;

        public CreatePTableWithStandardItemsNotMatchedEntry(DateTime started, TimeSpan timeSpan, int itemsCreated, int valueSinglesCopied)
            : base(ImportPhase.CreatePTableWithStandardItemsNotMatched, started, timeSpan)
        {
            ItemsCreated = itemsCreated;
            ValueSinglesCopied = valueSinglesCopied;
        }

        public override string ToLogInfoString()
        {
            // Example: 3 items and 20 values gives "Items created: 3, Values copied: 20".
            return string.Format("Items created: {0}, Values copied: {1}", ItemsCreated, ValueSinglesCopied);
        }
    }
}
