/*
 * Checks that a supplier-items table can be exported before any output is built, and throws a
 * specific exception for the first rule broken. Validate runs the checks in a fixed order:
 * settings and inputs, then columns, then row values. Through its out parameter it returns the
 * supplier identifier item id for each distinct supplier. ValidateBinaryContainer is a separate
 * check on asset sizes, used only when assets are zipped.
 */
using Pims;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using Renraro.Api;
using Renraro.CommonImportExport;
using Renraro.ExporterCommon;
using Renraro.Model;
using Renraro.Model.ImporterExporterCommon;
using Renraro.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Renraro.ExporterSupplierItems
{
    public static class ValidatePTable
    {
        public static void Validate(ISupplierPortalGeneralSettings supplierPortal, ISupplierPortalExposedBaseFeature exposedBaseFeature, IOrganizationsCache organizations, IPTable pTable, CultureInfo cultureInfo, ICache cache, out List<int> supplierItemIds)
        {
            // First get some simple facts about our export
            string supplierKeyFeatureName = exposedBaseFeature.KeyFeatureId is int keyFeatureId ? cache.Features.GetByID(keyFeatureId)?.Name : null;
            // A missing setting or feature yields a null name; preValidate reports a missing setting.
            string supplierIdentifierFeatureName = supplierPortal.SupplierIdentifierFeatureId is int identifierFeatureId ? cache.Features.GetByID(identifierFeatureId)?.Name : null;

            // Then perform basic prestesting
            preValidate(supplierPortal, exposedBaseFeature, pTable, cultureInfo, out List<string> languages);

            // validate columns
            validateColumns(supplierKeyFeatureName, pTable, languages, cache);

            // validate values
            validateValues(supplierIdentifierFeatureName, supplierKeyFeatureName, organizations, pTable, out supplierItemIds);
        }

        /// <summary>
        /// The checks run in order and the first failure throws; the setting checks come before the
        /// repository and culture checks. The language list is the table's culture languages in
        /// their original order.
        /// </summary>
        private static void preValidate(ISupplierPortalGeneralSettings supplierPortal, ISupplierPortalExposedBaseFeature exposedBaseFeature, IPTable pTable, CultureInfo cultureInfo, out List<string> languages)
        {
            if (exposedBaseFeature.BaseFeatureId == null)
            {
                throw new PExportProductFeatureNotSet("'Base'-feature must be specified on SupplierPortal in order to export.");
            }

            if (exposedBaseFeature.CategoryFeatureId == null)
            {
                throw new PExportCategoryFeatureNotSet("'Category'-feature must be specified on SupplierPortal in order to export.");
            }

            if (supplierPortal.SupplierIdentifierFeatureId == null)
            {
                throw new PExportSupplierIdentifierFeatureNotSet("'Supplier Identifier'-feature must be specified on SupplierPortal in order to emport.");
            }

            if (exposedBaseFeature.KeyFeatureId == null)
            {
                throw new PExportSupplierKeyFeatureNotSet("'Supplier Key'-feature must be specified on SupplierPortal in order to emport.");
            }

            if (pTable.Repository != Repository.SupplierItems)
            {
                throw new PExportCanOnlyExportFromSupplierItemsRepository($"{"ExporterSupplierItems"} can only export from {Repository.SupplierItems}-repository.");
            }

            if (cultureInfo == null)
            {
                throw new PExportACultureMustBeSupplied($"A culture must be supplied in order to export ");
            }

            languages = pTable.Columns.Cultures.Languages.ToList();
        }

        private static void validateColumns(string supplierKeyFeatureName, IPTable pTable, List<string> languages, ICache cache)
        {
            // Verify that pTable contains "Supplier Key Feature"
            bool foundSupplierKeyFeature = false;
            // The first language stands for whether any language exists at all. A localizable
            // column with an empty language list fails here, before any value is checked.
            string primaryLanguage = languages.FirstOrDefault();
            foreach (IFeature f in pTable.Columns)
            {
                throwIfFeatureLocalizableAndNoLanguagesForQuery(f, primaryLanguage);

                // Matches by name ignoring case, so a column named with different casing still
                // counts as the supplier key.
                foundSupplierKeyFeature |= string.Equals(f.Name, supplierKeyFeatureName, StringComparison.OrdinalIgnoreCase);
            }

            if (!foundSupplierKeyFeature)
            {
                throw new PExportPTableMustContainSupplierKeyFeature($"Feature {supplierKeyFeatureName} uniquely identifying each product was not found in PTable");
            }
        }

        private static void validateValues(string supplierIdentifierFeatureName, string supplierKeyFeatureName, IOrganizationsCache organizationsCache, IPTable pTable, out List<int> supplierItemIds)
        {
            // Rows are reduced to distinct supplier ids, and a missing id maps to null so the test
            // below catches both missing and unknown suppliers.
            IEnumerable<IOrganization> organizations = new DistinctList<int?>(pTable.Rows.Select(r => r.SupplierId).ToList()).Select(id => { return id.HasValue ? organizationsCache.Get((int)id) : null; });
            if (organizations.Any(o => o == null))
            {
                // Rescans every row so the message can report how many items have no valid
                // organization and the first such item id.
                List<int> ids = pTable.Rows.Where(r => !r.SupplierId.HasValue || organizationsCache.Get((int)r.SupplierId) == null).Select(r => r.ItemID).ToList();
                throw new PExportUnknownOrganization($"One or more exported items do not have a correct Organization associated.\r\n" + $"There were {ids.Count} such item(s). First failing id was {ids.First()}");
            }

            // Notice, Organization just throw an exception if SupplierIdentifier value is missing. So we do not test that below.
            // This test just makes sure that SupplierIdentifier-feature has been specified on Organization
            if (organizations.Any(o => !o.SupplierIdentifierItemId.HasValue))
            {
                List<IOrganization> ids = organizations.Where(o => !o.SupplierIdentifierItemId.HasValue).ToList();
                throw new PExportOrganizationNotAssignedASupplierIdentifierItem($"One or more exported items are associated with an organization that does not have the 'Supplier Identifier feature'-assigned.\r\n" + $"There were {ids.Count} such organization(s). First failing id was {ids.First()}.");
            }

            // Yields one item id per distinct supplier, in first-seen order; the organization
            // container is later loaded from these ids.
            supplierItemIds = organizations.Select(o => (int)o.SupplierIdentifierItemId).ToList();

            // Notice, Supplier Key feature must be present - and is validated elsewhere

            // The two system-features should never be counted.
            HashSet<string> systemfeatures = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase) { supplierIdentifierFeatureName, supplierKeyFeatureName };

            // Columns are excluded by name, ignoring case, which matches how the two system
            // columns are identified elsewhere.
            IEnumerable<IFeature> columnsAboutToBeExported = pTable.Columns.Where(c => !systemfeatures.Contains(c.Name));

            // Loop thorugh each cell - counting non-empty;
            int foundNonEmptyCell = 0;
            // Counts non-null cells across the remaining columns. For example, 3 columns over 10
            // rows with 25 non-null values give 25, which is compared against the repository
            // limit.
            foreach (IFeature f in columnsAboutToBeExported)
            {
                foreach (PRow pRow in pTable.Rows)
                {
                    if (pRow.GetValue(f) != null)
                    {
                        foundNonEmptyCell++;
                    }
                }
            }

            long max = CommonLimits.GetMax(Repository.SupplierItems, MaxKind.ExportNonEmptyCells);
            if (foundNonEmptyCell > max)
            {
                throw new PExportTooManyNonEmptyDataCells(
                    $"Too much data is exported. Max allowed number of values is {max}. Exported data has {foundNonEmptyCell} values.\r\n" +
                    $"Please reduce number of values in exported data");
            }
        }

        private static void throwIfFeatureLocalizableAndNoLanguagesForQuery(IFeature feature, string primaryLanguage)
        {
            if (feature.LocalizableValues && string.IsNullOrEmpty(primaryLanguage))
            {
                throw new PExportCantExportLocalizableFeatureWhenNoLanguages(feature.Name, primaryLanguage);
            }
        }

        /// <summary>
        /// Looks up the stored size of every registered file and collects each one over the
        /// per-asset limit. A file with no data info counts as size 0 and passes. All oversized
        /// files are reported in one exception that carries the list, not just the first one.
        /// </summary>
        public static void ValidateBinaryContainer(IBinaries binaries, IPTable pTable, BinaryContainer binaryContainer)
        {
            long max = CommonLimits.GetMax(Repository.SupplierItems, MaxKind.ExportUncompressedAssetSize);
            List<FileInformation> fileTooLargeList = new List<FileInformation>();

            foreach (FileInformation fileInformation in binaryContainer)
            {
                long fileSize = binaries.GetBinaryData(fileInformation.Guid, false, ImageSize.Original, BinaryVariantState.Original, null)?.FileSize ?? 0;
                if (fileSize > max)
                {
                    fileTooLargeList.Add(fileInformation);
                }
            }

            if (fileTooLargeList.Count > 0)
            {
                throw new PExportFileAssetTooLarge($"The zip file contains {fileTooLargeList.Count()} asset(s) that are too large to export. " +
                    "Max size allowed for an asset is " + NumericUtils.GetNiceSizeString(max) + ".", fileTooLargeList);
            }
        }
    }
}
