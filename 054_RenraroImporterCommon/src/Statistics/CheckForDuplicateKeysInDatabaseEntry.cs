/*
 * Statistics entry for the CheckForDuplicateKeysInDatabase phase that records an item count and
 * logs it as "Items: n".
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class CheckForDuplicateKeysInDatabaseEntry : BaseStatEntry
    {
        public readonly int NoOfItems;

        public CheckForDuplicateKeysInDatabaseEntry(DateTime started, TimeSpan timeSpan, int noOfItems)
            : base(ImportPhase.CheckForDuplicateKeysInDatabase, started, timeSpan)
        {
            NoOfItems = noOfItems;
        }

        public override string ToLogInfoString()
        {
            return string.Format("Items: {0}", NoOfItems);
        }
    }
}
