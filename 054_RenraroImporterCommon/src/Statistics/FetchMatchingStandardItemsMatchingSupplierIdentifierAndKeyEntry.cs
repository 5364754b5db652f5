/*
 * Statistics entry tagged FetchMatchedStandardItemsMatchingKeys, not a phase spelled like the
 * class name. It records counts of organizations, supplier compound keys and matching items.
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class FetchMatchingStandardItemsMatchingSupplierIdentifierAndKeyEntry : BaseStatEntry
    {
        public readonly int OrganizationCount;
        public readonly int SupplierCompoundKeyCount;
        public readonly int MatchingItemsCount;

        public FetchMatchingStandardItemsMatchingSupplierIdentifierAndKeyEntry(DateTime started, TimeSpan timeSpan, int organizationCount, int supplierCompoundKeyCount, int matchingItemsCount)
            : base(ImportPhase.FetchMatchedStandardItemsMatchingKeys, started, timeSpan)
        {
            OrganizationCount = organizationCount;
            SupplierCompoundKeyCount = supplierCompoundKeyCount;
            MatchingItemsCount = matchingItemsCount;
        }

        public override string ToLogInfoString()
        {
            // Example: 2, 50, 48 gives "Organizations 2, Keys 50, Matching Items: 48".
            return string.Format("Organizations {0}, Keys {1}, Matching Items: {2}", OrganizationCount, SupplierCompoundKeyCount, MatchingItemsCount);
        }
    }
}
