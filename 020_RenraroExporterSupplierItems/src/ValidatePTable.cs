/*
 * Checks a PTable before a supplier-items export and throws a specific exception at the first rule
 * it breaks. Validate runs three stages in a fixed order: company and culture prerequisites, then
 * per-column rules, then row values. The row stage resolves each row's supplier through the
 * organizations cache and hands the supplier identifier item ids back to the caller. The later
 * stages read company features that the first stage has confirmed are set. ValidateBinaryContainer
 * is a separate entry point that rejects assets whose stored size exceeds the configured binary
 * limit.
 */
using NativeExcel;
using Renraro.CommonImportExport;
using Renraro.Model;
using Renraro.Utils;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace Renraro.ExporterSupplierItems
{
    public static class ValidatePTable
	{
        /// <summary>
        /// Validates that the column definitions and passed repository and culture
        /// can generate a useful enough PTable for export.
        /// </summary>
        public static void Validate(ICCompany company, ICOrganizations organizations, PTable pTable, CultureInfo cultureInfo, out List<int> supplierItemIds)
		{
            // Must come first: it ensures the four company features are non-null, which the later
            // stages dereference, and it builds the language list that validateColumns needs.
            preValidate(company, pTable, cultureInfo, out List<string> languages);
            validateColumns(company, pTable, languages);
            // Runs last and is the only stage that assigns supplierItemIds, so if an earlier stage
            // throws, the caller never receives them.
            validateValues(company, organizations, pTable, out supplierItemIds);
        }

        private static void preValidate(ICCompany company, PTable pTable, CultureInfo cultureInfo, out List<string> languages)
        {
            if (company.SP_ProductFeature == null)
            {
                throw new PExportProductFeatureNotSet("'Product'-feature must be specified on Company in order to export.");
            }
            if (company.SP_CategoryFeature == null)
            {
                throw new PExportCategoryFeatureNotSet("'Category'-feature must be specified on Company in order to export.");
            }
            if (company.SP_SupplierIdentifierFeature == null)
            {
                throw new PExportSupplierIdentifierFeatureNotSet("'Supplier Identifier'-feature must be specified on Company in order to emport.");
            }
            if (company.SP_SupplierKeyFeature == null)
            {
                throw new PExportSupplierKeyFeatureNotSet("'Supplier Key'-feature must be specified on Company in order to emport.");
            }
            // Only the SupplierItems repository passes; any other repository stops the export
            // here, before the culture check.
            if (pTable.Repository != Repository.SupplierItems)
            {
                throw new PExportCanOnlyExportFromSupplierItemsRepository(string.Format("{0} can only export from {1}-repository.", "PTableExporter", Repository.SupplierItems));
            }
            if (cultureInfo == null)
            {
                throw new PExportACultureMustBeSupplied($"A culture must be supplied in order to export ");
            }
            // The languages come from the table's column cultures, not from cultureInfo, which is
            // only checked for null.
            languages = pTable.Columns.Cultures.Languages.ToList();
        }

        private static void validateColumns(ICCompany company, PTable pTable, List<string> languages)
		{
            bool productKeyFound = false;

            string supplierKeyFeatureName = company.SP_SupplierKeyFeature.Name;

            // Get primary language
            // Note: there can be many primary languages if there are more than one variantset.
            // Fetching the first here as this value is only used for identifying when a feature
            // is localizable but there are no primary language.
            string primaryLanguage = languages.FirstOrDefault();

            foreach (Feature feature in pTable.Columns)
            {
                // When the columns carry no languages, primaryLanguage is null, so the first
                // localizable column throws here.
                throwIfFeatureLocalizableAndNoLanguagesForQuery(feature, primaryLanguage);
                throwIfFeatureIsSelectableBinary(feature);

                // The match ignores case, and the flag is only ever raised, never cleared. One
                // matching column anywhere is enough, and duplicates do no harm.
                productKeyFound |= string.Equals(feature.Name, supplierKeyFeatureName, StringComparison.OrdinalIgnoreCase);
            }

            if (!productKeyFound)
            {
                throw new PExportPTableMustContainSupplierKeyFeature($"Feature {company.SP_SupplierKeyFeature.Name} uniquely identifying each product was not found in PTable");
            }

        }

        private static void validateValues(ICCompany company, ICOrganizations organizationsCache, PTable pTable, out List<int> supplierItemIds)
        {
            // The query is deferred, so the Select runs again each time organizations is
            // enumerated below. Every Any, Where and the final Select repeat the cache lookups. A
            // null supplier id maps to a null organization, as does an id for which GetByID
            // returns null.
            IEnumerable<ICOrganization> organizations = new DistinctList<int?>(pTable
                .Rows
                .Select(r => r.SupplierId)
                .ToList())
                .Select(id => id == null ? null : organizationsCache.GetByID(id.Value));

            // Make sure that all exported items have an organization.

            if (organizations.Any(o => o == null))
            {
                // Rescans all rows rather than the organizations, so the count reports items, not
                // suppliers. For example, three rows sharing one unknown supplier give a count of
                // 3.
                List<int> failedPRows = pTable
                    .Rows
                    .Where(r => r.SupplierId == null || organizationsCache.GetByID(r.SupplierId.Value) == null)
                    .Select(r => r.ItemID)
                    .ToList();

                throw new PExportUnknownOrganization("One or more exported items do not have a correct Organization associated.\r\n" +
                        $"There were {failedPRows.Count} such item(s). First failing id was {failedPRows.First()}");
            }

            // Make sure all referenced organizations have a supplier identifier item associated
            if (organizations.Any(o => !o.SupplierIdentifierItemId.HasValue))
            {
                List<ICOrganization> failedOrganizations = organizations
                    .Where(o => !o.SupplierIdentifierItemId.HasValue)
                    .ToList();

                throw new PExportOrganizationNotAssignedASupplierIdentifierItem("One or more exported items are associated with an organization that does not have the 'Supplier Identifier feature'-assigned.\r\n" +
                    $"There were {failedOrganizations.Count} such organization(s). First failing id was {failedOrganizations.First()}.");
            }

            // Reached only when every organization is non-null and has a SupplierIdentifierItemId,
            // so Value cannot throw here. One id is produced per entry of organizations.
            supplierItemIds = organizations.Select(o => o.SupplierIdentifierItemId.Value).ToList();

            // Check the number of exported cells
            HashSet<string> skipFeatures = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { company.SP_SupplierIdentifierFeature.Name, company.SP_SupplierKeyFeature.Name };

            // Counts only non-null values outside the two skipped identifier columns. For example,
            // 4 remaining columns over 10 rows with 6 nulls give 34.
            int nonEmptyDataCells = 0;


            foreach (Feature column in pTable.Columns.Where(c => !skipFeatures.Contains(c.Name)))
            {
                foreach (PRow row in pTable.Rows)
                {
                    // Only a null result counts as empty; a non-null value of any kind is counted.
                    object value = row.GetValue(column, false);

                    if (value != null)
                    {
                        nonEmptyDataCells++;
                    }
                }
            }

            long maxCells = CommonLimits.GetMax(MaxKind.NumberOfCellsToExport);
            
            // The check fails only when the count is strictly greater, so exactly maxCells values
            // still passes.
            if (nonEmptyDataCells > maxCells)
            {
                throw new PExportTooManyNonEmptyDataCells($"Too much data is exported. Max allowed values is {maxCells}. Exported data has {nonEmptyDataCells} values.\r\n" +
                    $"Please reduce number of values in exported data");
            }
        }

        private static void throwIfFeatureLocalizableAndNoLanguagesForQuery(Feature feature, string primaryLanguage)
        {
            // An empty language string is treated the same as a missing one.
            if (feature.LocalizableValues && string.IsNullOrEmpty(primaryLanguage))
            {
                throw new PExportCantExportLocalizableFeatureWhenNoLanguages(feature.Name, primaryLanguage);
            }
        }

        private static void throwIfFeatureIsSelectableBinary(Feature feature)
        {
            // Only the combination throws. Binary features without selectable values pass, and so
            // do selectable non-binary ones.
            if (feature.IsBinary && feature.SelectValues)
            {
                throw new PExportSelectableBinariesAreNotSupported($"Exporter does not support exporting selectable binaries as feature {feature.Name} is.", feature.Name);
            }
        }

        public static void ValidateBinaryContainer(IBinaries binaries, PTable pTable, BinaryContainer binaryContainer)
        {
            long maxBinarySize = CommonLimits.GetMax(MaxKind.BinaryContent);

            List<FileInformation> filesExceedingMax = new List<FileInformation>();

            foreach (FileInformation fi in binaryContainer)
            {
                // A missing binary gives a null size, and a lifted comparison with null is false,
                // so such files are never reported as too large.
                var size = binaries.GetBinaryData(fi.Guid)?.FileSize;

                if (size > maxBinarySize)
                {
                    filesExceedingMax.Add(fi);
                }
            }

            // All oversize files are collected first, so the exception carries the full list
            // rather than only the first one.
            if (filesExceedingMax.Count > 0)
            {
                throw new PExportFileAssetTooLarge($"The zip file contains {filesExceedingMax.Count()} asset(s) that are too large to export. " +
                    $"Max size allowed for an asset is {NumericUtils.GetNiceSizeString(maxBinarySize)}.", filesExceedingMax);
            }
        }


    }
}
