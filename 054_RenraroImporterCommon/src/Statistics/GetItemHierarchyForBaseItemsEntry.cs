/*
 * Timing entry for the GetItemHierarchyForBaseItems phase that also records how many keys were
 * processed and logs them as "Keys: n".
 */
using System;


namespace Renraro.ImporterCommon.Statistics
{
    public class GetItemHierarchyForBaseItemsEntry : BaseStatEntry
    {
        public readonly int NoOfKeys;

        public GetItemHierarchyForBaseItemsEntry(DateTime started, TimeSpan timeSpan, int noOfKeys) 
            : base(ImportPhase.GetItemHierarchyForBaseItems, started, timeSpan)
        {
            NoOfKeys = noOfKeys;
        }

        public override String ToLogInfoString()
        {
            return String.Format("Keys: {0}", NoOfKeys);
        }
    }
}
