/*
 * Timing entry for the ReadAllItemsReferredToByKeyOrInParentPath phase that keeps the number of
 * keys used and logs it as "Keys: n".
 */
using System;


namespace Renraro.ImporterCommon.Statistics
{
    public class ReadAllItemsReferredToByKeyOrInParentPathEntry:BaseStatEntry
    {
        public readonly int NoOfKeys;

        public ReadAllItemsReferredToByKeyOrInParentPathEntry(DateTime started, TimeSpan timeSpan, int noOfKeys) 
            : base(ImportPhase.ReadAllItemsReferredToByKeyOrInParentPath, started, timeSpan)
        {
            this.NoOfKeys = noOfKeys;
        }

        public override String ToLogInfoString()
        {
            return String.Format("Keys: {0}", NoOfKeys);
        }
    }
}
