/*
 * Checks a supplier import table before any data is written: company configuration and user
 * rights, the header columns, the key and organization of every row, and finally the number of
 * filled data cells, throwing a specific import exception at the first failure.
 * PreValidateImportedData runs these checks in a fixed order, because later checks read company
 * features and column positions that earlier checks have already confirmed. The row check is the
 * one step that builds the OrganizationContainer, through the supplied delegate, and hands it back
 * to the caller. SelectableValueSingleContainer indexes the existing values of one selectable
 * feature by language, so that an imported value can be resolved to the single item that holds it.
 * SelectableValueEqualityComparer compares such values and rejects data types the importer does
 * not support.
 */
using Renraro.Api;
using Renraro.CommonPTableImporterExporter;
using Renraro.Lib.HelperClasses;
using Renraro.Logging;
using Renraro.Model;
using Renraro.Model.CommonPortal;
using Renraro.Model.SupplierPortal;
using Renraro.PTableImporterExporterCommon;
using Pims.Api;
using Pims.Dal;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Renraro.ImporterPTableBased
{
    /// <summary>
    /// Holds no state; each check reports failure by throwing, so a caller gets back either a table
    /// that passed every check or an exception that names the failing column or cell.
    /// </summary>
    public static class ValidateDataTable
    {
        /// <summary>
        /// The order matters: validateFirst rejects a company whose feature references are null
        /// before validateColumns and validateRows read their IDs and names, and validateCells
        /// skips the first two columns only because validateColumns has already required them to be
        /// the identifier and key columns.
        /// </summary>
        public static void PreValidateImportedData(GetSupplierIdentifierValue getSupplierIdentifierValue, GetOrganizationContainer getOrganizationContainer, ICache cache, ICommonUserInfo commonUserInfo,
            SupplierItemStatus wantedNewItemStatus, MandatoryValuesHandling mandatoryValuesHandling, DataTable dataTable, CultureInfo cultureInfo, SupplierImportStatistics.ImporterSupplierItemsStatistics statistics,
            out OrganizationContainer organizationContainer)
        {
            validateFirst(getSupplierIdentifierValue, cache.Company, commonUserInfo, wantedNewItemStatus, mandatoryValuesHandling);
            validateColumns(cache, dataTable);
            validateRows(getSupplierIdentifierValue, getOrganizationContainer, cache, commonUserInfo, dataTable, cultureInfo, out organizationContainer);
            int filledCells;
            validateCells(dataTable, out filledCells);

            // Statistics are recorded only when every check has passed. The row count covers data
            // rows, and filledCells leaves out the two key columns.
            statistics.CheckPoint_PreValidateImportedData(dataTable.Rows.Count, dataTable.Columns.Count, filledCells);
        }

        /// <summary>
        /// All four company features must be set before anything else is checked. Organization
        /// users then face extra rules, and the wanted status is restricted last, so an
        /// organization user with a bad status and no identifier gets the identifier error first.
        /// </summary>
        private static void validateFirst(GetSupplierIdentifierValue getSupplierIdentifierValue, ICCompany company, ICommonUserInfo commonUserInfo, SupplierItemStatus wantedNewItemStatus, MandatoryValuesHandling mandatoryValuesHandling)
        {
            if (company.SP_ProductFeature == null)
                throw new PImportProductFeatureNotSet("'Product'-feature must be specified on Company in order to import.");
            if (company.SP_CategoryFeature == null)
                throw new PImportCategoryFeatureNotSet("'Category'-feature must be specified on Company in order to import.");
            if (company.SP_SupplierIdentifierFeature == null)
                throw new PImportSupplierIdentifierFeatureNotSet("'Supplier Identifier'-feature must be specified on Company in order to import.");
            if (company.SP_SupplierKeyFeature == null)
                throw new PImportSupplierKeyFeatureNotSet("'Supplier Key'-feature must be specified on Company in order to import.");

            if (commonUserInfo.IsOrganizationUser)
            {
                // Only organization users who submit are forced to require all mandatory values;
                // organization users who do not submit, and all other users, may use any handling.
                if (wantedNewItemStatus == SupplierItemStatus.Submitted)
                {
                    if (mandatoryValuesHandling != MandatoryValuesHandling.RequireAllToBeCorrect)
                        throw new PImportOrganizationUsersMayNotIgnoreMandatoryValuesCheckWhenImportingAndSubmitting("Mandatory values must be checked for when importing and submitting items as an Organization User.");
                }
                var organizationExtended = commonUserInfo.OrganizationUserInfo.OrganizationExtended;
                if (organizationExtended.SupplierIdentifierItemId == null)
                    throw new PSupplierIdentifierHasNoValueForOrganization("You may only import data when you have been assigned as Supplier Identifier. Organization " + organizationExtended.Name + " (Abbreviation: " + organizationExtended.Abbreviation + ")");

                // The earlier null check makes .Value safe here; the resolved identifier value
                // itself is discarded.
                int supplierIdentifierAsInt = organizationExtended.SupplierIdentifierItemId.Value;
                getSupplierIdentifierValue(supplierIdentifierAsInt); //throws if not able to get SupplierIdentifier
            }

            // Uninitialized and Submitted are the only accepted values; any other status throws.
            switch (wantedNewItemStatus)
            {
                case SupplierItemStatus.Uninitialized: //Just means that PTable status should hold as is
                case SupplierItemStatus.Submitted:
                    break;
                default: throw new PImportNotAllowedWantedStatus(string.Format("Wanted status for new items must be either {0} or {1}. The status {2} is not allowed.", SupplierItemStatus.Uninitialized, SupplierItemStatus.Submitted, wantedNewItemStatus));
            }
        }

        /// <summary>
        /// Walks the headers left to right with a zero-based columnNo, and every exception reports
        /// columnNo + 1 as a one-based column. Position 0 must be the supplier identifier, position
        /// 1 the supplier key, and every later column must be either a comment column or a feature
        /// column that suppliers may edit.
        /// </summary>
        private static void validateColumns(ICache cache, DataTable dataTable)
        {
            var configCache = cache.Configs;
            var supplierFeatureCache = cache.Features;

            var productCFeature = cache.Company.SP_ProductFeature;
            var categoryCFeature = cache.Company.SP_CategoryFeature;
            var supplierIdentifierFeature = cache.Company.SP_SupplierIdentifierFeature;
            var supplierKeyFeature = cache.Company.SP_SupplierKeyFeature;

            int noOfColumns = 2; // Supplier Identifier-column and Supplier Key-column is must have.
            var columns = dataTable.Columns.Cast<DataColumn>().ToList();

            // With a single column this throws before any header name is examined.
            if (columns.Count() < noOfColumns)
                throw new PImportTooFewColumnHeaders(string.Format("There must be at least {0} columns in imported file: The Supplier Identifier- and Key-Feature.", noOfColumns));

            // Only features of the product feature that carry ValuesCanBeEditedBySuppliers count
            // as exposed. The category feature is allowed in addition, through the list that
            // follows.
            var exportedSupplierCFeatures = configCache.GetAllFeaturesMatchingConfigChoices(new List<int> { productCFeature.ID }, new List<ConfigChoice> { ConfigChoice.ValuesCanBeEditedBySuppliers }, null, null, null, null); // Gets the list of CFeatures exposed to supplier
            var exportedSupplierCFeatureIds = exportedSupplierCFeatures.Select(cf => cf.ID).ToDistinctList();
            var extraInternalFeaturesExportedToSupplier = new List<int>
            {
                categoryCFeature.ID
            };

            // The first dictionary, keyed by feature plus language, catches exact duplicate
            // columns. The second, keyed by feature name alone and ignoring case, remembers the
            // first column of each feature for the rule that a selectable feature may have only
            // one column.
            var featureNameLanguageColumNumberDic = new Dictionary<FeatureNameLanguage, int>(new FeatureNameLanguageEqualityComparer());
            var fneNameLanguageNoSelectableFeatureColumnNumberDic = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            int columnNo = 0;
            foreach (var columnDataColumn in columns)
            {
                string columnName = columnDataColumn.ColumnName;
                if (string.IsNullOrEmpty(columnName))
                    throw new PImportColumnHeaderMayNotBeEmpty("Column header may not be empty.", columnNo + 1);

                FeatureNameLanguage featureNameLanguage;
                DataTableColumnType columnType = getColumnType(supplierFeatureCache, productCFeature, supplierIdentifierFeature, supplierKeyFeature, columnName, out featureNameLanguage);

                // A comment column in position 0 or 1 fails these checks as well, since its type
                // is Comment.
                if (columnNo == 0)
                {
                    if (columnType != DataTableColumnType.SupplierIdentifierFeature)
                        throw new PImportFirstColumnMustBeTheSupplierIdentifierFeature("First column must be the name of the Supplier Identifier Feature as defined on company, namely '" + supplierIdentifierFeature.Name + "'. Instead '" + columnName + "' was found.", columnNo + 1);
                }
                else if (columnNo == 1)
                {
                    if (columnType != DataTableColumnType.SupplierKeyFeature)
                        throw new PImportSecondColumnMustBeTheSupplierKeyFeature("Second column must be the name of the Supplier Key Feature as defined on company, namely '" + supplierKeyFeature.Name + "'. Instead '" + columnName + "' was found.", columnNo + 1);
                }
                else if (columnNo >= 2)
                {
                    // Comment columns after the key columns skip every check and are never
                    // recorded in the dictionaries.
                    if (columnType != DataTableColumnType.Comment)
                    {
                        if (columnType == DataTableColumnType.BaseFeature)
                            throw new PImportCantImportDataToBaseValue("Can't import data to base value as denoted by '" + columnName + "'", columnNo + 1);
                        // This also catches a second supplier identifier or key column at a later
                        // position, because those get their own column types rather than Feature.
                        if (columnType != DataTableColumnType.Feature)
                            throw new PImportColumnCouldNotBeRecognized("Column header '" + columnName + "' could not be recognized as either the 'SupplierAbbreviation', the 'Supplier Key Feature' or a Feature.", columnNo + 1);

                        // getColumnType stores the feature's real name here even when the header
                        // gave a numeric ID, so both forms resolve to the same feature.
                        ICFeature cFeature = supplierFeatureCache.GetCFeatureByNameOrId(featureNameLanguage.FeatureName);
                        string language = featureNameLanguage.Language;

                        if (!exportedSupplierCFeatureIds.Contains(cFeature.ID) && !extraInternalFeaturesExportedToSupplier.Contains(cFeature.ID))
                            throw new PImportFeatureNotExposedToSuppliers("Feature '" + cFeature.Name + "' is not exposed to Suppliers and can hereby not be imported to.", columnNo + 1);

                        // Example: headers for the same feature and language in columns 3 and 6
                        // throw here with both one-based positions, 3 and 6.
                        if (featureNameLanguageColumNumberDic.ContainsKey(featureNameLanguage))
                            throw new PImportSameCombinationOfFeatureNameLanguageMayOnlyBeUsedOnce("Same combination of feature name and language may only be used once. " + string.Format("'{0}' is used more than once.)", featureNameLanguage), featureNameLanguageColumNumberDic[featureNameLanguage] + 1, columnNo + 1);

                        if (cFeature.IsBinary() && cFeature.SelectValues)
                            throw new PImportSelectableBinariesAreNotSupported("Importer does not support importing selectable binaries as feature " + cFeature.Name + " is.", columnNo + 1);

                        if (!cFeature.LocalizableValues)
                        {
                            if (!string.IsNullOrEmpty(language))
                                throw new PImportLanguageSpecifiedForNonLocalizableFeature("Since feature '" + cFeature.Name + "' is not localizable, you cannot specify a language for its imported values", columnNo + 1);
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(language))
                                throw new PImportNoLanguageSpecifiedForLocalizableFeature("Since feature '" + cFeature.Name + "' is localizable, it is necessary to specify a language for its imported values", columnNo + 1);

                            // For a localizable selectable feature, any earlier column of that
                            // feature blocks a second one whatever its language, and the error
                            // points to the earliest column.
                            if (cFeature.SelectValues && fneNameLanguageNoSelectableFeatureColumnNumberDic.ContainsKey(cFeature.Name))
                                throw new PImportSelectableFeatureCanOnlyBeSpecifiedByASingleColumn("Since feature '" + cFeature.Name + "' is selectable, it may only be specified for a single column", fneNameLanguageNoSelectableFeatureColumnNumberDic[cFeature.Name] + 1, columnNo + 1);
                        }
                    }
                }

                // Recording comes after the checks, so a column is never compared with itself.
                // Only Feature columns are recorded, which leaves out the key columns at positions
                // 0 and 1.
                if (columnType == DataTableColumnType.Feature)
                {
                    featureNameLanguageColumNumberDic.Add(featureNameLanguage, columnNo);
                    // Only the first column of each feature name is kept, so later errors refer
                    // back to the earliest one.
                    if (!fneNameLanguageNoSelectableFeatureColumnNumberDic.ContainsKey(featureNameLanguage.FeatureName))
                        fneNameLanguageNoSelectableFeatureColumnNumberDic.Add(featureNameLanguage.FeatureName, columnNo);
                }

                columnNo++;
            }
        }

        /// <summary>
        /// Classifies a header in this order: comment prefix, base-feature designator, numeric
        /// feature ID, then feature name with language. A resolved feature is then compared by ID
        /// with the identifier and key features. featureNameLanguage is null for Comment and
        /// Unknown columns, and for base designators it carries the product feature's name.
        /// </summary>
        private static DataTableColumnType getColumnType(ICFeatures featureCache, ICFeature productCFeature, ICFeature supplierIdentifierFeature, ICFeature supplierKeyFeature, string columnName, out FeatureNameLanguage featureNameLanguage)
        {
            DataTableColumnType columnType;
            if (isCommentedOut(columnName))
            {
                featureNameLanguage = null;
                columnType = DataTableColumnType.Comment;
            }
            else
            {
                string language;
                if (ColumnNameUtil.IsBaseFeatureDesignator(columnName, out language)) //If true, language is either empty or a valid Language-code
                {
                    featureNameLanguage = new FeatureNameLanguage(productCFeature.Name, language, CommentKind.NONE);
                    columnType = DataTableColumnType.BaseFeature;
                }
                else
                {
                    ICFeature cFeature;
                    int featureId;
                    string featureName;
                    if (ColumnNameUtil.TryGetFeatureIdFromColumnNameIfDigitsOnly(columnName, out featureId, out language)) //No language indicator in FeatureId-case
                        cFeature = featureCache.GetByID(featureId);
                    else if (ColumnNameUtil.TryGetValidFeatureNameFromColumnName(columnName, out featureName, out language)) //If true, language is not empty
                        cFeature = featureCache.GetCFeatureByNameOrId(featureName);
                    else
                        cFeature = null;

                    // A numeric ID or name that the cache cannot resolve ends up as Unknown, which
                    // validateColumns reports as an unrecognized column.
                    if (cFeature == null)
                        columnType = DataTableColumnType.Unknown;
                    else if (cFeature.ID == supplierIdentifierFeature.ID)
                        columnType = DataTableColumnType.SupplierIdentifierFeature;
                    else if (cFeature.ID == supplierKeyFeature.ID)
                        columnType = DataTableColumnType.SupplierKeyFeature;
                    else
                        columnType = DataTableColumnType.Feature;

                    featureNameLanguage = columnType == DataTableColumnType.Unknown ? null : new FeatureNameLanguage(cFeature.Name, language, CommentKind.NONE); //No comment since we have removed the outer Comment-chars
                }
            }

            return columnType;
        }

        /// <summary>
        /// True only for a non-empty name whose first character is the comment-out character. An
        /// empty name returns false, but validateColumns rejects empty headers before this is
        /// reached.
        /// </summary>
        private static bool isCommentedOut(string columnName)
        {
            return (!string.IsNullOrEmpty(columnName) && columnName.First() == CommonConstants.CommentOutChar);
        }

        /// <summary>
        /// Makes two passes over the rows. The first validates each compound key and proves the
        /// keys unique while collecting identifiers. The OrganizationContainer is then built once
        /// from the distinct identifiers. The second pass re-reads each key and checks that the
        /// organization exists, that an organization user targets only their own organization, and
        /// that the organization has every language used.
        /// </summary>
        private static void validateRows(GetSupplierIdentifierValue getSupplierIdentifierValue, GetOrganizationContainer getOrganizationContainer, ICache cache, ICommonUserInfo commonUserInfo, DataTable dataTable, CultureInfo cultureInfo, out OrganizationContainer organizationContainer)
        {
            var supplierIdentifierFeature = cache.Company.SP_SupplierIdentifierFeature;
            var supplierKeyFeature = cache.Company.SP_SupplierKeyFeature;

            var compoundKeySet = new Dictionary<SupplierCompoundKey, Cell>(new SupplierCompoundKeyEqualityComparer());
            // Languages come from every non-comment column that has one, except columns of
            // selectable features, whose languages are never checked against the organization.
            // Duplicates are removed ignoring case.
            var allUsedLanguages = (from DataColumn dc in dataTable.Columns
                                    where !ColumnNameUtil.IsComment(dc.ColumnName)
                                    select ColumnNameUtil.CreateFeatureNameLanguageFromColumnName(cache.Features, dc.ColumnName) into fnl
                                    where fnl.HasLanguage() && !cache.Features.GetCFeatureByNameOrId(fnl.FeatureName).SelectValues
                                    select fnl.Language).ToDistinctList(StringComparer.OrdinalIgnoreCase); //Note: We have removed CommentOut-chars already

            // Data rows are numbered from 1 in the reported cells, and column 1 in these cells is
            // the identifier column.
            int curRowIndex = 1; // Start at 1 for header row
            foreach (DataRow dataRow in dataTable.Rows.Cast<DataRow>())
            {
                SupplierCompoundKey supplierCompoundKeyRow = SupplierCompoundKeyHelper.GetSupplierCompoundKeyFromDataRow(dataRow, cultureInfo, curRowIndex);
                validateSupplierCompoundKey(supplierCompoundKeyRow, supplierKeyFeature, curRowIndex);
                // Example: if rows 3 and 7 share identifier and key, the exception carries Cell(1,
                // 3) from the dictionary and Cell(1, 7) for the current row.
                if (compoundKeySet.ContainsKey(supplierCompoundKeyRow))
                {
                    var firstCell = compoundKeySet[supplierCompoundKeyRow];
                    var secondCell = new Cell(1, curRowIndex);
                    throw new PImportSupplierCompoundKeysAreNotUnique(string.Format("Key fields identifying Item are not unique on all rows. Key values {0} is found at least twice.", supplierCompoundKeyRow), firstCell, secondCell, supplierCompoundKeyRow);
                }

                compoundKeySet.Add(supplierCompoundKeyRow, new Cell(1, curRowIndex));
                curRowIndex += 1;
            }

            var supplierIdentifierSet = (from kvp in compoundKeySet.Keys
                                         select kvp.Identifier).ToDistinctList(StringComparer.OrdinalIgnoreCase);
            // The delegate receives every distinct identifier, compared ignoring case, in one
            // call.
            organizationContainer = getOrganizationContainer(supplierIdentifierSet);

            // This is done twice because the OrganizationContainer should only be created once.
            curRowIndex = 1; // Start at 1 for header row
            foreach (DataRow dataRow in dataTable.Rows.Cast<DataRow>())
            {
                // The key is rebuilt with the same culture and row index as in the first pass, so
                // it matches the key already validated there.
                SupplierCompoundKey supplierCompoundKeyRow = SupplierCompoundKeyHelper.GetSupplierCompoundKeyFromDataRow(dataRow, cultureInfo, curRowIndex);

                var rowOrganization = organizationContainer.GetOrganization(supplierCompoundKeyRow.Identifier);
                if (rowOrganization == null)
                    throw new PImportUnknownSupplierIdentifier("Could not find an Organization having identifier " + supplierCompoundKeyRow.Identifier + " found in Import-file", new Cell(1, curRowIndex), supplierCompoundKeyRow);

                if (commonUserInfo.IsOrganizationUser)
                { // The supplier identifier (in the DataRow) must be that of the supplier user
                    var organizationExtended = commonUserInfo.OrganizationUserInfo.OrganizationExtended;
                    // An organization user may import only rows whose identifier resolves to the
                    // user's own organization ID.
                    if (organizationExtended.Id != rowOrganization.Id)
                        throw new PImportCantImportToOtherOrganizationThanUsersOwn("You may only import data to your own organization " + organizationExtended.Name + " (" + organizationExtended.Abbreviation + ") having Supplier Identifier " + getSupplierIdentifierValue(organizationExtended.SupplierIdentifierItemId.Value) + ".", new Cell(1, curRowIndex), supplierCompoundKeyRow);
                }

                // allUsedLanguages is table-wide, so a row fails whenever its organization lacks
                // any language used by any column, even if that row leaves the column empty.
                string firstWronglyUsedLanguage = allUsedLanguages.FirstOrDefault(lit => !rowOrganization.Languages.HasLanguage(lit));
                if (firstWronglyUsedLanguage != null)
                {
                    // fnlList covers every column so that its positions line up with the table's
                    // columns. noAccessFNL is the first language column whose language the
                    // organization lacks, compared ignoring case.
                    var fnlList = dataTable.Columns.Cast<DataColumn>().Select(dc => ColumnNameUtil.CreateFeatureNameLanguageFromColumnName(cache.Features, dc.ColumnName)).ToList();
                    var noAccessFNL = dataTable.Columns.Cast<DataColumn>().Select(dc => ColumnNameUtil.CreateFeatureNameLanguageFromColumnName(cache.Features, dc.ColumnName)).Where(fnl => fnl.HasLanguage() && !cache.Features.GetCFeatureByNameOrId(fnl.FeatureName).SelectValues).Where(fnl => !rowOrganization.Languages.Any(ol => string.Equals(ol.Language, fnl.Language, StringComparison.OrdinalIgnoreCase))).FirstOrDefault(); //Note: We have removed CommentOut-chars already
                    FeatureNameLanguageEqualityComparer comparer = new FeatureNameLanguageEqualityComparer();
                    // Counts the columns before the offending one. Example: if the offending
                    // column is at index 3, the count is 3 and the reported column is 4.
                    int firstCellCellY = fnlList.TakeWhile(fnl => !comparer.Equals(fnl, noAccessFNL)).Count();
                    throw new PImportUserCantImportToLanguageUserHasNoAccessTo("Importing to language '" + noAccessFNL.Language + "' for which the Organization has not been given access to.", new Cell(firstCellCellY + 1, curRowIndex), supplierCompoundKeyRow);
                }

                curRowIndex += 1;
            }
        }

        /// <summary>
        /// Identifier problems are reported in column 1 and key problems in column 2. Each value
        /// must be non-empty and must not equal the delete-values marker, compared ignoring case.
        /// </summary>
        private static void validateSupplierCompoundKey(SupplierCompoundKey supplierCompoundKey, ICFeature supplierKeyFeature, int rowIndex)
        {
            if (string.IsNullOrEmpty(supplierCompoundKey.Identifier))
                throw new PImportSupplierIdentifierEmpty("Found empty Supplier Identifier.", new Cell(1, rowIndex));
            if (string.Equals(supplierCompoundKey.Identifier, ImportConstants.DeleteValues, StringComparison.OrdinalIgnoreCase))
                throw new PImportSupplierIdentifierMayNotHoldDeleteValues("Supplier Identifier may not hold " + ImportConstants.DeleteValues, new Cell(1, rowIndex));

            if (string.IsNullOrEmpty(supplierCompoundKey.Key))
                throw new PImportSupplierKeyEmpty("Found empty SupplierKey (Feature '" + supplierKeyFeature.Name + "')", new Cell(2, rowIndex));
            if (string.Equals(supplierCompoundKey.Key, ImportConstants.DeleteValues, StringComparison.OrdinalIgnoreCase))
                throw new PImportSupplierKeyMayNotHoldDeleteValues("Supplier Key may not hold " + ImportConstants.DeleteValues, new Cell(2, rowIndex));
        }

        /// <summary>
        /// Counts every cell that is neither null nor DBNull in all columns after the two key
        /// columns, comment columns included; an empty string counts as filled. Example: 100 rows
        /// with 5 columns give at most 300 counted cells.
        /// </summary>
        private static void validateCells(DataTable dataTable, out int filledCells)
        {
            filledCells = 0;
            foreach (var dataRow in dataTable.Rows.Cast<DataRow>())
                foreach (var dataColumn in dataTable.Columns.Cast<DataColumn>().Skip(2)) //The two first columns are keys, so ignore these
                    if (dataRow[dataColumn] != null && dataRow[dataColumn] != DBNull.Value)
                        filledCells = filledCells + 1;

            // The limit is checked only after the full count, so the message reports the actual
            // total.
            if (filledCells > CommonConstants.MaxFilledCellCount)
                throw new PImportTooManyNonEmptyDataCells(string.Format("Too many data cells are filled out. Max allowed is {0}. Supplied data has {1} filled out cells.\r\n", CommonConstants.MaxFilledCellCount, filledCells) +
                    "Please reduce size of DataTable/Excel-sheet");
        }
    }

    /// <summary>
    /// Built from the rows of one selectable feature. Per language, with "NoLanguage" as the key
    /// for language-invariant values and language keys compared ignoring case, it maps each stored
    /// default value to the item that holds it and marks values held by more than one item.
    /// </summary>
    public class SelectableValueSingleContainer
    {
        private Dictionary<string, SelectableValueItemIdContainer> dictionary = new Dictionary<string, SelectableValueItemIdContainer>(StringComparer.OrdinalIgnoreCase);
        private Feature feature;
        private int noOfItems;

        /// <summary>
        /// The feature and its data type come from the first row, and every row must share that
        /// data type. With no rows, the feature stays null, the dictionary stays empty and
        /// NoOfItems is 0.
        /// </summary>
        public SelectableValueSingleContainer(PRows rows)
        {
            var firstRow = rows.FirstOrDefault();
            if (firstRow != null)
            {
                feature = firstRow.FeatureBase;
                DataType sharedDataType = feature.DataType;
                foreach (var row in rows)
                {
                    if (row.FeatureBase.DataType != sharedDataType)
                        throw new PImportInternalException(string.Format("Mixed feature datatypes. DataTypes mixed were '{0}' and '{1}' for feature '{2}'.", sharedDataType, row.FeatureBase.DataType, feature.Name), null, null);

                    // A row with language variants contributes the first single value of each
                    // variant. A row without variants contributes its first language-invariant
                    // single under "NoLanguage".
                    var allVariants = row.FeatureValue.GetVariants().ToList();
                    if (allVariants.Any())
                    {
                        foreach (string variant in allVariants)
                        {
                            var valueItemIdContainerForLanguage = addOrGetValueItemIdContainer(sharedDataType, variant);
                            // A variant without singles yields null, which
                            // addValueToValueItemIdContainer skips.
                            object defaultValue = row.FeatureValue.GetSingles(variant).FirstOrDefault()?.Default;
                            addValueToValueItemIdContainer(valueItemIdContainerForLanguage, defaultValue, row.ItemID);
                        }
                    }
                    else //No language specific values, but there may be language invariant values
                    {
                        var languageInvariantValueItemIdContainer = addOrGetValueItemIdContainer(sharedDataType, "NoLanguage");
                        {
                            object defaultValue = row.FeatureValue.GetSinglesLanguageInvariant().FirstOrDefault()?.Default;
                            addValueToValueItemIdContainer(languageInvariantValueItemIdContainer, defaultValue, row.ItemID);
                        }
                    }
                }
            }

            // Counts every row, including rows that contributed no value.
            noOfItems = rows.Count;
        }

        public int NoOfItems { get { return noOfItems; } }
        /// <summary>
        /// Sums over all language containers, so the same value stored under two languages is
        /// counted once per language.
        /// </summary>
        public int NoOfValues { get { return dictionary.Values.Select(svc => svc.NoOfValues).Sum(); } }

        private SelectableValueItemIdContainer addOrGetValueItemIdContainer(DataType dataType, string language)
        {
            if (!dictionary.ContainsKey(language))
                dictionary.Add(language, new SelectableValueItemIdContainer(dataType));
            return dictionary[language];
        }

        /// <summary>
        /// The first item to hold a value keeps its item ID. A later item with an equal value only
        /// registers a duplicate, after which GetItemId throws for that value.
        /// </summary>
        private void addValueToValueItemIdContainer(SelectableValueItemIdContainer valueItemIdContainer, object value, int itemId)
        {
            if (value != null)
            {
                if (!valueItemIdContainer.ContainsKey(value))
                    valueItemIdContainer.Add(value, itemId);
                else
                    valueItemIdContainer.RegisterDuplicate(value);
            }
        }

        /// <summary>
        /// A null or empty language maps to "NoLanguage". The language must already be a dictionary
        /// key, or the indexer throws KeyNotFoundException.
        /// </summary>
        public int? GetItemId(string language, object value, string featureName, Cell cell)
        {
            var valueItemIdContainerForLanguage = dictionary[!string.IsNullOrEmpty(language) ? language : "NoLanguage"]; //May not be empty

            // A language container with no values gives null instead of an error.
            if (!valueItemIdContainerForLanguage.Any())
                return null;

            // The missing-value check comes first, so a value absent from the database is reported
            // before any duplicate check.
            if (!valueItemIdContainerForLanguage.ContainsKey(value))
                throw new PImportImportingToNotExistingSelectableValue("The selectable feature '" + feature.Name + "' has no item with value '" + ValueUtil.ToDisplay(value) + "' in database.", cell, featureName);

            if (valueItemIdContainerForLanguage.IsDuplicate(value))
                throw new PImportImportingSelectableValueThatHasDuplicateValuesInDatabase("The selectable feature '" + feature.Name + "' has muliple items with the value '" + ValueUtil.ToDisplay(value) + " in database'.");

            return valueItemIdContainerForLanguage.GetItemIdForValue(value);
        }
    }

    /// <summary>
    /// Passes OrdinalIgnoreCase to the base comparer and refuses, in the constructor, any data type
    /// that is not in ImportSupportedDataTypes.
    /// </summary>
    public class SelectableValueEqualityComparer : ValueEqualityComparer
    {
        public SelectableValueEqualityComparer(DataType dataType) : base(dataType, StringComparison.OrdinalIgnoreCase)
        {
            if (!ImportConstants.ImportSupportedDataTypes.Contains(dataType))
                throw new PImportUnsupportedSelectableDataTypeException(string.Format("Importer does not support importing selectable features of datatype '{0}'", dataType), dataType);
        }
    }
}
