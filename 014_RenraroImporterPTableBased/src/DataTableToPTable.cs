/*
 * Imports a DataTable of supplier rows into the supplier item store as one ordered pipeline.
 * ImportDataTable pre-validates the table, maps each row's supplier compound key (identifier plus
 * key) to an existing supplier item id, and loads those items into a PTable. It then merges every
 * non-empty, non-comment cell into that PTable, adding rows with negative placeholder ids for keys
 * not found. After mandatory-value checks and status changes, optional auto-accept steps build
 * separate PTables of standard items and of values copied onto them. All PTables are written in
 * one database transaction, then files are uploaded and auto-accepted binaries copied, with a
 * statistics checkpoint after each stage and a completion checkpoint in the finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using ImporterPTableBased;
using Renraro.Api;
using Renraro.Api.PTableCopy;
using Renraro.Api.Queries;
using Renraro.CommonPTableImporterExporter;
using Renraro.Data;
using Renraro.ImporterPTableBased.SupplierImportStatistics;
using Renraro.Logging;
using Renraro.Lib.HelperClasses;
using Renraro.Model;
using Renraro.Model.SupplierPortal;
using Renraro.PTableImporterExporterCommon;
using Renraro.SupplierItemCommand;
using Pims;
using Pims.Api;
using Pims.Dal;
using Pims.Dal.FeatureValidation;
using Feature = Pims.Api.Feature;

namespace Renraro.ImporterPTableBased
{
    /// <summary>
    /// Holds no fields: each step receives its inputs as parameters and passes its results on
    /// through return values and out parameters, so the sequence in ImportDataTable is what ties
    /// the steps together.
    /// </summary>
    public static class DataTableToPTable
    {
        /// <summary>
        /// Returns the ids the database assigned to newly inserted supplier items and standard
        /// items. An exception from any step propagates unchanged to the caller, and the statistics
        /// object receives its completion checkpoint either way.
        /// </summary>
        public static ImportResult ImportDataTable(ISesInfo sesInfo,  DataTable importDataTable,
            BinaryContainer binaryContainer, SupplierItemStatus wantedNewItemStatus,
            MandatoryValuesHandling mandatoryValuesHandling, CultureInfo cultureInfo,
            ImporterSupplierItemsStatistics statistics)
        {
            // Assigned only in the catch block, so the finally block reports null for a successful
            // run and the thrown exception for a failed one.
            Exception exceptionCaught = null;
            try
            {
                var cache = sesInfo.Cache;
                var company = cache.Company;
                var featureCache = cache.Features;
                var commonUserInfo = sesInfo.CommonUserInfo;
                var dalFactory = sesInfo.DAL;
                var tableDAL = dalFactory.Table;
                var binariesDAL = dalFactory.Binaries;
                var organizationsDb = dalFactory.Organizations;
                var organizationLanguagesDb = dalFactory.OrganizationLanguages;

                OrganizationContainer organizationContainer;
                // Pre-validation runs before anything is read into a PTable. It gets two lookups
                // as delegates: one turns a supplier item id into its supplier identifier string
                // for the current organization user, and the other builds the
                // OrganizationContainer for a set of identifiers. The container it outputs is used
                // by every later step that maps a row's identifier to an organization.
                ValidateDataTable.PreValidateImportedData(supplierItemId => getSupplierItemIdentifierValue(tableDAL, company, commonUserInfo.OrganizationUserInfo.OrganizationExtended, supplierItemId),
                    supplierIdentifiers => OrganizationContainerHelper.GetOrganizationContainer(tableDAL, cache, company.SP_SupplierIdentifierFeature, supplierIdentifiers),
                    cache, commonUserInfo, wantedNewItemStatus, mandatoryValuesHandling, importDataTable, cultureInfo, statistics,
                    out organizationContainer);

                // Selectable values are loaded up front so that cell text for selectable features
                // can be turned into item ids while the rows are applied.
                var selectableFeatureContainer = getSelectableFeatureContainer(tableDAL,
                    featureCache, importDataTable, statistics);
                // Compound keys found in the database get their item id here; keys missing from
                // the result become new rows later. The keys container is kept so that matching
                // exceptions can later be translated back into file row indexes.
                var supplierItemIds = getSupplierCompoundKeyItemIdContainer(tableDAL, company,
                    importDataTable, cultureInfo,
                    organizationContainer, statistics,
                    out var supplierIdentifierKeysContainer);
                var languages = getLanguagesImportedTo(featureCache, importDataTable);
                // Only the items found by key are loaded, with their exposed features in the
                // languages named by the columns; new rows are appended to this same PTable while
                // the file is applied.
                var supplierItemsPTable = loadInitialDataPTable(tableDAL, company, languages,
                    supplierItemIds.GetItemIds(), statistics);
                NegativeItemIdsToKeyContainer negativeItemIdsToKeyContainer;
                Pims.Dal.ModifiedItemsContainer modifiedItemsContainer;
                // Writes the cells into the PTable in memory. The negative-id map lets later
                // errors name the key of a new item, and the modified-items record drives the
                // spec-status and value auto-accept steps below.
                applyImportDataTableToSupplierPTable(sesInfo, dalFactory.Binaries, company, commonUserInfo, supplierItemsPTable,
                    importDataTable, cultureInfo, supplierItemIds, selectableFeatureContainer, binaryContainer,
                    organizationContainer, statistics,
                    out negativeItemIdsToKeyContainer,
                    out modifiedItemsContainer);

                // These three steps rely on the PTable after applying: validation and the status
                // change look for new rows by their negative ids, and the spec-status step reads
                // the modified value singles. Validation runs first, so a missing mandatory value
                // stops the import before any status is changed.
                validateDataInSupplierPTable(organizationLanguagesDb, cache, supplierItemsPTable, mandatoryValuesHandling, commonUserInfo, negativeItemIdsToKeyContainer, statistics);
                setStatusToSubmittedIfWantedForNewItemsInSupplierPTable(supplierItemsPTable, wantedNewItemStatus, statistics);
                setAllSpecStatusesForModifiedSpecsToAwaitsOwnerForAllLinkedItems(supplierItemsPTable, modifiedItemsContainer, statistics);

                PTableCopy.BinaryIdPairContainer autoAcceptedValuesBinaryIdPairContainerOnAlreadyLinkedItems;
                // Values changed on supplier items that already link to a standard item may be
                // copied onto that standard item. The binary id pairs list binaries that must be
                // duplicated once they exist in the database.
                PTable autoAcceptedValuesOnAlreadyLinkedItemsPTable  =
                    doAutoAcceptValuesForAlreadyLinkedItems(cache, company, tableDAL, supplierItemsPTable, modifiedItemsContainer, statistics,
                        out autoAcceptedValuesBinaryIdPairContainerOnAlreadyLinkedItems);

                PTableCopy.BinaryIdPairContainer autoAcceptedItemsBinaryIdPairContainer;
                SupplierToStandardItemIdMap supplierIdToStandardItemIdMap;
                ChangeIdPairContainer changeIdPairContainer;
                // Item auto-accept needs the wanted status to be Submitted. No transaction is
                // passed for these reads; all writes happen later inside writePTablesToDatabase.
                PTable autoAcceptedItemsPTable = doAutoAcceptNotMatchedItems(sesInfo, wantedNewItemStatus, cache, company, tableDAL, null, organizationsDb,
                    supplierItemsPTable, supplierIdentifierKeysContainer, statistics,
                    out autoAcceptedItemsBinaryIdPairContainer, out supplierIdToStandardItemIdMap,
                    out changeIdPairContainer);

                // Stores on the supplier rows the standard item ids from the change pairs, which
                // the write step uses to resolve the final LinkItemId.
                SetLinkItemIdOnSupplierItems(supplierItemsPTable, changeIdPairContainer, statistics);

                PTableCopy.BinaryIdPairContainer autoAcceptedValuesBinaryIdPairContainerOnAutoAcceptedItems;
                // Supplier items that matched an existing standard item by key may also have their
                // values accepted onto it. This needs the change pairs from the item auto-accept
                // step and returns null when there are none.
                PTable autoAcceptedValuesOnAutoAcceptedItemsPTable = acceptValuesOnMatchedStandardItems(tableDAL, null, company, cache,
                    changeIdPairContainer, supplierItemsPTable, modifiedItemsContainer, statistics,
                    out autoAcceptedValuesBinaryIdPairContainerOnAutoAcceptedItems);

                List<int> supplierItemIdsInserted;
                List<int> standardItemIdsInserted;
                // All four PTables are written in one transaction. Files are uploaded only after
                // this call returns, so an exception here means nothing is uploaded.
                writePTablesToDatabase(sesInfo, tableDAL, statistics, supplierItemsPTable, autoAcceptedItemsPTable, autoAcceptedValuesOnAlreadyLinkedItemsPTable,
                    autoAcceptedValuesOnAutoAcceptedItemsPTable, supplierIdToStandardItemIdMap,
                    out supplierItemIdsInserted, out standardItemIdsInserted);
                uploadBinaries(binariesDAL, binaryContainer, statistics);
                // Copying comes last because it needs both the uploaded source binaries and the
                // destination ids. Null containers may appear in the list; the copy and the count
                // both skip them.
                copyAutoAcceptedBinariesInDatabase(binariesDAL, new List<PTableCopy.BinaryIdPairContainer>
                {
                    autoAcceptedValuesBinaryIdPairContainerOnAlreadyLinkedItems,
                    autoAcceptedItemsBinaryIdPairContainer,
                    autoAcceptedValuesBinaryIdPairContainerOnAutoAcceptedItems
                }, statistics);

                return new ImportResult(supplierItemIdsInserted, standardItemIdsInserted);
            }
            catch (Exception e)
            {
                exceptionCaught = e;
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
            finally
            {
                complete(exceptionCaught, statistics);
            }
        }
        /// <summary>
        /// Copies each pair from all containers and reports the total number of pairs. A null
        /// container counts as zero, e.g. containers of 2, null and 3 pairs report 5.
        /// </summary>
        private static void copyAutoAcceptedBinariesInDatabase(IBinaries binariesDal, List<PTableCopy.BinaryIdPairContainer> binaryIdPairContainers, ImporterSupplierItemsStatistics statistics)
        {
            copyAutoAcceptedBinaryLists(binariesDal, binaryIdPairContainers);
            var noOfBinaries = binaryIdPairContainers.Select(bpc => bpc?.Count() ?? 0).Sum();
            statistics.CheckPoint_CopyAutoAcceptedBinaries(noOfBinaries);
        }

        private static void complete(Exception exceptionCaught, ImporterSupplierItemsStatistics statistics)
        {
            // Final checkpoint; the argument is null after a successful import.
            statistics.CheckPoint_Completed(exceptionCaught);
        }

        private static void SetLinkItemIdOnSupplierItems(PTable supplierItemsPTable, ChangeIdPairContainer changeIdPairContainer, ImporterSupplierItemsStatistics statistics)
        {
            // The helper does the linking; only its update count is passed on to the statistics.
            AcceptItemsHelper.SetLinkItemIdOnSupplierItems(supplierItemsPTable, changeIdPairContainer, out var updated);
            statistics.CheckPoint_SetLinkItemIdOnSupplierItems(updated);
        }


        /// <summary>
        /// Returns a PTable of standard items that matched supplier items by key, with supplier
        /// values accepted onto them. The PTable and the binary id pairs stay null when there are
        /// no change pairs or when the factory gives no values command.
        /// </summary>
        private static PTable acceptValuesOnMatchedStandardItems(ITable tableDal, IDbTransaction trans, ICCompany company, ICache cache,
            ChangeIdPairContainer changeIdPairContainer,
            PTable supplierItemsPTable, ModifiedItemsContainer modifiedItemsContainer, ImporterSupplierItemsStatistics statistics,
            out PTableCopy.BinaryIdPairContainer linkedMatchedAutoAcceptedValuesBinaryIdPairs)
        {
            PTable standardItemsMatchingSupplierItems = null;
            linkedMatchedAutoAcceptedValuesBinaryIdPairs = null;

            if (changeIdPairContainer != null)
            {
                // Only pairs of kind MatchedStandardItem are used here. The Where is lazy and is
                // enumerated again below to collect the standard item ids.
                var cidpWhereStandarItemMatched =
                    changeIdPairContainer.Where(cidp => cidp.ItemIdPairKind == ItemIdPairKind.MatchedStandardItem);
                var matchedSupplierItemIds =
                    new DistinctList<int>(cidpWhereStandarItemMatched.Select(cidp => cidp.SupplierItemId));

                // Supplier rows are picked by whether their ItemID appears among the matched
                // supplier ids.
                var supplierRows = supplierItemsPTable.Rows.Where(r => matchedSupplierItemIds.Contains(r.ItemID))
                    .ToList();

                if (shouldAutoAcceptValues(cache, supplierRows, modifiedItemsContainer, out var autoAcceptValuesCommand))
                {
                    // StandardItemId is read with .Value, so each MatchedStandardItem pair must
                    // carry a standard item id.
                    var standardItemIds =
                        cidpWhereStandarItemMatched.Select(cidp => cidp.StandardItemId.Value).ToList();
                    standardItemsMatchingSupplierItems =
                        MatchItemsHelper.FetchStandardItemsMatchingItemIds(tableDal, trans, company,
                            autoAcceptValuesCommand, standardItemIds);
                    statistics.CheckPoint_FetchMatchingStandardItemsMatchingItemIds(standardItemIds.Count);

                    // Copies the command's values from the supplier rows onto the fetched standard
                    // items in memory; the counters report copied value singles and deleted values
                    // for the statistics.
                    AcceptValuesHelper.DoAcceptValues(autoAcceptValuesCommand, supplierItemsPTable,
                        standardItemsMatchingSupplierItems, InitiateKind.DataMaintainer,
                        out linkedMatchedAutoAcceptedValuesBinaryIdPairs, out var counters);
                    statistics.CheckPoint_AutoAcceptValuesKeyMatchingStandardItems(standardItemIds.Count(), counters.ValueSinglesCopied, counters.ValuesDeleted);
                }
            }

            return standardItemsMatchingSupplierItems;
        }

        /// <summary>
        /// Creates standard items for supplier rows that match no existing standard item, and
        /// returns them as a new PTable with the binaries to copy, the supplier-to-standard id map
        /// and the change pairs. Everything stays null when item auto-accept does not apply.
        /// Matching exceptions are rethrown as import exceptions that carry the file row of the
        /// offending compound key.
        /// </summary>
        private static PTable doAutoAcceptNotMatchedItems(ISesInfo sesInfo,
            SupplierItemStatus wantedNewItemStatus, ICache cache, ICCompany company,
            ITable tableDAL, IDbTransaction trans, OrganizationsDb organizationsDb,
            PTable supplierItemsPTable, SupplierIdentifierKeysContainer supplierIdentifierKeysContainer, ImporterSupplierItemsStatistics statistics,
            out PTableCopy.BinaryIdPairContainer autoAcceptedItemsBinaryIdPairs,
            out SupplierToStandardItemIdMap supplierIdToStandardItemIdMap,
            out ChangeIdPairContainer changeIdPairContainer)
        {
            PTable autoAcceptedItemsPTable = null;
            autoAcceptedItemsBinaryIdPairs = null;
            supplierIdToStandardItemIdMap = null;
            changeIdPairContainer = null;

            if (shouldAutoAcceptItems(cache, wantedNewItemStatus, supplierItemsPTable, out var autoAcceptItemCommand))
            {
                // Gathers the organizations and compound keys of the not-matched supplier rows, so
                // that standard items carrying the same identifier and key can be queried.
                var iocontainer = OrganizationHelper.GetOrganizationKeysContainer(company,
                    supplierItemsPTable, organizationsDb, SupplierRowsToMatch.NotMatched);
                try
                {
                    var standardItemsToMatchWith =
                        MatchItemsHelper.FetchStandardItemsMatchingSupplierIdentifierAndKey(tableDAL, trans, company, iocontainer);
                    statistics.CheckPoint_FetchMatchingStandardItemsMatchingSupplierIdentifierAndKey(iocontainer.OrganizationCount ,iocontainer.SupplierCompoundKeyCount, standardItemsToMatchWith.Rows.Count());
                    
                    
                    // Produces the change pairs linking supplier items to standard items, and the
                    // set of items already matched, so that only the remaining rows give rise to
                    // new standard items.
                    MatchItemsHelper.ConstructContainerClasses(company, supplierItemsPTable, iocontainer,
                        standardItemsToMatchWith,
                        out changeIdPairContainer, out var itemsMatchedContainer);

                    // Builds the new standard items in memory from the supplier rows; negative ids
                    // are resolved only when the PTable is written.
                    autoAcceptedItemsPTable = AcceptItemsHelper.CreatePTableWithStandardItemsNotMatched(
                        sesInfo, supplierItemsPTable, autoAcceptItemCommand,
                        iocontainer, itemsMatchedContainer,
                        out autoAcceptedItemsBinaryIdPairs,
                        out supplierIdToStandardItemIdMap,
                        out var itemsCreated);
                    
                    statistics.CheckPoint_CreatePTableWithStandardItemsNotMatched(itemsCreated.ItemsCreated, itemsCreated.ValueSinglesCopied);
                }
                catch (SupplierCompoundKeyFoundOnMultipleStandardItems ex)
                {
                    // The helper exception knows only the compound key; the keys container built
                    // from the file maps it back to a row index for the error shown to the user.
                    var rowIndex = supplierIdentifierKeysContainer.GetRowIndexForSupplierCompoundKey(ex.SupplierCompoundKey);
                    throw new PImportSupplierCompoundKeyFoundOnMultipleStandardItems(ex.Message, rowIndex,
                        ex.SupplierCompoundKey);
                }
                catch (SupplierFoundMatchingStandardItemLinkedToAnotherSupplierItem ex)
                {
                    // The rethrown exception keeps all details of the conflict: the matching
                    // standard item, its value, and the supplier item it is already linked to with
                    // that item's key.
                    var rowIndex = supplierIdentifierKeysContainer.GetRowIndexForSupplierCompoundKey(ex.SupplierCompoundKeyMatching);
                    throw new PImportFoundMatchingStandardItemLinkedToAnotherSupplierItem(
                        ex.Message, rowIndex, ex.SupplierCompoundKeyMatching, ex.MatchingLinkedStandardItemId, ex.MatchingStandarItemValue,
                        ex.AlreadyLinkedSupplierItemId, ex.SupplierCompoundKeyOnLinkedSupplierItem);
                }
            }
            return autoAcceptedItemsPTable;
        }

        /// <summary>
        /// Item auto-accept applies only when the wanted new status is Submitted; for any other
        /// status the factory is not consulted and false is returned. E.g. an import that wants New
        /// returns false without looking at the PTable.
        /// </summary>
        private static bool shouldAutoAcceptItems(ICache cache,
            SupplierItemStatus wantedNewItemStatus, PTable supplierItemsPTable, out SupplierItemCommand.SupplierItemCommand supplierItemCommand)
        {
            supplierItemCommand = wantedNewItemStatus == SupplierItemStatus.Submitted
                ? SupplierCommandAutoAcceptFactory.GetAutoAcceptItemSupplierItemCommandFromSupplierPTable(cache, supplierItemsPTable)
                : null;
            return supplierItemCommand != null;
        }

        /// <summary>
        /// For supplier rows that already carry a LinkItemId, fetches the linked standard items and
        /// accepts the changed values onto them. Returns null, with a null binary container, when
        /// the factory gives no values command.
        /// </summary>
        private static PTable doAutoAcceptValuesForAlreadyLinkedItems(ICache cache, ICCompany company, ITable tableDAL,
            PTable supplierItemsPTable, ModifiedItemsContainer modifiedItemsContainer, ImporterSupplierItemsStatistics statistics,
            out PTableCopy.BinaryIdPairContainer autoAcceptedValuesBinaryIdPairContainer)
        {
            PTable standardItemMatchedOnLinkedId = null;
            autoAcceptedValuesBinaryIdPairContainer = null;

            var supplierItemsWithLinks = supplierItemsPTable.Rows.Where(r => r.LinkItemId != null).ToList();
            if (shouldAutoAcceptValues(cache, supplierItemsWithLinks, modifiedItemsContainer, out var autoAcceptValuesCommand))
            {
                // Only linked rows that the command involves contribute a standard item id.
                // LinkItemId is not null here because the rows were filtered on it above.
                List<int> standardItemIds = supplierItemsWithLinks
                    .Where(r => autoAcceptValuesCommand.IsItemIdInvolved(r.ItemID))
                    .Select(r => r.LinkItemId.Value)
                    .ToList();

                standardItemMatchedOnLinkedId = MatchItemsHelper.FetchStandardItemsMatchingItemIds(tableDAL, null,company,
                    autoAcceptValuesCommand, standardItemIds);
                statistics.CheckPoint_FetchLinkedStandardItems(standardItemIds.Count);

                AcceptValuesHelper.DoAcceptValues(autoAcceptValuesCommand, supplierItemsPTable, standardItemMatchedOnLinkedId, 
                    InitiateKind.DataMaintainer, out autoAcceptedValuesBinaryIdPairContainer, out var counters);
                statistics.CheckPoint_AutoAcceptValuesAlreadyLinkedItems(counters.ValueSinglesCopied, counters.ValuesDeleted);
            }
            return standardItemMatchedOnLinkedId;
        }

        /// <summary>
        /// A null command from the factory means there is nothing to auto-accept for these rows.
        /// </summary>
        private static bool shouldAutoAcceptValues(ICache cache, List<PRow> supplierRows, ModifiedItemsContainer modifiedItemsContainer,
            out SupplierItemCommand.SupplierItemCommand supplierItemCommand)
        {
            supplierItemCommand =
                SupplierCommandAutoAcceptFactory.GetAutoAcceptValuesSupplierItemCommandFromUpdatedItems(cache, supplierRows, modifiedItemsContainer);
            return supplierItemCommand != null;
        }


        /// <summary>
        /// For each selectable feature that a non-comment column names, runs one query for its
        /// selectable values in the languages imported to, and files the result under the query's
        /// first base feature. The languages for each feature come from the
        /// FeatureNamesWithLanguageList built from the columns.
        /// </summary>
        private static SelectableFeatureContainer getSelectableFeatureContainer(ITable tableDAL,
            ICFeatures featureCache, DataTable importDataTable, ImporterSupplierItemsStatistics statistics)
        {
            var selectableFeatureContainer = new SelectableFeatureContainer(featureCache);
            var featureNamesWithLanguageImportedTo = importDataTable.Columns.Cast<DataColumn>()
                .Where(c => !ColumnNameUtil.IsComment(c.ColumnName))
                .Select(c => ColumnNameUtil.CreateFeatureNameLanguageFromColumnName(featureCache, c.ColumnName))
                .Where(fnl => featureCache.GetCFeatureByNameOrId(fnl.FeatureName).SelectValues);
            var featureNamesWithLanguageList = new
                FeatureNamesWithLanguageList(featureCache, featureNamesWithLanguageImportedTo);
            foreach (var featureName in featureNamesWithLanguageList)
            {
                var query = ImportQueryUtil.GetAllSelectableValuesForFeatureNameLanguage(featureName,
                    featureNamesWithLanguageList.GetLanguages(featureName));
                var pTable = tableDAL.ExecuteQuery(new PXmlQuery(query.ToString()));
                var selectableValueSingleContainer = new SelectableValueSingleContainer(pTable.Rows);
                selectableFeatureContainer.AddSelectableValueSingleContainer(pTable.BaseFeatures.First(), selectableValueSingleContainer);
            }
            statistics.CheckPoint_ReadSelectableItems(selectableFeatureContainer.NoOfFeatures, selectableFeatureContainer.NoOfItems, selectableFeatureContainer.NoOfValues);
            return selectableFeatureContainer;
        }

        /// <summary>
        /// Builds the map from compound key to existing item id. For each supplier identifier in
        /// the file, one query fetches that organization's items that carry any of its keys. The
        /// keys container is returned as well, because it is what maps keys back to file rows in
        /// later errors.
        /// </summary>
        private static SupplierCompoundKeyItemIdContainer getSupplierCompoundKeyItemIdContainer(ITable tableDAL, ICCompany company,
            DataTable importDataTable, CultureInfo cultureInfo,
            OrganizationContainer organizationContainer, ImporterSupplierItemsStatistics statistics,
            out SupplierIdentifierKeysContainer supplierIdentifierKeysContainer)
        {
            var supplierCompoundKeyItemIdContainer = new SupplierCompoundKeyItemIdContainer();
            var productFeature = company.SP_ProductFeature;
            var supplierKeyCFeature = company.SP_SupplierKeyFeature;

            // The index is advanced inside the Select as each row is turned into a key, so the
            // first data row gets 1, the second 2, matching the 1-based row numbers used in error
            // messages.
            int rowIndex = 1;
            var supplierCompoundKeys = importDataTable.Rows.Cast<DataRow>().Select(r =>
                SupplierCompoundKeyHelper.GetSupplierCompoundKeyFromDataRow(r, cultureInfo, rowIndex++));
            supplierIdentifierKeysContainer = new SupplierIdentifierKeysContainer(supplierCompoundKeys);
            foreach (var supplierIdentifierValue in supplierIdentifierKeysContainer)
            {
                // The organization comes from the container built during pre-validation; its id
                // restricts the query to that supplier's items.
                var organization = organizationContainer.GetOrganization(supplierIdentifierValue);
                var itemIdQuery = ImportQueryUtil.GetQueryToGetItemIdsFromSupplierIdAndKeys(organization.Id,
                    productFeature.Name, supplierKeyCFeature.Name,
                    supplierIdentifierKeysContainer.GetSupplierKeysForIdentifier(supplierIdentifierValue));
                var supplierWithKeysPTable = tableDAL.ExecuteQuery(new PXmlQuery(itemIdQuery.ToString()));

                // Throws when two stored items of one organization share a key, so each key maps
                // to at most one item id.
                addFoundKeysToContainer(supplierKeyCFeature, supplierIdentifierValue, organization, 
                    supplierWithKeysPTable, supplierCompoundKeyItemIdContainer);
            }

            statistics.CheckPoint_ReadItemsForSupplierCompoundKeys(supplierIdentifierKeysContainer.NoOfSuppliers, supplierIdentifierKeysContainer.NoOfSupplierCompoundKeys,
                supplierCompoundKeyItemIdContainer.NoOfItems);
            return supplierCompoundKeyItemIdContainer;
        }

        /// <summary>
        /// Loads the items found by key with their exposed features for the given languages.
        /// </summary>
        private static PTable loadInitialDataPTable(ITable tableDAL, ICCompany company, IEnumerable<string> languages, IEnumerable<int> itemIds,
            ImporterSupplierItemsStatistics statistics)
        {
            var initialDataQueryThatListExposedFeaturesForAllRelevantItem =
                ImportQueryUtil.GetExposedFeaturesForSupplierItems(company, languages, itemIds);
            var supplierItemsPTable = tableDAL.ExecuteQuery(
                new PXmlQuery(initialDataQueryThatListExposedFeaturesForAllRelevantItem.ToString()));

            // Value singles are counted for the first imported language, or under the literal
            // "NoLanguage" when no column names a language.
            statistics.CheckPoint_ReadCurrentItemsIntoPTable(supplierItemsPTable.Rows.Count(), supplierItemsPTable.GetNumberOfValueSinglesInTable(languages.FirstOrDefault() ?? "NoLanguage"));
            return supplierItemsPTable;
        }

        /// <summary>
        /// Walks every file row and column, finds or creates the row's PRow and merges each
        /// non-empty, non-comment cell into that row's value for the feature. It returns the
        /// negative-id-to-key map for new rows and the per-item record of modified value singles,
        /// and reports item and spec counters when anything changed.
        /// </summary>
        private static void applyImportDataTableToSupplierPTable(ISesInfo sesInfo, IBinaries binaries, ICCompany company,
            ICommonUserInfo commonUserInfo,
            PTable pTable, DataTable importDataTable, CultureInfo cultureInfo,
                SupplierCompoundKeyItemIdContainer supplierCompoundKeyItemIdContainer,
                SelectableFeatureContainer selectableFeatureContainer,
                BinaryContainer binaryContainer,
                OrganizationContainer organizationContainer,
                ImporterSupplierItemsStatistics statistics,
                out NegativeItemIdsToKeyContainer negativeItemIdsToKeyContainer,
                out ModifiedItemsContainer modifiedItemsContainer)
        {
            var featureCache = sesInfo.Cache.Features;
            var productFeature = company.SP_ProductFeature;
            // Uses the PTable's own column for the product feature when the loaded table has one;
            // otherwise it builds a Feature with an empty language list so new rows can still be
            // created.
            var productFeatureGeneric = pTable.Columns.FindByID(((IFeatureBase)productFeature).ID) ?? new Feature(productFeature, new List<string>());
            var itemsAndSpecsCounters = new ItemsAndSpecsCounters();
            negativeItemIdsToKeyContainer = new NegativeItemIdsToKeyContainer();
            modifiedItemsContainer = new Pims.Dal.ModifiedItemsContainer();
            var valueModifiedChecker = new ValueModifiedChecker(binaries);
            // Starts from the current number of supplier items in the database. findOrCreateRow
            // adds one per new row and the license is checked after each row, so the error names
            // the first row that goes over. E.g. a limit of 100 with 99 stored: the first new row
            // reaches 100 and passes, the second reaches 101 and throws.
            long supplierItemCount = getInitialSupplierItemCount(sesInfo.DAL.Table.DBU);

            // Row and column numbers are 1-based because they end up in Cell positions shown to
            // the user.
            int rowIndex = 1;
            foreach (DataRow tableRow in importDataTable.Rows)
            {
                var key = SupplierCompoundKeyHelper.GetSupplierCompoundKeyFromDataRow(tableRow, cultureInfo, rowIndex);
                int? itemId = supplierCompoundKeyItemIdContainer.GetItemId(key);

                PRow pRow;
                var organization = organizationContainer.GetOrganization(key.Identifier);
                int supplierId = organization.Id;
                pRow = findOrCreateRow(commonUserInfo, supplierId, pTable, productFeatureGeneric, itemId, rowIndex, key, negativeItemIdsToKeyContainer,
                    ref supplierItemCount);
                throwIfSupplierItemCountExceeded(company, commonUserInfo, sesInfo.License, supplierItemCount, rowIndex, key);

                // Add returns the record for this item's modified value singles, which is filled
                // per feature and language as cells are applied.
                var modifiedValueSingles = modifiedItemsContainer.Add(pRow.ItemID);

                // The column counter also advances past comment columns, since the increment sits
                // outside the comment check, so a Cell names the column's real position in the
                // file.
                var columnIndex = 1;
                foreach (DataColumn columnName in importDataTable.Columns)
                {
                    if (!ColumnNameUtil.IsComment(columnName.ColumnName))
                    {
                        var value = tableRow[columnName];
                        // Empty cells leave the stored value untouched; removing a value needs an
                        // explicit delete value.
                        if (!TypeConversionUtil.IsEmptyValue(value))
                        {
                            var cell = new Cell(columnIndex, rowIndex);
                            var featureNameLanguage = ColumnNameUtil.CreateFeatureNameLanguageFromColumnName(featureCache, columnName.ColumnName);
                            var feature = pTable.Columns.GetFeature(featureNameLanguage.FeatureName);

                            // Image and document cells are skipped entirely when no binary
                            // container was supplied.
                            if (!isBinaryFeatureWithNullBinaryContainer(binaryContainer, feature))
                            {
                                // Compound key features are written only on new rows, which have
                                // negative ids; on existing items the key identified the row and
                                // is not rewritten.
                                if (pRow.ItemID < 0 || !CompanyUtil.IsSupplierCompoundKeyFeatureName(company, feature.Name))
                                {
                                    var language = featureNameLanguage.Language;
                                    int originalCount = 0;
                                    // When the value does not exist yet, a second call with true
                                    // gives a value to fill and originalCount stays 0. Otherwise
                                    // originalCount is the number of existing singles in the
                                    // cell's language, or language-invariant ones when there is
                                    // none, e.g. 3 for a multi-value holding three entries.
                                    var valueBase = pRow.GetValue(feature, false);
                                    if (valueBase == null)
                                    {
                                        valueBase = pRow.GetValue(feature, true);
                                    }
                                    else
                                    {
                                        originalCount = getValueSingleCount(valueBase, language);
                                    }

                                    UpdateKind updateKind;
                                    List<ValueSingle> modifiedValueSingle;
                                    // A cell counts as a delete when it holds the delete value, or
                                    // when a two-state boolean feature gets false: such booleans
                                    // are cleared rather than set to false.
                                    if (TypeConversionUtil.IsDeleteValue(value) || feature.DataType == DataType.Boolean && !feature.AllowTriStateBoolean && TypeConversionUtil.IsFalse(value, cell, key))
                                    {
                                        updateKind = deleteValue(valueBase, pRow, feature, language, out modifiedValueSingle);
                                        updateDeleteCounter(itemsAndSpecsCounters, originalCount, updateKind);
                                    }
                                    else
                                    {
                                        // All parts of the cell are validated before any of them
                                        // is assigned, so an invalid value aborts the import with
                                        // its cell position and leaves this value unchanged.
                                        var importValueList = TypeConversionUtil.GetImportValueAsList(value, feature.Name, feature.DataType, cultureInfo, cell, key);
                                        featureValidateImportValues(sesInfo, importValueList, feature, cell, key);

                                        updateKind = assignImportedValueToCurrentValue(valueModifiedChecker,
                                            valueBase, feature, language, importValueList,
                                            selectableFeatureContainer, company, organization, binaryContainer, cell, key,
                                            out modifiedValueSingle, out var binaryOperationContainer);
                                        updateSpecCounters(itemsAndSpecsCounters, feature, originalCount, updateKind, modifiedValueSingle, binaryOperationContainer);

                                        // The mutated value is written back to the row only when
                                        // something changed.
                                        if (updateKind == UpdateKind.Updated)
                                        {
                                            pRow.SetValue(valueBase);
                                        }
                                    }
                                    // Each processed cell is recorded under its feature and
                                    // language; the list is empty for deletes and for values that
                                    // did not change.
                                    modifiedValueSingles.Add(featureNameLanguage, modifiedValueSingle);
                                    if (updateKind == UpdateKind.Updated)
                                    {
                                        pRow.SetModified();
                                    }
                                }
                            }
                        }
                    }

                    columnIndex++;
                }

                rowIndex++;
            }

            // Counts come from row states after the loop, so a row touched by several cells is
            // counted once.
            int noOfItemsInserted = pTable.Rows.Count(row => row.RowState == PRowState.Added);
            int noOfItemsUpdated = pTable.Rows.Count(row => row.RowState == PRowState.Modified);
            itemsAndSpecsCounters.SetItemsCounters(noOfItemsInserted, noOfItemsUpdated);
            if (itemsAndSpecsCounters.AnythingIsDone())
            {
                statistics.CheckPoint_ApplyImportedDataToPTable(itemsAndSpecsCounters.ItemsInserted, itemsAndSpecsCounters.ItemsUpdated, itemsAndSpecsCounters.SpecsInserted, itemsAndSpecsCounters.SpecsUpdated, itemsAndSpecsCounters.SpecsDeleted, itemsAndSpecsCounters.BinariesUploaded);
            }
        }

        /// <summary>
        /// Adds to the spec counters only for Updated cells; binary features are counted from the
        /// file operations, other features from the number of singles written.
        /// </summary>
        private static void updateSpecCounters(ItemsAndSpecsCounters itemsAndSpecsCounters, Pims.Api.Feature feature, int originalCount,
            UpdateKind updateKind, List<ValueSingle> modifiedValueSingles, BinaryOperationContainer binaryOperationContainer)
        {
            if (updateKind == UpdateKind.Updated)
            {
                if (feature.IsBinary)
                {
                    itemsAndSpecsCounters.IncreaseStatCountersBinary(feature, originalCount, binaryOperationContainer);
                }
                else
                {
                    itemsAndSpecsCounters.IncreaseSpecCounterNonBinary(feature, originalCount, modifiedValueSingles.Count());
                }
            }
        }

        /// <summary>
        /// A delete passes the number of singles that existed before it, e.g. 3 when a three-entry
        /// value is removed.
        /// </summary>
        private static void updateDeleteCounter(ItemsAndSpecsCounters itemsAndSpecsCounters, int originalCount, UpdateKind updateKind)
        {
            if (updateKind == UpdateKind.Updated)
            {
                itemsAndSpecsCounters.IncreaseSpecCounterForDelete(originalCount);
            }
        }

        /// <summary>
        /// Throws only for a limited license when the running count exceeds the allowed number,
        /// e.g. 501 items against a limit of 500. Organization users are told to contact the
        /// company; other users are told the limit.
        /// </summary>
        private static void throwIfSupplierItemCountExceeded(ICCompany company, ICommonUserInfo commonUserInfo, Renraro.Security.IPimsLicense license, long supplierItemCount, int rowIndex, SupplierCompoundKey key)
        {
            if (!license.UnlimitedSupplierItems && supplierItemCount > license.NumberOfSupplierItems)
            {
                string tail = commonUserInfo.IsOrganizationUser
                    ? $"Please contact {company.Name}."
                    : $"The maximum number of items allowed which is {license.NumberOfSupplierItems}.";
                throw new PImportNumberOfSupplierItemsInLicenseExceeded($"The required number of Supplier Items cannot be created due to license-restrictions. {tail}", rowIndex, key);
            }
        }

        /// <summary>
        /// The scalar is unboxed with a cast to long, so the count query must return a 64-bit
        /// integer or the cast throws.
        /// </summary>
        private static long getInitialSupplierItemCount(DbUtils dbu)
        {
            var sqlBuilder = SqlForSupplierItems.GetSqlForCountingSupplierItems();
            var supplierItemCount = (long)dbu.ExecuteScalar(sqlBuilder);
            return supplierItemCount;
        }

        /// <summary>
        /// Returns the loaded row when the item id is known and present in the PTable. Otherwise it
        /// checks that the user may create items, increases the running count and appends a row
        /// with the next negative id, storing the key under that id for later error messages.
        /// </summary>
        private static PRow findOrCreateRow(ICommonUserInfo commonUserInfo, int supplierId,
            PTable pTable, Feature productFeature, int? itemId, int rowIndex, SupplierCompoundKey key,
            NegativeItemIdsToKeyContainer negativeItemIdsToKeyContainer, ref long supplierItemCount)
        {
            PRow pRow = null;
            if (itemId.HasValue)
            {
                pRow = pTable.FindByID(itemId.Value);
            }

            if (pRow == null)
            {
                throwIfOrganizationUserNotAllowedToCreateNewRows(commonUserInfo, rowIndex, key);

                supplierItemCount++;
                // BeginUpdate and EndUpdate bracket the insertion, and the finally block runs
                // EndUpdate even when AddNewRow throws.
                pTable.BeginUpdate();
                try
                {
                    var negativeId = negativeItemIdsToKeyContainer.GetNextNegativeIdAndStoreKey(key);
                    pRow = pTable.AddNewRow(negativeId, 0, supplierId,
                        SupplierItemStatus.New, null, productFeature, null, ItemBrand.SupplierPortal, 0,
                        commonUserInfo.UserId, commonUserInfo.UserId, true, 0, Permits.All, Permits.All,
                        Permits.All, 0, ApplyDefaultValues.ExcludeAttributesAndMandatoryFeatures);
                }
                finally
                {
                    pTable.EndUpdate();
                }
            }
            return pRow;
        }

        /// <summary>
        /// Image and Document are the file-based types; without a container their cells cannot be
        /// resolved to files.
        /// </summary>
        private static bool isBinaryFeatureWithNullBinaryContainer(BinaryContainer binaryContainer, Feature feature)
        {
            return binaryContainer == null && (feature.DataType == DataType.Image || feature.DataType == DataType.Document);
        }

        /// <summary>
        /// Only organization users are restricted: their organization's supplier options must
        /// include EditOwnedItemsCanCreateNewItems. Other users are never stopped here.
        /// </summary>
        private static void throwIfOrganizationUserNotAllowedToCreateNewRows(ICommonUserInfo commonUserInfo,
            int rowIndex, SupplierCompoundKey key)
        {
            if (commonUserInfo.IsOrganizationUser &&
                (commonUserInfo.OrganizationUserInfo.OrganizationExtended.SupplierOptions & SupplierOptions.EditOwnedItemsCanCreateNewItems) == 0)
            {
                var userId = commonUserInfo.OrganizationUserInfo.UserId;
                throw new PImportOrganizationUserNotAllowedToCreateNewItems(
                    $"Organization User '{userId}' not allowed to create new products due to missing right on Organization.",
                    rowIndex, key);
            }
        }

        /// <summary>
        /// Each part is validated on its own; the first Invalid result throws with the feature's
        /// full error message, and any other state lets the value pass.
        /// </summary>
        private static void featureValidateImportValues(ISesInfo sesInfo, List<object> importValueList, Feature feature, Cell cell, SupplierCompoundKey key)
        {
            foreach (var importValue in importValueList)
            {
                var sov = TypeValidation.GetValueStateOfValidation(sesInfo, feature.ID, importValue, out var restriction);
                if (sov == StateOfValidation.Invalid)
                {
                    var errorMessage = TypeValidation.ConcatenatedFullErrorMessage(restriction, sesInfo, feature.ID);
                    throw new PImportFeatureValidationFailed(
                        $"Feature Validation for feature '{feature.Name}' failed with message '{errorMessage}'.", cell,
                        key);
                }
            }
        }

        /// <summary>
        /// Outcome of applying one cell: Updated means the in-memory value changed, so the row must
        /// be written back and marked modified.
        /// </summary>
        private enum UpdateKind
        {
            Updated,
            NotUpdated
        }

        /// <summary>
        /// Language-invariant values, single or multiple, are deleted as a whole when they hold any
        /// single. Variant values lose only the cell's language, and the whole cell is cleared when
        /// no language is left. E.g. a variant holding en and de: deleting de keeps en through
        /// SetValue, while deleting the last language sets the cell to null. Returns NotUpdated
        /// when there was nothing to delete.
        /// </summary>
        private static UpdateKind deleteValue(IValueBase valueBase, PRow pRow, Feature feature, string language, out List<ValueSingle> modifiedValueSingles)
        {
            var updateKind = UpdateKind.NotUpdated;
            modifiedValueSingles = new List<ValueSingle>();
            if (valueBase.IsValueSingle || valueBase.IsValueMultiple)
            {
                if (valueBase.GetSinglesLanguageInvariant().Any())
                {
                    pRow.DeleteValue(feature, null);
                    updateKind = UpdateKind.Updated;
                }
            }
            else
            {
                var asValueSingleVariant = valueBase as ValueSingleVariant;
                if (asValueSingleVariant != null)
                {
                    if (asValueSingleVariant.GetSingles(language).Any())
                    {
                        asValueSingleVariant.Remove(language);
                        if (asValueSingleVariant.Count == 0)
                        {
                            pRow[feature, null] = null;
                        }
                        else
                        {
                            pRow.SetValue(valueBase);
                        }
                        updateKind = UpdateKind.Updated;
                    }
                }
                else
                {
                    var asValueMultiVariant = valueBase as ValueMultiVariant;
                    if (asValueMultiVariant != null && asValueMultiVariant.GetSingles(language).Any())
                    {
                        asValueMultiVariant.Remove(language);
                        if (asValueMultiVariant.Count == 0)
                        {
                            pRow[feature, null] = null;
                        }
                        else
                        {
                            pRow.SetValue(valueBase);
                        }
                        updateKind = UpdateKind.Updated;
                    }
                }
            }
            return updateKind;
        }

        /// <summary>
        /// Chooses the path by the value's shape: variant values first get or create the entry for
        /// the cell's language, then the single or multiple path applies. Import exceptions pass
        /// through as they are; any other exception is wrapped into an assignment error that names
        /// the feature and the cell.
        /// </summary>
        private static UpdateKind assignImportedValueToCurrentValue(ValueModifiedChecker valueModifiedChecker, IValueBase valueBase, Feature feature, string language,
            List<object> importValueList, SelectableFeatureContainer selectableFeatureContainer,
            ICCompany company, ICOrganization rowOrganization, BinaryContainer binaryContainer,
            Cell cell, SupplierCompoundKey key, out List<ValueSingle> modifiedValueSingles, out BinaryOperationContainer binaryOperationContainer)
        {
            modifiedValueSingles = new List<ValueSingle>();
            binaryOperationContainer = null;
            try
            {
                UpdateKind updateKind;
                if (valueBase.IsValueSingle)
                {
                    var valueSingle = valueBase.AsValueSingle;

                    updateKind = assignValueSingle(valueModifiedChecker, feature, language, importValueList, selectableFeatureContainer,
                        company, rowOrganization, binaryContainer, valueSingle, cell, key, modifiedValueSingles);
                }
                else if (valueBase.IsValueSingleVariant)
                {
                    var valueSingleVariant = valueBase.AsValueSingleVariant;
                    // An entry for the language is added when the variant holds none yet, so there
                    // is a single to assign to.
                    var valueSingle = valueSingleVariant.Get(language) ?? valueSingleVariant.Set(language, null);

                    updateKind = assignValueSingle(valueModifiedChecker, feature, language, importValueList, selectableFeatureContainer,
                        company, rowOrganization, binaryContainer, valueSingle, cell, key, modifiedValueSingles);
                }
                else if (valueBase.IsValueMultiple)
                {
                    var valueMultiple = valueBase.AsValueMultiple;
                    
                    updateKind = assignValueMultiple(valueModifiedChecker, valueMultiple, language, importValueList, feature, selectableFeatureContainer,
                        company, rowOrganization, binaryContainer, cell, key, modifiedValueSingles, out binaryOperationContainer);
                }
                else if (valueBase.IsValueMultiVariant)
                {
                    var valueMultiVariant = valueBase.AsValueMultiVariant;
                    var valueMultiple = valueMultiVariant.GetOrCreateValueMultiple(language);

                    updateKind = assignValueMultiple(valueModifiedChecker, valueMultiple, language, importValueList, feature, selectableFeatureContainer, company, rowOrganization,
                        binaryContainer, cell, key, modifiedValueSingles, out binaryOperationContainer);
                }
                else
                {
                    throw new Exception("Unknown valuebase-type.");
                }

                return updateKind;
            }
            catch (PImportBaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new PImportErrorAssigningValueToFeature(
                    $"Internal error in import. An exception happened when assigning value to feature {feature.Name}.\r\nException message was '{e.Message}'.", cell,
                    feature.Name, key);
            }

        }

        /// <summary>
        /// Non-binary values are compared as a whole against the import list, and only when they
        /// differ is the list cleared and rebuilt in import order, one single per value. E.g.
        /// stored A;B with import A;B;C is rebuilt as three singles. For selectable features the
        /// ids are resolved before the comparison, so duplicate or inaccessible values throw even
        /// when nothing would change.
        /// </summary>
        private static UpdateKind assignValueMultiple(ValueModifiedChecker valueModifiedChecker, ValueMultiple valueMultiple, string language, List<object> importValueList,
            Feature feature,
            SelectableFeatureContainer selectableFeatureContainer,
            ICCompany company, ICOrganization rowOrganization, BinaryContainer binaryContainer, Cell cell, SupplierCompoundKey key,
            List<ValueSingle> modifiedValueSingles, out BinaryOperationContainer binaryOperationContainer)
        {
            UpdateKind updateKind;
            if (!TypeConversionUtil.IsBinaryDataType(feature.DataType))
            {
                binaryOperationContainer = null;
                if (feature.SelectValues)
                {
                    var itemIds = getItemIdsForSelectableValues(
                        language, importValueList,
                        selectableFeatureContainer, company, rowOrganization, feature, cell, key);

                    updateKind = valueModifiedChecker.IsModifiedSelectableValueMultiple(valueMultiple, itemIds)
                        ? UpdateKind.Updated
                        : UpdateKind.NotUpdated;
                }
                else
                {
                    updateKind = valueModifiedChecker.IsModifiedExplicitValueMultiple(valueMultiple, importValueList) ? UpdateKind.Updated : UpdateKind.NotUpdated;
                }

                if (updateKind == UpdateKind.Updated)
                {
                    valueMultiple.Clear();
                    foreach (var value in importValueList)
                    {
                        var valueSingle = valueMultiple.AddNew();
                        // Each value is wrapped in a one-entry list so the single-value rules
                        // apply. The returned kind is ignored, since the comparison above already
                        // decided the value is Updated.
                        assignValueSingle(valueModifiedChecker, feature, language, new List<object> { value }, selectableFeatureContainer, company, rowOrganization,
                            binaryContainer, valueSingle, cell, key, modifiedValueSingles);
                    }
                }
            }
            else
            {
                updateKind = assignBinaryValueMultiple(valueModifiedChecker, valueMultiple, feature, importValueList, binaryContainer, cell, modifiedValueSingles,
                    out binaryOperationContainer);
            }

            return updateKind;
        }

        /// <summary>
        /// The resolver decides for each file whether to add, replace, delete, keep or ignore it,
        /// and file names are compared ignoring case. When any operation changes something, every
        /// remaining single is recorded as modified, not only the changed ones. Without a container
        /// nothing happens and the operations are null.
        /// </summary>
        private static UpdateKind assignBinaryValueMultiple(ValueModifiedChecker valueModifiedChecker, ValueMultiple valueMultiple, Feature feature,
            List<object> importValueList, BinaryContainer binaryContainer, Cell cell, List<ValueSingle> modifiedValueSingles,
            out BinaryOperationContainer binaryOperationContainer)
        {
            var updateKind = UpdateKind.NotUpdated;
            binaryOperationContainer = null;
            if (binaryContainer != null)
            {
                // Image features map to the image binary type and every other binary feature to
                // the document type.
                var binaryDataType = feature.DataType == DataType.Image ? BinaryDataType.Image : BinaryDataType.Document;

                binaryOperationContainer = ImageUpdateResolver.ResolveBinaryMultiValueOperations(valueModifiedChecker, valueMultiple, importValueList, binaryContainer);
                foreach (var binaryOperation in binaryOperationContainer)
                {
                    var fileName = binaryOperation.FileName;
                    switch (binaryOperation.OperationKind)
                    {
                        case OperationKind.Add:
                        {
                            assignGuidAndFileNameToValueSingle(valueMultiple.AddNew(), fileName, binaryContainer.GetNewGuid(fileName, binaryDataType));
                            updateKind = UpdateKind.Updated;
                            break;
                        }
                        case OperationKind.Replace:
                        {
                            // Replace removes every single with that file name, then adds a fresh
                            // single with a new guid instead of editing the old one in place.
                            Func<ValueSingle, bool> condition = vs => string.Equals(vs.FileName, fileName, StringComparison.OrdinalIgnoreCase);
                            valueMultiple.RemoveAll(new Predicate<ValueSingle>(condition));
                            assignGuidAndFileNameToValueSingle(valueMultiple.AddNew(), fileName, binaryContainer.GetNewGuid(fileName, binaryDataType));
                            updateKind = UpdateKind.Updated;
                            break;
                        }
                        case OperationKind.Delete:
                        {
                            valueMultiple.RemoveAll(vs => string.Equals(vs.FileName, fileName, StringComparison.OrdinalIgnoreCase));
                            updateKind = UpdateKind.Updated;
                            break;
                        }
                        case OperationKind.Keep:
                        case OperationKind.Ignore:
                            break;
                        default:
                            throw new Exception($"Unknown {nameof(OperationKind)} '{binaryOperation.OperationKind}'.");
                    }
                }

                if (binaryOperationContainer.Any(bo => bo.OperationKind != OperationKind.Keep && bo.OperationKind != OperationKind.Ignore))
                {
                    modifiedValueSingles.AddRange(valueMultiple.GetSinglesLanguageInvariant());
                }
            }
            return updateKind;
        }

        /// <summary>
        /// Selectable features store the item id resolved from the text; explicit features store
        /// the value as Default; binary features go through assignBinaryValueSingle. Only explicit
        /// and binary updates get the length check, and each updated single is appended to
        /// modifiedValueSingles.
        /// </summary>
        private static UpdateKind assignValueSingle(ValueModifiedChecker valueModifiedChecker, Feature feature, string language, List<object> importValueList,
            SelectableFeatureContainer selectableFeatureContainer, ICCompany company, ICOrganization rowOrganization, BinaryContainer binaryContainer, ValueSingle valueSingle,
            Cell cell, SupplierCompoundKey key, List<ValueSingle> modifiedValueSingles)
        {
            var updateKind = UpdateKind.NotUpdated;
            var dataType = feature.DataType;
            if (feature.SelectValues)
            {
                // Single() expects exactly one resolved id for this one value.
                var itemId = getItemIdsForSelectableValues(language, importValueList, selectableFeatureContainer, company, rowOrganization, feature, cell, key).Single();

                if (valueModifiedChecker.IsModifiedSelectableValueSingle(valueSingle, itemId))
                {
                    valueSingle.Item = itemId;
                    updateKind = UpdateKind.Updated;
                }
                
            }
            else
            {
                if (!TypeConversionUtil.IsBinaryDataType(dataType))
                {
                    var defaultValue = getDefaultForExplicitValueSingle(importValueList, dataType, feature.Name, cell);
                    
                    if (valueModifiedChecker.IsModifiedExplicitValueSingle(valueSingle, defaultValue))
                    {
                        valueSingle.Default = defaultValue;
                        updateKind = UpdateKind.Updated;
                    }
                }
                else
                {
                    updateKind = assignBinaryValueSingle(valueModifiedChecker, feature, importValueList, binaryContainer, valueSingle, cell, dataType);
                }

                if (updateKind == UpdateKind.Updated)
                {
                    postValidateValueSingle(valueSingle, cell);
                }
            }

            if (updateKind == UpdateKind.Updated)
            {
                modifiedValueSingles.Add(valueSingle);
            }

            return updateKind;
        }

        /// <summary>
        /// Needs a non-empty file name that exists in the container. hit1 is true when the stored
        /// String equals the file name ignoring case; hit2 is true when the checker reports
        /// different content. Either one makes the value Updated, but a new guid is taken only for
        /// hit2; with hit1 alone the existing BinaryID is kept and only the name fields are
        /// rewritten.
        /// </summary>
        private static UpdateKind assignBinaryValueSingle(ValueModifiedChecker valueModifiedChecker, Feature feature, List<object> importValueList,
            BinaryContainer binaryContainer, ValueSingle valueSingle,
            Cell cell, DataType dataType)
        {
            UpdateKind updateKind = UpdateKind.NotUpdated;
            if (binaryContainer != null)
            {
                var binaryDataType = feature.DataType == DataType.Image ? BinaryDataType.Image : BinaryDataType.Document;

                var defaultValue = getDefaultForExplicitValueSingle(importValueList, dataType, feature.Name, cell);
                var fileName = defaultValue as string;
                if (!string.IsNullOrEmpty(fileName) && binaryContainer.DoesFileExists(fileName))
                {
                    bool hit1 = string.Equals(valueSingle.String, fileName, StringComparison.OrdinalIgnoreCase);
                    bool hit2 = valueModifiedChecker.IsModifiedBinaryValueSingle(valueSingle, binaryContainer.GetStream(fileName));
                    if (hit1 || hit2)
                    {
                        var guid = hit2 ? binaryContainer.GetNewGuid(fileName, binaryDataType) : valueSingle.BinaryID.Value;
                        assignGuidAndFileNameToValueSingle(valueSingle, fileName, guid);
                        updateKind = UpdateKind.Updated;
                    }
                }
            }

            return updateKind;
        }

        /// <summary>
        /// Default holds the binary's guid and String holds the bare file name, e.g. "photo.jpg" is
        /// stored as "photo".
        /// </summary>
        private static void assignGuidAndFileNameToValueSingle(ValueSingle valueSingle, string fileName, Guid guid)
        {
            valueSingle.Default = guid;
            valueSingle.String = Path.GetFileNameWithoutExtension(fileName);
        }

        /// <summary>
        /// Rejects string values and binary file names longer than 255 characters, quoting the
        /// first 20 characters in the message. E.g. a 300-character value throws
        /// PImportStringTooLong on a String feature and PImportFileNameTooLong on an Image feature.
        /// </summary>
        private static void postValidateValueSingle(ValueSingle valueSingle, Cell cell)
        {
            string featureName = valueSingle.Feature.Name;
            DataType dataType = valueSingle.Feature.DataType;
            Action<int> condition = l =>
              {
                  if (l > 255)
                  {
                      if (dataType == DataType.String)
                      {
                          throw new PImportStringTooLong(
                              $"The string value beginning with '{valueSingle.String.Substring(0, 20)}...' contains {l} characters,\r\n" +
                              $"which is more than the 255 characters maximum allowed for the string feature {featureName}.\r\nConsider switching to a Text-feature.",
                              cell, featureName);
                      }
                      else
                      {
                          throw new PImportFileNameTooLong(
                              $"The filename beginning '{valueSingle.String.Substring(0, 20)}...' contains {l} characters,\r\n" +
                              $"which is more than the 255 characters maximum allowed for the string feature {featureName}.\r\nPlease change filename",
                              cell, featureName);
                      }
                  }
              };
            if (dataType == DataType.String || dataType == DataType.Image ||
                dataType == DataType.Document)
            {
                int length = valueSingle.String.Length;
                condition(length);
            }
        }

        /// <summary>
        /// Turns each text into the item id of the matching selectable value for the feature and
        /// language. Throws when several values go to a single-value feature, when the company's
        /// category feature gets a category the row's organization does not use, or when two texts
        /// resolve to the same id, e.g. "Red;Red".
        /// </summary>
        private static DistinctList<int> getItemIdsForSelectableValues(string language, List<object> importValueList, SelectableFeatureContainer selectableFeatureContainer,
            ICCompany company, ICOrganization rowOrganization, Pims.Api.Feature feature, Cell cell, SupplierCompoundKey key)
        {
            if (!feature.MultiValues && importValueList.Count() > 1)
            {
                throw new PImportMultipleValuesCannotBeImportedIntoSingleValue(
                    $"The multiple values '{ValueUtil.ToDisplay(importValueList)}' cannot be imported into the non-multivalue, selectable feature '{feature.Name}'.", cell,
                    feature.Name);
            }

            DistinctList<int> itemIds = new DistinctList<int>();
            foreach (var value in importValueList)
            {
                var itemId = selectableFeatureContainer.GetItemId(feature, language, value, cell, key);
                if (company.SP_CategoryFeature.ID == feature.ID && !rowOrganization.Categories.IsCategoryInUse(itemId))
                {
                    throw new PImportCantImportToCategoryUserHasNoAccessTo($"Cannot import to category named '{value}' (id: {itemId}), since Organization User has no acces to that category.", cell);
                }

                if (itemIds.Contains(itemId))
                {
                    throw new PImportImportingSelectableValueThatHasDuplicateValuesInImportFile(
                        "Renraro cannot hold the same value more than once for a selectable feature. The value '" + ValueUtil.ToDisplay(value) + "' is at least twice in import file.", cell, feature.Name, key);
                }
                
                itemIds.Add(itemId);
            }

            return itemIds;
        }

        /// <summary>
        /// A single value is returned as it is. Several values for a string-type feature are joined
        /// with ";", e.g. a and b become "a;b". Several values for any other type, or an empty
        /// list, throw.
        /// </summary>
        private static object getDefaultForExplicitValueSingle(List<object> importValueList, DataType dataType, string featureName, Cell cell)
        {
            if (importValueList.Count != 1)
            {
                if (importValueList.Count <= 1 || !TypeConversionUtil.IsStringDataType(dataType))
                {
                    throw new PImportMultipleValuesCannotBeImportedIntoSingleValue(
                        $"The multiple values '{string.Join(";",importValueList)}' cannot be imported to the non-multivalue feature '{featureName}'.", cell, featureName);
                }

                return string.Join(";", importValueList);
            }

            return importValueList.First();
        }

        /// <summary>
        /// Runs only with MandatoryValuesHandling.Validate. Each new row, found by its negative id,
        /// is checked for mandatory features in its organization's languages; the first gap throws
        /// with the row's key. currentRowIndex counts every PTable row from 1, loaded items
        /// included.
        /// </summary>
        private static void validateDataInSupplierPTable(OrganizationLanguagesDb organizationLanguagesDb, ICache cache, PTable pTable,
            MandatoryValuesHandling mandatoryValuesHandling, ICommonUserInfo commonUserInfo,
            NegativeItemIdsToKeyContainer negativeItemIdsToKeyContainer, ImporterSupplierItemsStatistics statistics)
        {
            if (mandatoryValuesHandling == MandatoryValuesHandling.Validate)
            {
                var newRows = pTable.Rows.Cast<PRow>().Where(r => r.ItemID < 0);
                if (newRows.Any())
                {
                    // Languages are loaded only when there is at least one new row to validate.
                    var languages = getOrganizationLanguages(organizationLanguagesDb, newRows, commonUserInfo);
                    var currentRowIndex = 1;
                    foreach (PRow row in pTable.Rows)
                    {
                        if (row.ItemID < 0)
                        {
                            try
                            {
                                ValidateMandatoryFeatures.ValidateThatAllMandatoryFeaturesAreFilledOut(row, cache,
                                    cache.Company.SP_ProductFeature,
                                    commonUserInfo, languages);
                            }
                            catch (SupplierPortalMandatoryFeatureNotFilledOut e)
                            {
                                var key = negativeItemIdsToKeyContainer.GetSupplierCompoundKey(row.ItemID);
                                throw new PImportMandatoryValueIsMissing(
                                    $"The feature '{e.FeatureName}' is mandatory for item in row {currentRowIndex}. " +
                                    (e.Languages != null
                                        ? $"It does, however, not hold a value for language(s) '{string.Join(", ", e.Languages)}'."
                                        : "It is, however, not filled out."),
                                    e.FeatureName, e.Languages, currentRowIndex, key);
                            }
                        }

                        currentRowIndex++;
                    }
                }
                // Reported whenever validation was requested, even when there were no new rows.
                statistics.CheckPoint_ValidateDataInSupplierPTable(pTable.Rows.Count, pTable.Columns.Count);
            }
        }

        /// <summary>
        /// Each new row gets Submitted and is marked modified so the status is written; the
        /// statistics receive the PTable's total row count.
        /// </summary>
        private static void setStatusToSubmittedIfWantedForNewItemsInSupplierPTable(PTable supplierItemsPTable,
            SupplierItemStatus wantedNewItemStatus, ImporterSupplierItemsStatistics statistics)
        {
            if (wantedNewItemStatus == SupplierItemStatus.Submitted)
            {
                foreach (var r in supplierItemsPTable.Rows.Where(r => r.ItemID < 0))
                {
                    r.Status = SupplierItemStatus.Submitted;
                    r.SetModified();
                }
                statistics.CheckPoint_SetItemStatusOnNewItemsInSupplierPTable(supplierItemsPTable.Rows.Count);
            }
        }

        /// <summary>
        /// For rows that already link to a standard item, every modified value single is set to
        /// AwaitsOwner. A row is marked modified as soon as any feature-language entry was recorded
        /// for it, even an empty one, and count totals the singles changed.
        /// </summary>
        private static void setAllSpecStatusesForModifiedSpecsToAwaitsOwnerForAllLinkedItems(PTable supplierItemsPTable, ModifiedItemsContainer modifiedItemsContainer, ImporterSupplierItemsStatistics statistics)
        {
            int count = 0;
            foreach (var r in supplierItemsPTable.Rows.Where(r => r.LinkItemId != null))
            {
                var changeRow = false;
                int supplierItemId = r.ItemID;
                var modifiedValueSinglesContainer = modifiedItemsContainer[supplierItemId];
                foreach (var key in modifiedValueSinglesContainer)
                {
                    foreach (var vs in modifiedValueSinglesContainer[key])
                    {
                        vs.Status = SupplierSpecStatus.AwaitsOwner;
                        count++;
                    }

                    changeRow = true;
                }

                if (changeRow)
                {
                    r.SetModified();
                }
            }
            statistics.CheckPoint_UpdateSpecStatusForModifiedSpecs(count);
        }

        /// <summary>
        /// Builds the languages that mandatory features are checked in, keyed by organization.
        /// </summary>
        private static OrganizationLanguagesDictionary getOrganizationLanguages(OrganizationLanguagesDb organizationLanguagesDb,
            IEnumerable<PRow> newRows, ICommonUserInfo commonUserInfo)
        {
            OrganizationLanguagesDictionary organizationLanguagesDictionary;
            if (commonUserInfo.IsRenraroUser)
            {
                // Renraro users may import for several organizations, so the languages of each
                // supplier of a new row are loaded; organization users use their own languages.
                var organizationIds = new DistinctList<int>(newRows.Select(r => r.SupplierId.Value)).ToList();
                var organizationLanguages = organizationLanguagesDb.GetLanguagesForOrganizations(organizationIds);

                organizationLanguagesDictionary = new OrganizationLanguagesDictionary(organizationIds, organizationLanguages);
            }
            else
            {
                // An organization user's own organization id is paired with the user's languages.
                organizationLanguagesDictionary = 
                    new OrganizationLanguagesDictionary(commonUserInfo.OrganizationUserInfo.OrganizationExtended.Id.Value, commonUserInfo.Languages);
            }

            return organizationLanguagesDictionary;
        }

        /// <summary>
        /// Inside one transaction: auto-accepted items are written first so their database ids are
        /// known; then the value updates on standard items; then supplier rows get their LinkItemId
        /// resolved; then the supplier items themselves. The inserted ids go through locals because
        /// out parameters cannot be used inside a lambda.
        /// </summary>
        private static void writePTablesToDatabase(ISesInfo sesInfo, ITable tableDAL, ImporterSupplierItemsStatistics statistics, PTable supplierItems, PTable autoAcceptedItems,
            PTable autoAcceptedValuesOnAlreadyLinked, PTable autoAcceptedValuesOnAutoAcceptedItems, SupplierToStandardItemIdMap supplierIdToStandardItemIdMap,
            out List<int> supplierItemIdsInserted, 
            out List<int> standardItemIdsInserted)
        {
            List<int> supplierItemIdsInsertedCaptured = null;
            List<int> standardItemIdsInsertedCaptured = null;

            DatabaseUtil.UpdateDatabase(sesInfo.ConnectionString, null,
                localTrans =>
            {
                tableDAL.Update(autoAcceptedItems, out Dictionary<int, int> standardItemIdsInsertedMap, out var autoAcceptedItemsStats, localTrans);
                var summarized = new Pims.Dal.Update.TableQueryStatsSummary(autoAcceptedItemsStats);
                statistics.CheckPoint_WriteAutoAcceptedItems(summarized);

                tableDAL.Update(autoAcceptedValuesOnAlreadyLinked, out List<int> ids1, out var autoAcceptedValuesOnAlreadyLinkedStats, localTrans);
                tableDAL.Update(autoAcceptedValuesOnAutoAcceptedItems, out List<int> ids2, out var autoAcceptedValuesOnAutoAcceptedItemStats, localTrans);
                var summarized2 = new Pims.Dal.Update.TableQueryStatsSummary(autoAcceptedValuesOnAlreadyLinkedStats).Add(new Pims.Dal.Update.TableQueryStatsSummary(autoAcceptedValuesOnAutoAcceptedItemStats));
                if (summarized2.IsAnythingChanged())
                {
                    statistics.CheckPoint_WriteAutoAcceptedValues(summarized2);
                }

                // Rows with a null or negative LinkItemId are re-resolved from the
                // supplier-to-standard map and the ids the first Update assigned.
                if (autoAcceptedItems != null)
                {
                    foreach (PRow supplierRow in supplierItems.Rows
                        .Where(r => r.LinkItemId == null || r.LinkItemId < 0).ToList())
                    {
                        supplierRow.LinkItemId =
                            NegativeStandardItemIdResolver.GetResolvedStandardItemIdFromSupplierItemId(
                                supplierRow.ItemID, supplierIdToStandardItemIdMap, standardItemIdsInsertedMap);
                    }
                }

                tableDAL.Update(supplierItems, out Dictionary<int, int> supplierItemIdsInsertedMap, out var updateStats, localTrans);
                var summarized3 = new Pims.Dal.Update.TableQueryStatsSummary(updateStats);
                if (summarized3.IsAnythingChanged())
                {
                    statistics.CheckPoint_WriteSupplierItems(summarized3);
                }

                // The map values are the database ids given to inserted rows.
                supplierItemIdsInsertedCaptured = supplierItemIdsInsertedMap.Values.ToList();
                standardItemIdsInsertedCaptured = standardItemIdsInsertedMap.Values.ToList();
            });

            supplierItemIdsInserted = supplierItemIdsInsertedCaptured;
            standardItemIdsInserted = standardItemIdsInsertedCaptured;
        }

        /// <summary>
        /// With a null container nothing is uploaded and zero files and bytes are reported.
        /// </summary>
        private static void uploadBinaries(IBinaries binaries, BinaryContainer binaryContainer, ImporterSupplierItemsStatistics statistics)
        {
            binaryContainer?.UploadBinaries(binaries);
            int noOfFiles = binaryContainer?.NoOfFiles ?? 0;
            long noOfBytes = binaryContainer?.NoOfBytes ?? 0L;
            statistics.CheckPoint_UploadBinaries(noOfFiles, noOfBytes);
        }

        private static void copyAutoAcceptedBinaryLists(IBinaries binaries, List<PTableCopy.BinaryIdPairContainer> binaryIdPairContainerList)
        {
            foreach (var binaryIdPairContainer in binaryIdPairContainerList)
            {
                copyBinaryIdPairList(binaries, binaryIdPairContainer);
            }
        }

        /// <summary>
        /// Each pair copies the source binary to the destination id; a null container copies
        /// nothing.
        /// </summary>
        private static void copyBinaryIdPairList(IBinaries binaries,
            PTableCopy.BinaryIdPairContainer binaryIdPairContainer)
        {
            if (binaryIdPairContainer != null)
            {
                foreach (var binaryIdPair in binaryIdPairContainer)
                {
                    BinaryUtil.CopyBinaryTo(binaries, binaryIdPair.SourceBinaryID, binaryIdPair.DestinationBinaryID);
                }
            }
        }

        /// <summary>
        /// Reads the organization's supplier identifier item and returns its string value. Throws
        /// when the item does not exist or its value is missing or empty; both messages name the
        /// organization.
        /// </summary>
        private static string getSupplierItemIdentifierValue(ITable tableDal, 
            ICCompany company, IOrganizationExtended organization,
            int supplierItemId)
        {
            var getSIdQuery = SupplierIdentifierQueryUtil.GetQueryFetchingSupplierIdentifierItemById(
                company.SP_SupplierIdentifierFeature, supplierItemId);
            var table = tableDal.ExecuteQuery(new PXmlQuery(getSIdQuery.ToString()));
            if (!table.Rows.Any())
            {
                throw new PSupplierIdentifierHasNoValueForOrganization(
                    $"Supplier Identifier specified on organization {organization.Name} (Abbreviation: {organization.Abbreviation}) does not exist. Item Id is {supplierItemId}.\r\n" +
                    $"You only import data to an organization if it been assigned an existing Supplier Identifier with a non-empty base-value.");
            }

            var feature= table.Columns.GetFeature(company.SP_SupplierIdentifierFeature.Name);
            var supplierIdentifier = table.Rows.First().GetValue(feature, false)?.AsValueSingle?.String;
            if (string.IsNullOrEmpty(supplierIdentifier))
            {
                throw new PSupplierIdentifierHasNoValueForOrganization(
                    $"Supplier Identifier Item assigned to organization {organization.Name} (Abbreviation: {organization.Abbreviation}) does not have a base value. Item Id is {supplierItemId}.\r\n" +
                    $"You only import data to an organization if it been assigned an existing Supplier Identifier with a non-empty base-value.");
            }

            return supplierIdentifier;
        }

        /// <summary>
        /// Collects the non-empty languages named by non-comment columns, e.g. columns for one
        /// feature in two languages plus a language-neutral column yield those two languages.
        /// </summary>
        private static DistinctList<string> getLanguagesImportedTo(ICFeatures featureCache, DataTable importDataTable)
        {
            return importDataTable.Columns.Cast<DataColumn>()
                .Where(c => !ColumnNameUtil.IsComment(c.ColumnName))
                .Select(c => ColumnNameUtil.CreateFeatureNameLanguageFromColumnName(featureCache, c.ColumnName))
                .Select(fnc => fnc.Language)
                .Where(l => !string.IsNullOrEmpty(l))
                .ToDistinctList();
        }

        /// <summary>
        /// The abbreviation parameter receives the supplier identifier value. Each found item's
        /// first key single forms a compound key with it, and a key found on a second item throws,
        /// because the import could not tell which item to update.
        /// </summary>
        private static void addFoundKeysToContainer(ICFeature supplierKeyCFeature, string abbreviation,
            ICOrganization organization,
            PTable supplierWithKeysPTable, SupplierCompoundKeyItemIdContainer supplierCompoundKeyItemIdContainer)
        {
            var supplierKeyFeature = supplierWithKeysPTable.Columns.GetFeature(supplierKeyCFeature.Name);
            foreach (var row in supplierWithKeysPTable.Rows)
            {
                var valueBase = row.GetValue(supplierKeyFeature, false);
                string supplierKey = valueBase.GetSinglesLanguageInvariant().FirstOrDefault().String;
                var key = new SupplierCompoundKey(abbreviation, supplierKey);
                if (supplierCompoundKeyItemIdContainer.ContainsKey(key))
                {
                    throw new PImportMultipleProductsInDatabaseHavingSameKey(
                        $"For organization {organization.Name} ({abbreviation}) the value of the Supplier Identifier ({supplierKeyCFeature.Name})" +
                        $" '{supplierKey}' was found on more than one product in the Supplier Items-repository.\r\n" +
                        $"The import cannot import data to such a product. Make sure each product is only represented once or not at all before importing.", abbreviation,
                        organization.Id, supplierKey);
                }

                supplierCompoundKeyItemIdContainer.Add(key, row.ItemID);
            }
        }

        /// <summary>
        /// An empty or null language counts the language-invariant singles; any other language
        /// counts only that language's singles.
        /// </summary>
        private static int getValueSingleCount(IValueBase valueBase, string language)
        {
            return
                (string.IsNullOrEmpty(language) ? valueBase.GetSinglesLanguageInvariant() : valueBase.GetSingles(language))
                .Count();
        }
    }
}
