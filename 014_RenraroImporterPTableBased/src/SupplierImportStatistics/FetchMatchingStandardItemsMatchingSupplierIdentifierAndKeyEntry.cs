/*
 * Records how many organizations and supplier compound keys were searched and how many standard
 * items matched them. The entry is tagged with ImportPhase.FetchMatchedStandardItemsMatchingKeys.
 */
using System;
using JetBrains.Annotations;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class FetchMatchingStandardItemsMatchingSupplierIdentifierAndKeyEntry : BaseStatEntry
    {
        public readonly int OrganizationCount;
        public readonly int SupplierCompoundKeyCount;
        public readonly int MatchingItemsCount;

        public FetchMatchingStandardItemsMatchingSupplierIdentifierAndKeyEntry(DateTime started, TimeSpan timeSpan, int organizationCount, int supplierCompoundKeyCount, int matchingItemsCount) :
            base(ImportPhase.FetchMatchedStandardItemsMatchingKeys, started, timeSpan)
        {
            OrganizationCount = organizationCount;
            SupplierCompoundKeyCount = supplierCompoundKeyCount;
            MatchingItemsCount = matchingItemsCount;
        }

        [StringFormatMethod("value")]
        public override string ToString()
        {
            // The three counts follow the constructor order. For example, 2 organizations, 30 keys
            // and 25 matches give " - Organizations 2, Keys 30, Matching Items: 25" after the base
            // text.
            return string.Format("{0} - Organizations {1}, Keys {2}, Matching Items: {3}", base.ToString(), OrganizationCount, SupplierCompoundKeyCount, MatchingItemsCount);
        }
    }
}
