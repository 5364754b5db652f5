/*
 * Provides the shared machinery an importer uses to turn rows of an imported DataTable into
 * changes on PRow values. The constructor captures the session, its cache and user info, but
 * leaves _settings, _converter, _statistics and _commonColumnMapping unassigned, so these must
 * hold values, and doImport must have run, before the other methods are used. Selectable values
 * already stored are read first by getSelectableFeatureContainer into a
 * SelectableFeatureContainer, which later resolves, or creates, item ids for imported values.
 * assignImportedValueToNonBase dispatches on the value's shape to assignValueSingle or
 * assignValueMultiple; these ask a ValueModifiedChecker whether anything changed and write back to
 * the row only when it did. Counters, statistics and log entries tagged with the current import
 * phase are updated along the way.
 */
using CN.Com;
using NativeExcel;
using Pims;
using Pims.Api;
using Pims.Api.Queries;
using Renraro.Api;
using Renraro.CommonImportExport;
using Pims.Dal;
using Pims.FileSystem;
using Pims.FileSystem.Files;
using Renraro.Model;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;
using Renraro.Model.ImporterStandardItems;
using Renraro.Model.QueryParsing.QueryConditions.ConditionActions;
using Renraro.Model.QueryParsing.QueryFeatureReferences;
using Renraro.ImporterCommon.Statistics;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Pims.Assets;
using Pims.Api.Compare;
using Pims.Dal.Security;

namespace Renraro.ImporterCommon
{
    /// <summary>
    /// Abstract base for importers. The one abstract member handles explicit single binary values,
    /// and the virtual supplier-items member throws unless overridden.
    /// </summary>
    public abstract class CommonDataTableToPTable
    {
        /// <summary>
        /// Decides, in assignValueMultiple, whether binary non-selectable multi values go to the
        /// supplier-items path.
        /// </summary>
        protected readonly ImportKind _importKind;
        protected readonly ISesInfo _sesInfo;
        /// <summary>
        /// May be null; addStatsToLog and addToLog check for null before writing.
        /// </summary>
        protected readonly ILog _log;

        // The cache, or stuff directly retrieved from the cache
        protected readonly ICache _cache;
        /// <summary>
        /// Taken from _cache once in the constructor and used for every feature lookup by name or
        /// id.
        /// </summary>
        protected readonly ICFeatures _featureCache;
        protected readonly ICConfigs _configsCache;

        /// <summary>
        /// Passed to the validation helper when building feature validation error messages.
        /// </summary>
        protected readonly ICommonUserInfo _commonUserInfo;

        /// <summary>
        /// Phase stamped on entries written by addToLogCurrentPhase; changed only through
        /// applyImportPhase.
        /// </summary>
        protected ImportPhase _importPhase;
        /// <summary>
        /// Passed as the session id with every log entry. The constructor does not set it, so it
        /// stays 0 until assigned.
        /// </summary>
        protected int _sessionId;
        /// <summary>
        /// Supplies every handling choice read here: selectable loading, unknown values, new items,
        /// validation violations, multi-value merging and the base feature name.
        /// </summary>
        protected ICommonImportSettings _settings;
        protected ICommonTypesConverter _converter;
        /// <summary>
        /// Receives the checkpoints after reading selectable items and after uploading binaries;
        /// the returned entries are then logged.
        /// </summary>
        protected ICommonStatistics _statistics;
        /// <summary>
        /// Maps DataTable column names to feature, language and id-designator entries.
        /// </summary>
        protected ICommonColumnMappingContainer _commonColumnMapping;                
        protected Invoker _invoker;
        /// <summary>
        /// If never assigned, this is the default token, which can never be cancelled, so
        /// throwIfCancellationRequested then never throws.
        /// </summary>
        protected CancellationToken _cancellationToken;

        /// <summary>
        /// Null until doImport runs, so _getNextItemId depends on doImport having been called
        /// first.
        /// </summary>
        private NegativeItemIdGenerator _negativeItemIdGenerator;        
        /// <summary>
        /// May be null; addToLogCurrentPhase then logs only the DataTable cell position.
        /// </summary>
        protected ExcelRowLookup _excelRowLookup;
        /// <summary>
        /// Counts each Warning-level entry passed to addToLog, whether or not a log is attached.
        /// </summary>
        protected int noOfWarnings { get; private set; }

        /// <summary>
        /// Called from assignExplicit for a single explicit value whose data type is binary;
        /// returns whether the value single was changed.
        /// </summary>
        protected abstract Updated assignExplicitBinaryValueSingle(ValueModifiedChecker valueModifiedChecker, IFeature feature, ImportValue importValue, ValueSingle valueSingle);

        /// <summary>
        /// Captures the import kind, session, cache and user info; the settings, converter,
        /// statistics and mapping fields are not set here.
        /// </summary>
        public CommonDataTableToPTable(
            ImportKind importKind,
            ISesInfo sesInfo,
            ILog log)
        {            
            // Marks the Start phase before anything else, so log entries written later through
            // addToLogCurrentPhase have a phase even if no later phase is applied.
            applyImportPhase(ImportPhase.Start);

            _importKind = importKind;
            _sesInfo = sesInfo;

            _log = log;

            // The feature and config caches below are read from this cache once and kept for the
            // object's lifetime.
            _cache = sesInfo.Cache;
            _featureCache = _cache.Features;
            _configsCache = _cache.Configs;
            _commonUserInfo = sesInfo.CommonUserInfo;
        }

        /// <summary>
        /// Creates a new generator on each call, so the ids handed out by _getNextItemId come from
        /// the generator of the most recent doImport call.
        /// </summary>
        protected void doImport()
        {
            _negativeItemIdGenerator = new NegativeItemIdGenerator();
        }

        /// <summary>
        /// Passed as the getNextId delegate to the selectable containers, so items they create draw
        /// their ids from this generator; fails while doImport has not run.
        /// </summary>
        protected int _getNextItemId()
        {
            return _negativeItemIdGenerator.GetNextNegativeId();
        }

        protected void throwIfCancellationRequested()
        {
            // Throws OperationCanceledException once cancellation of _cancellationToken has been
            // requested.
            _cancellationToken.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// Builds an evaluator over the import table using the current converter and column
        /// mapping; getLoadKindForSelectable relies on it when the read handling is Automatic.
        /// </summary>
        protected ItemCountEvaluater getItemCountEvaluater(IDbTransaction trans, Table tableDal, DataTable importDataTable)
        {
            return new ItemCountEvaluater(
                importDataTable,
                trans,
                tableDal,
                _converter,
                _commonColumnMapping);
        }

        /// <summary>
        /// Reads the existing selectable values needed for a Normal import pass and logs statistics
        /// for them; the SelectableFeatureContainer it returns is later used to resolve import
        /// values to item ids.
        /// </summary>
        protected SelectableFeatureContainer getSelectableFeatureContainer(
                ItemCountEvaluater itemCountEvaluater,
                DataTable importDataTable, 
                List<FeatureNameLanguageExt> allFeatureNameLanguages,
                ICFeature baseCFeature,
                IDbTransaction trans,
                ITable tableDal)
        {
            // Switches the phase first, so messages the container logs through
            // addToLogCurrentPhase while reading are tagged ReadSelectableItems.
            applyImportPhase(ImportPhase.ReadSelectableItems);

            // From the reduced lot (where all Cabinet::XXX like features have been removed), remove all those that do not refer to a base,
            // to constitute the selectablesToFetch-list
            List<FeatureNameLanguageExt> selectablesToFetch = FeatureNameLanguageUtil.GetSelectablesToFetch(
                allFeatureNameLanguages,
                _featureCache,
                baseCFeature)
                .ToList();

            // Calls the overload below, handing it this object's id generator, validation method
            // and validation-failure thrower as delegates, together with the current settings.
            SelectableFeatureContainer selectableFeatureContainer = getSelectableFeatureContainer(
                itemCountEvaluater,
                importDataTable,
                selectablesToFetch,
                _settings.AmbiguousSelectableValueHandling,
                _settings.ValidationViolationHandling,
                _getNextItemId,                
                featureValidateSelectableImportValue,                
                throwValidationFailedMessage,
                baseCFeature,
                trans,
                tableDal);
            // The checkpoint receives the container's counts of features read fully or only for
            // addressed values, items and values; addStatsToLog logs it as a completed phase.
            addStatsToLog(_statistics.CheckPoint_ReadSelectableItems(
                selectableFeatureContainer.NoOfFeaturesAllItemsRead,
                selectableFeatureContainer.NoOfFeaturesOnlyAddressedRead,
                selectableFeatureContainer.NoOfItems,
                selectableFeatureContainer.NoOfValues));
            return selectableFeatureContainer;
        }

        /// <summary>
        /// The method receives a feature that various features inherit from, and then reads its selectable values.
        /// </summary>
        protected SelectableFeatureContainer getSelectableFeatureContainerForIdentityInherentFeatures(
            ItemCountEvaluater itemCountEvaluater,
            DataTable importDataTable, 
            List<FeatureNameLanguageExt> featuresInheritingFromBaseFeature,
            ICFeature baseCFeature,
            AmbiguousSelectableValueHandling ambiguousSelectableValueHandling,
            ValidationViolationHandling validationViolationHandling,
            Func<int> getNextId,
            FeatureValidationDelegate featureValidationDelegate,
            ThrowFeatureValidationExceptionDelegate throwFeatureValidationExceptionDelegate,
            IDbTransaction trans, 
            ITable tableDal)
        {
            // This pass makes getItemCreationHandlingFromImportPass use NewItemHandling rather
            // than UnknownSelectableValueHandling.
            ImportPass importPass = ImportPass.BaseIdentityInherentFeatures;
            // The base feature is wrapped with an empty list and is the only feature this
            // container receives.
            Feature baseFeature = new Feature(baseCFeature, new List<string>());
            var selectableFeatureContainer = new SelectableFeatureContainer(
                _featureCache,                
                importPass,
                getItemCreationHandlingFromImportPass(importPass),
                ambiguousSelectableValueHandling,
                validationViolationHandling,
                getNextId,
                featureValidationDelegate,
                throwFeatureValidationExceptionDelegate);

            IPTable pTable;
            // LoadOnlyItemsForBaseValues is returned only when all inheriting features share one
            // id-designator state and the base data type can be loaded by value; otherwise the
            // whole value set is read.
            SelectableItemsLoadKind selectableItemsLoadKind = getLoadKindForSelectable(itemCountEvaluater, baseCFeature, featuresInheritingFromBaseFeature, out var commonIdDesignator);
            if (selectableItemsLoadKind == SelectableItemsLoadKind.LoadOnlyItemsForBaseValues)
            {
                // Collects the distinct values found in the import for these features, and the
                // languages of the columns that supplied them, so the query reads only items
                // matching those values.
                List<ImportValue> basesToRead = getAllDistinctImportValuesForFeatures(
                    importDataTable, 
                    featuresInheritingFromBaseFeature,
                    commonIdDesignator,
                    out List<string> languages);
                XDocument pXmlQuery = CommonQueryUtil.GetAllSelectableValuesForFeatureLanguageAndBaseValues(
                    baseCFeature,
                    languages, 
                    commonIdDesignator, 
                    basesToRead, 
                    _settings.BaseFeatureName);
                // Runs the query inside the caller's transaction with access control applied.
                pTable = tableDal.ExecuteQuery(new PXmlQuery(pXmlQuery), SecurityHandling.AccessControlled, trans);
            }
            else
            {
                // Groups the inheriting features under their base to learn which languages to read
                // for the base feature.
                var baseFeatureNamesWithLanguagesContainer = new BaseFeatureNamesWithLanguagesContainer(_featureCache, featuresInheritingFromBaseFeature);
                var pXmlQuery = CommonQueryUtil.GetAllSelectableValuesForFeatureLanguage(
                    baseCFeature.Name,
                    baseCFeature,
                    baseFeatureNamesWithLanguagesContainer.GetLanguages(baseFeature));
                pTable = tableDal.ExecuteQuery(
                    new PXmlQuery(pXmlQuery),
                    SecurityHandling.AccessControlled,
                    trans);
            }

            // Stores the result under the base feature together with the load kind.
            selectableFeatureContainer.AddSelectableValueSingleContainer(
                baseFeature,
                pTable,
                selectableItemsLoadKind);

            return selectableFeatureContainer;
        }

        /// <summary>
        /// Runs one query per base selectable feature and gathers every result into a single
        /// container for the Normal pass, in which unknown values are handled by
        /// UnknownSelectableValueHandling.
        /// </summary>
        protected SelectableFeatureContainer getSelectableFeatureContainer(
            ItemCountEvaluater itemCountEvaluater,
            DataTable importDataTable, 
            List<FeatureNameLanguageExt> allSelectableFeatures,
            AmbiguousSelectableValueHandling ambiguousSelectableValueHandling,
            ValidationViolationHandling validationViolationHandling,
            Func<int> getNextId,
            FeatureValidationDelegate featureValidationDelegate,
            ThrowFeatureValidationExceptionDelegate throwFeatureValidationExceptionDelegate,
            ICFeature importBaseCFeature,
            IDbTransaction trans, ITable tableDal)
        {                        
            ImportPass importPass = ImportPass.Normal;
            // Groups the selectable features by the base they refer to; each group becomes one
            // query below.
            BaseFeatureNamesWithLanguagesContainer baseSelectableFeatureNameWithLanguagesContainer = new BaseFeatureNamesWithLanguagesContainer(_featureCache, allSelectableFeatures);
            SelectableFeatureContainer selectableFeatureContainer = new SelectableFeatureContainer(
                _featureCache,                
                importPass,
                getItemCreationHandlingFromImportPass(importPass),
                ambiguousSelectableValueHandling,
                validationViolationHandling,
                getNextId,
                featureValidationDelegate,
                throwFeatureValidationExceptionDelegate);
            
            foreach (IFeatureBase baseSelectableFeature in baseSelectableFeatureNameWithLanguagesContainer)
            {
                List<FeatureNameLanguageExt> containedFeatureNameLanguageExts = baseSelectableFeatureNameWithLanguagesContainer.GetFeatureNameLanguages(baseSelectableFeature);
                // The load kind is decided per base, so one base may be read fully while another
                // is read only for the values seen in the import.
                SelectableItemsLoadKind selectableItemsLoadKind = getLoadKindForSelectable(itemCountEvaluater, baseSelectableFeature, containedFeatureNameLanguageExts, out var commonIdDesignator);

                XDocument pXmlQuery;                
                // The languages come from the grouping container, for either load kind.
                List<string> languages = baseSelectableFeatureNameWithLanguagesContainer.GetLanguages(baseSelectableFeature);
                if (selectableItemsLoadKind == SelectableItemsLoadKind.LoadOnlyItemsForBaseValues)
                {
                    List<ImportValue> basesToRead = getAllDistinctImportValuesForFeatures(
                        importDataTable,
                        containedFeatureNameLanguageExts, 
                        commonIdDesignator,
                        out List<string> languagesUsedForAnySelectablewithLanguages);
                    // Restricts the query to items whose base values appear in the import file,
                    // using the common id designator and the configured base feature name.
                    pXmlQuery = CommonQueryUtil.GetAllSelectableValuesForFeatureLanguageAndBaseValues(baseSelectableFeature, languages, commonIdDesignator, basesToRead, _settings.BaseFeatureName);
                }
                else
                {
                    // Reads all selectable values of this base for the grouped languages;
                    // importBaseCFeature is passed along to the query builder.
                    pXmlQuery = CommonQueryUtil.GetAllSelectableValuesForFeatureLanguage(baseSelectableFeature.Name, importBaseCFeature, languages);                    
                }                

                IPTable pTable = tableDal.ExecuteQuery(new PXmlQuery(pXmlQuery), SecurityHandling.AccessControlled, trans);

                // The key is the cached feature for the base's name, not the grouping entry
                // itself.
                Feature feature = new Feature(_featureCache.GetCFeatureByNameOrId(baseSelectableFeature.Name), new List<string>());
                selectableFeatureContainer.AddSelectableValueSingleContainer(feature, pTable, selectableItemsLoadKind);
            }

            return selectableFeatureContainer;
        }
        /// <summary>
        /// Chooses how existing selectable items are read. Example: columns Color with
        /// IsAllIdDesignator and Color without a designator disagree, so tryGetCommonIdDesignator
        /// fails and LoadAllItems is returned without consulting the settings.
        /// </summary>
        private SelectableItemsLoadKind getLoadKindForSelectable(
            ItemCountEvaluater itemCountEvaluater,
            IFeatureBase baseSelectableFeature,
            List<FeatureNameLanguageExt> featuresInheritingFromBaseFeature,
            out IdDesignator commonIdDesignator)
        {
            // tryGetCommonIdDesignator runs first on every call, so commonIdDesignator is always
            // assigned; the data-type test and the settings run only if it succeeds.
            return tryGetCommonIdDesignator(featuresInheritingFromBaseFeature, out commonIdDesignator)
                && DataTypeSupportedUtil.CanBeLoadedByValue(baseSelectableFeature.DataType)
                ? getSelectableItemsLoadKindFromSettings(itemCountEvaluater, baseSelectableFeature, featuresInheritingFromBaseFeature)
                : SelectableItemsLoadKind.LoadAllItems;
        }
        /// <summary>
        /// Maps the configured read handling to a load kind; only Automatic consults the evaluator,
        /// which weighs the base feature and its inheriting features.
        /// </summary>
        private SelectableItemsLoadKind getSelectableItemsLoadKindFromSettings(ItemCountEvaluater itemCountEvaluater, IFeatureBase baseSelectableFeature, List<FeatureNameLanguageExt> featuresInheritingFromBaseFeature)
        {
            switch (_settings.ReadExistingSelectableValuesHandling)
            {
                case ReadExistingSelectableValuesHandling.Automatic:
                    return itemCountEvaluater.GetLoadKind(baseSelectableFeature, featuresInheritingFromBaseFeature);

                case ReadExistingSelectableValuesHandling.ReadOnlySelectablesForBaseValuesInImportFile:
                    return SelectableItemsLoadKind.LoadOnlyItemsForBaseValues;

                case ReadExistingSelectableValuesHandling.ReadAllExistingSelectableValues:
                    return SelectableItemsLoadKind.LoadAllItems;

                default:
                    // Any value outside the three handled members stops the import with an
                    // exception naming the setting.
                    throw new Exception(String.Format("Unknown {0} '{1}'", nameof(ReadExistingSelectableValuesHandling), _settings.ReadExistingSelectableValuesHandling));
            }
        }
        /// <summary>
        /// Succeeds when every entry carries IsAllIdDesignator or every entry carries
        /// NoIdDesignator.
        /// </summary>
        private bool tryGetCommonIdDesignator(
            List<FeatureNameLanguageExt> featuresInheritingFromBaseFeature, 
            out IdDesignator commonIdDesignator)
        {
            // An empty list satisfies both All tests and so succeeds. Entries that all carry some
            // other designator fail both tests.
            bool allHasIdDesignatorIsAllIdDesignator = featuresInheritingFromBaseFeature.All(fnl => fnl.IdDesignator == IdDesignator.IsAllIdDesignator) || featuresInheritingFromBaseFeature.All(fnl => fnl.IdDesignator == IdDesignator.NoIdDesignator);
            // On success the first entry's designator is the common one. Example: two
            // IsAllIdDesignator entries give IsAllIdDesignator; an empty list gives
            // NoIdDesignator; a mixed list fails with NoIdDesignator.
            commonIdDesignator = !allHasIdDesignatorIsAllIdDesignator ? IdDesignator.NoIdDesignator : featuresInheritingFromBaseFeature.FirstOrDefault()?.IdDesignator ?? IdDesignator.NoIdDesignator;
            return allHasIdDesignatorIsAllIdDesignator;
        }

        /// <summary>
        /// Scans every cell of the import table and returns the distinct non-empty values found in
        /// columns mapped to the given features, plus the languages of columns that contributed a
        /// new value.
        /// </summary>
        private List<ImportValue> getAllDistinctImportValuesForFeatures(
            DataTable importDataTable,
            List<FeatureNameLanguageExt> featureNameLanguages,
            IdDesignator commonIdDesignator,
            out List<string> languages)
        {
            // Membership compares name, language and, where applicable, the column index, so only
            // the exact columns being imported are read.
            var containedFeatureNameLanguageExts = new HashSet<FeatureNameLanguageExt>(featureNameLanguages, new FeatureNameLanguageEqualityComparer(FeatureNameLanguageCompareKind.CompareNameLanguageAndColIndexIfApplicable));
            // The comparison data type is taken from the first entry, so the list must not be
            // empty and its entries are compared as that type.
            DataType dataType = _featureCache.GetCFeatureByNameOrId(featureNameLanguages.First().Name).DataType;
            languages = new List<string>();            
            // Values are deduplicated with hierarchy included in the comparison, so the same leaf
            // under different parents counts as two values.
            DistinctList<ImportValue> basesDistinctList = new DistinctList<ImportValue>(new SelectableImportValueEqualityComparer(dataType, HierarchyBehaviorCompare.HierarchyIncludedInCompareValue));

            // Row and column counters start at 1 and give the Cell positions used in error
            // messages from value conversion.
            int rowNoInDataTable = 1;
            foreach (DataRow importDataRow in importDataTable.Rows.Cast<DataRow>())
            {
                int colNoInDataTable = 1;
                foreach (DataColumn dataColumn in importDataTable.Columns.Cast<DataColumn>())
                {
                    // Columns that map to no feature return null and are skipped.
                    var featureNameLanguageExt = _commonColumnMapping.GetFeatureNameLanguageExtFromColumnName(dataColumn.ColumnName, BehaviorIfNotFound.ReturnNull);
                    // We don't load everything that possibly relates a base. We exactly need only read the same features that actually may be addressed in the import, including language:
                    if (featureNameLanguageExt != null && containedFeatureNameLanguageExts.Contains(featureNameLanguageExt))
                    {
                        object readObject = importDataRow[dataColumn];
                        // Empty cells and delete markers name no base value and are skipped.
                        if (!TypeConversionUtil.IsEmptyValue(readObject) && !TypeConversionUtil.IsDeleteValue(readObject))
                        {
                            Cell importCell = new Cell(colNoInDataTable, rowNoInDataTable, CellKind.FromDataTable);
                            ICFeature cFeature = _featureCache.GetCFeatureByNameOrId(featureNameLanguageExt.Name);
                            // With an id designator the feature's multi-value/hierarchy kind is
                            // not used and 0 is passed instead.
                            MultiValueHierarchyKind multiValueHierarchyKind = commonIdDesignator == IdDesignator.NoIdDesignator ? TypeConversionUtil.GetMultiValueHierarchyKind(cFeature.MultiValues, cFeature.AllowHierarchy) : 0;
                            // A single cell may yield several import values, for example when the
                            // feature allows multiple values.
                            List<ImportValue> importValues = TypeConversionUtil.GetCellValueAsImportValues(readObject, featureNameLanguageExt, cFeature.DataType, multiValueHierarchyKind, _converter, importCell, out LookupKind lookupKind);
                            ImportValue nonHierarchicalBase = importValues.FirstOrDefault();
                            // This runs before the values are added to the list, so a base not
                            // seen before records its language.
                            bool isNewBase = nonHierarchicalBase != null && !basesDistinctList.Contains(nonHierarchicalBase);
                            // For hierarchical values every level of each value's hierarchy is
                            // added, rather than the value alone.
                            if (multiValueHierarchyKind.HasFlag(MultiValueHierarchyKind.Hierarchical))
                            {
                                foreach (ImportValue importValue in importValues)
                                {
                                    basesDistinctList.AddRange(importValue.Hierarchy);
                                }
                            }
                            else
                            {
                                basesDistinctList.AddRange(importValues);
                            }
                            
                            // Each language is recorded once. Example: "Red" in row 1 of an
                            // English column adds "en"; "Red" again in row 2 of that column is not
                            // new and adds nothing.
                            if (isNewBase && featureNameLanguageExt.HasLanguage && !languages.Contains(featureNameLanguageExt.Language))
                            {
                                languages.Add(featureNameLanguageExt.Language);
                            }
                        }
                    }

                    colNoInDataTable++;
                }
                rowNoInDataTable++;
            }
            return basesDistinctList.ToList();
        }

        /// <summary>
        /// Maps an import pass to whether unknown items are created, ignored or make the import
        /// fail.
        /// </summary>
        protected ItemCreationHandling getItemCreationHandlingFromImportPass(ImportPass importPass)
        {
            switch (importPass)
            {
                // The Normal pass follows UnknownSelectableValueHandling.
                case ImportPass.Normal:
                    switch (_settings.UnknownSelectableValueHandling)
                    {
                        case UnknownSelectableValueHandling.CreateSelectableValues:
                            return ItemCreationHandling.Create;
                        case UnknownSelectableValueHandling.IgnoreValue:
                            return ItemCreationHandling.Ignore;
                        case UnknownSelectableValueHandling.Fail:
                            return ItemCreationHandling.Fail;
                        default:
                            throw new Exception(String.Format("Unknown {0} '{1}'", nameof(UnknownSelectableValueHandling), _settings.UnknownSelectableValueHandling));
                    }
                // The base identity pass follows NewItemHandling instead.
                case ImportPass.BaseIdentityInherentFeatures:
                    switch (_settings.NewItemHandling)
                    {
                        case NewItemHandling.Create:
                            return ItemCreationHandling.Create;
                        case NewItemHandling.IgnoreValue:
                            return ItemCreationHandling.Ignore;
                        case NewItemHandling.Fail:
                            return ItemCreationHandling.Fail;
                        default:
                            throw new Exception(String.Format("Unknown {0} '{1}'", nameof(NewItemHandling), _settings.NewItemHandling));
                    }
                default:
                    // Any other pass, or an unknown member of either setting, throws.
                    throw new Exception(String.Format("Unknown {0} '{1}'", nameof(ImportPass), importPass));
            }
        }

        /// <summary>
        /// Returns the first value single stored for the feature in the row, or null when there is
        /// none.
        /// </summary>
        protected ValueSingle getFirstValueSingleForFeatureAndLanguageInRow(
            PRow row,
            IFeature feature,
            string language)
        {
            IValueBase valueBase = row.GetValue(feature);            
            // A null or empty language selects the language-invariant singles instead of a
            // language's singles.
            if (!string.IsNullOrEmpty(language))
            {
                return valueBase.GetSingles(language).FirstOrDefault();
            }
            else
            {
                return valueBase.GetSinglesLanguageInvariant().FirstOrDefault();
            }
        }

        /// <summary>
        /// Counts singles with the same language rule as
        /// getFirstValueSingleForFeatureAndLanguageInRow.
        /// </summary>
        protected int getValueSingleCount(IValueBase valueBase, string language)
        {
            int count = string.IsNullOrEmpty(language)
                ? valueBase.GetSinglesLanguageInvariant().Count()
                : valueBase.GetSingles(language).Count();
            return count;
        }

        /// <summary>
        /// Removes a feature's value from the row in a way that depends on the value's shape, and
        /// reports Updated only when something was removed. The out list is always returned empty.
        /// </summary>
        protected Updated deleteValue(IValueBase valueBase, PRow pRow, IFeature feature, string language, out List<ValueSingle> modifiedValueSingles)
        {
            Updated result = Updated.NotUpdated;
            modifiedValueSingles = new List<ValueSingle>();
            if (valueBase.IsValueSingle)
            {
                // Nothing is deleted when the value has no singles, so the result stays
                // NotUpdated.
                bool anyValueSingles = valueBase.GetSinglesLanguageInvariant().Any();
                if (anyValueSingles)
                {
                    // A boolean that is not tristate is only deleted when it holds a value
                    bool deleteSpec = true;
                    // For a two-state boolean a single with a null Default holds no value, so
                    // there is nothing to delete.
                    if (feature.DataType == DataType.Bool && !feature.AllowTriStateBoolean)
                    {
                        deleteSpec = valueBase.AsValueSingle.Default != null;
                    }
                    if (deleteSpec)
                    {
                        pRow.DeleteValue(feature);
                        result = Updated.Updated;
                    }
                }
            }
            else if(valueBase.IsValueMultiple)
            {                
                // A multiple value is deleted as a whole when it has any singles.
                bool anyValueMultipleSingles = valueBase.GetSinglesLanguageInvariant().Any();
                if (anyValueMultipleSingles)
                {
                    pRow.DeleteValue(feature);
                    result = Updated.Updated;
                }
            }
            else if (valueBase is ValueSingleVariant valueSingleVariant)
            {
                var singlesForLanguageInvariant = valueSingleVariant.GetSinglesLanguageInvariant();
                if (singlesForLanguageInvariant.Any())
                {
                    // For a selectable feature the whole value, across all languages, is cleared
                    // and the language is not consulted.
                    if (feature.SelectValues)
                    {
                        pRow[feature] = null;
                        result = Updated.Updated;
                    }
                    else
                    {
                        // Otherwise only the given language is removed; if it was not present
                        // Remove returns false and the row is left unchanged.
                        if (valueSingleVariant.Remove(language))
                        {
                            // Removing the last language clears the row's value; otherwise the
                            // reduced variant is written back.
                            if (valueSingleVariant.Count == 0)
                            {
                                pRow[feature] = null;
                            }
                            else
                            {
                                pRow.SetValue(valueBase);
                            }
                            result = Updated.Updated;
                        }
                    }
                }
            }
            else if(valueBase is ValueMultiVariant valueMultiVariant)
            {
                var singlesForLanguageInvariant = valueMultiVariant.GetSinglesLanguageInvariant();
                if (singlesForLanguageInvariant.Any())
                {
                    // Same rule as for the single variant: selectable features lose the whole
                    // value, others only the given language.
                    if (feature.SelectValues)
                    {
                        pRow[feature] = null;
                        result = Updated.Updated;
                    }
                    else
                    {
                        if (valueMultiVariant.Remove(language))
                        {
                            if (valueMultiVariant.Count == 0)
                            {
                                pRow[feature] = null;
                            }
                            else
                            {
                                pRow.SetValue(valueBase);
                            }
                            result = Updated.Updated;
                        }
                    }
                }
            }

            return result;
        }

        /// <param name="itemsAndSpecsCounters">The counters where counting of items/specs are updated.</param>
        /// <param name="feature">The feature possibly updated.</param>
        /// <param name="originalCount">The number of valueSingles for the feature before the update.</param>
        /// <param name="updateKind">The whether the row was updated or not.</param>
        /// <param name="modifiedValueSinglesCount">The count of modified valueSingles. Used to count the number of modified valueSingles of a non-binary feature.</param>
        /// <param name="binaryOperationContainer">The binaryOperationContainer containing the values valueSingles to add and remove. Used to count the number of added and removed valueSingles of a binary feature in a supplier-items-setting.</param>
        protected void updateSpecCounters(ItemsAndSpecsCounters itemsAndSpecsCounters, IFeature feature, int originalCount, Updated updateKind, int modifiedValueSinglesCount, BinaryOperationContainer binaryOperationContainer)
        {
            // Counters change only when the value was updated; binary features count through the
            // operation container, other features through the count of modified singles.
            if (updateKind == Updated.Updated)
            {
                if (feature.IsBinary)
                {
                    itemsAndSpecsCounters.IncreaseStatCountersBinary(feature, originalCount, binaryOperationContainer);
                }
                else
                {
                    itemsAndSpecsCounters.IncreaseSpecCounterNonBinary(feature, originalCount, modifiedValueSinglesCount);
                }
            }
        }

        /// <param name="itemsAndSpecsCounters">The counters where counting of items/specs are updated.</param>
        /// <param name="originalCount">The number of valueSingles for the feature before deleting it.</param>
        /// <param name="updateKind">The whether the valueSingles were deleted or not.</param>
        protected void updateSpecDeleteCounters(ItemsAndSpecsCounters itemsAndSpecsCounters, int originalCount, Updated updateKind)
        {
            // Only an actual delete counts, adding the number of singles the feature held before.
            if (updateKind == Updated.Updated)
            {
                itemsAndSpecsCounters.IncreaseSpecCounterForDelete(originalCount);
            }
        }
        
        /// <summary>
        /// Passed to the selectable container as its validation delegate; validates against the
        /// currently configured violation handling.
        /// </summary>
        protected StateOfValidation featureValidateSelectableImportValue(List<ImportValue> importValues, IFeatureBase feature, BaseKind baseKind, out string valueAsString, out ImportValue firstFailingImportValue)
        {
            return FeatureValidationUtil.ValidateImportValues(importValues, feature, baseKind, _settings.ValidationViolationHandling, _featureCache, out valueAsString, out firstFailingImportValue);
        }

        /// <summary>
        /// Always throws; also handed to the selectable container so failing values there report
        /// the same message.
        /// </summary>
        protected void throwValidationFailedMessage(string valueAsString, IFeatureBase featureBase, Cell cell, CommonImportKey key)
        {
            throw new PImportFeatureValidationFailed(
                getFeatureValidationErrorMessage(valueAsString, featureBase),
                cell, key);
        }
        /// <summary>
        /// Used when values may be ignored but the feature is key: ignoring would leave the row
        /// without its key value.
        /// </summary>
        private void throwValidationFailedKeyCantBeIgnored(string valueAsString, IFeatureBase featureBase, Cell cell, CommonImportKey key)
        {
            throw new PImportFeatureValidationFailedKeyCantBeIgnored(
                getFeatureValidationErrorMessage(valueAsString, featureBase) +
                $" \r\nValidationViolationHandling is set to IgnoreValue, but since '{featureBase.Name}' is key, a failing value cannot be ignored.",
                cell, key);
        }
        /// <summary>
        /// Builds the message from the validation helper's full text for the given string, cache,
        /// user info and feature id.
        /// </summary>
        private string getFeatureValidationErrorMessage(string valueAsString, IFeatureBase featureBase)
        {
            string fullErrorMessage = Pims.Dal.FeatureValidation.TypeValidation.ConcatenatedFullErrorMessage(valueAsString, _featureCache, _commonUserInfo, featureBase.ID);
            return $"Feature Validation for feature '{featureBase.Name}' failed with message '{fullErrorMessage}'.";
        }

        /// <summary>
        /// Throws on the first value already seen, compared by data type with hierarchy included.
        /// Example: values A, B, A throw when the second A is reached.
        /// </summary>
        private void throwIfDuplicateImportValue(List<ImportValue> importValueList, Pims.Api.IFeature feature, Cell cell, CommonImportKey key)
        {
            var checkSet = new HashSet<ImportValue>(new SelectableImportValueEqualityComparer(feature.DataType, HierarchyBehaviorCompare.HierarchyIncludedInCompareValue));
            foreach (ImportValue importValue in importValueList)
            {
                if (!checkSet.Add(importValue))
                {
                    throw new PImportImportingSelectableValueThatHasDuplicateValuesInImportFile(
                        $"Renraro cannot hold the same value more than once for a selectable feature. The value {importValue.ToDisplay()} is at least twice in import file.",
                        cell, feature.Name, key);
                }
            }
        }

        /// <summary>
        /// Resolves each import value to an item id, creating items where the container allows it.
        /// Values resolving to null are left out, and two distinct values resolving to the same id
        /// throw the duplicate error.
        /// </summary>
        private DistinctList<int> getItemIdsForSelectableValuesCreatingItemIfAllowed(
            FeatureNameLanguageExt featureNameLanguageExt,
            string language,
            List<ImportValue> importValueList,
            SelectableFeatureContainer selectableFeatureContainer,            
            Pims.Api.IFeature feature,
            Cell cell, CommonImportKey key)
        {
            DistinctList<int> importIds = new DistinctList<int>();
            // The lookup kind depends on how the column addresses the feature.
            LookupKind lookupKind = Util.GetLookupKind(featureNameLanguageExt);
            foreach (var importValue in importValueList)
            {
                // Messages logged by the container while resolving carry the current phase through
                // addToLogCurrentPhase.
                int? importItemId = selectableFeatureContainer.GetItemIdCreatingItemIfAllowed(
                    feature,
                    language,
                    lookupKind,                    
                    importValue,
                    addToLogCurrentPhase,
                    cell, key);
                if (importItemId != null)
                {
                    if (importIds.Contains(importItemId.Value))
                    {
                        throw new PImportImportingSelectableValueThatHasDuplicateValuesInImportFile(
                            $"Renraro cannot hold the same value more than once for a selectable feature. The value {importValue.ToDisplay()} is at least twice in import file.",
                            cell, feature.Name, key);
                    }
                    importIds.Add(importItemId.Value);
                }
            }

            return importIds;
        }
        /// <summary>
        /// Resolves only the first import value, so the list must not be empty; assignSelectable
        /// calls this only after rejecting lists longer than one.
        /// </summary>
        private int? getItemIdCreatingItemIfAllowed(
            FeatureNameLanguageExt featureNameLanguageExt,
            string language,
            List<ImportValue> importValueList,
            SelectableFeatureContainer selectableFeatureContainer,
            Pims.Api.IFeature feature,
            Cell cell,
            CommonImportKey key)
        {            
            LookupKind lookupKind = Util.GetLookupKind(featureNameLanguageExt);
            return selectableFeatureContainer.GetItemIdCreatingItemIfAllowed(
                    feature,
                    language,
                    lookupKind,
                    importValueList.First(),
                    addToLogCurrentPhase,
                    cell, key);
        }

        /// <summary>
        /// Tells doesExplicitValidate whether a failing value may be ignored or must stop the
        /// import.
        /// </summary>
        protected enum IsKeyFeature { FeatureIsKeyFeature, FeatureIsNotKeyFeature };
        /// <summary>
        /// Validates import values before they are assigned and returns whether to continue
        /// assigning them; depending on the configured violation handling a failure throws or logs
        /// a warning.
        /// </summary>
        protected bool doesExplicitValidate(
            List<ImportValue> importValueList,
            IFeature feature,
            BaseKind baseKind,
            IsKeyFeature isKeyFeature,
            AddToLogMessageDelegate addToLogMessage,
            Cell cell, CommonImportKey key)
        {            
            // Selectable features that are not bases are not validated here.
            if (feature.SelectValues && baseKind == BaseKind.IsNotBase)
            {
                return true;
            }
            else
            {
                string valueAsString;
                ImportValue firstFailingImportValue;
                // The same helper and setting as featureValidateSelectableImportValue, applied to
                // explicit values and to selectable bases.
                StateOfValidation stateOfValidation = FeatureValidationUtil.ValidateImportValues(importValueList, feature, baseKind, _settings.ValidationViolationHandling, _featureCache, out valueAsString, out firstFailingImportValue);

                switch (stateOfValidation)
                {
                    // Both of these states return true.
                    case StateOfValidation.DoesNotValidateSoSkip:
                    case StateOfValidation.ImportAllOrSkipIfAnyDoesNotValidate:
                        return true;
                    case StateOfValidation.NotValidatedSoFail:
                        // FailWithError throws here, so the code below runs only for other
                        // settings.
                        if (_settings.ValidationViolationHandling == ValidationViolationHandling.FailWithError)
                        {
                            throwValidationFailedMessage(valueAsString, feature, cell, key);
                        }

                        if (_settings.ValidationViolationHandling == ValidationViolationHandling.IgnoreValue)
                        {
                            // A key value cannot be ignored, so that case throws instead of
                            // warning.
                            if (isKeyFeature == IsKeyFeature.FeatureIsKeyFeature)
                            {
                                throwValidationFailedKeyCantBeIgnored(valueAsString, feature, cell, key);
                            }
                            else
                            {
                                // Logged at Warning level, which also raises noOfWarnings.
                                addToLogMessage(LogLevel.Warning, $"Value {firstFailingImportValue} of feature {feature.Name} does not validate. It is ignored.", key, cell);
                            }
                        }

                        // Returns true only when the setting is the enum's zero value.
                        return _settings.ValidationViolationHandling == default(ValidationViolationHandling);
                    default:
                        // A validation state not handled above is reported against the cell.
                        throw new PImportInternalCellException($"Unknown {stateOfValidation}.", cell);
                }
            }
        }

        /// <summary>
        /// Writes imported values into a non-base feature's value in the row, choosing the path by
        /// value shape. Exceptions other than PCommonBaseException become a
        /// PImportErrorAssigningValueToFeature naming the feature and cell.
        /// </summary>
        protected Updated assignImportedValueToNonBase(
            PRow pRow,
            FeatureNameLanguageExt featureNameLanguageExt,
            ValueModifiedChecker valueModifiedChecker,
            IValueBase valueBase,
            IFeature feature,
            string language,
            List<ImportValue> importValueList,
            SelectableFeatureContainer selectableFeatureContainer,
            Cell cell, CommonImportKey key,
            out List<ValueSingle> modifiedValueSingles,
            out BinaryOperationContainer binaryOperationContainer)
        {
            try
            {
                // The out values are set first so they are assigned on every path; the
                // single-value paths leave the container null.
                modifiedValueSingles = new List<ValueSingle>();
                binaryOperationContainer = null;

                Updated result;
                if (valueBase.IsValueSingle)
                {
                    ValueSingle valueSingle = valueBase.AsValueSingle;
                    result = assignValueSingle(
                        featureNameLanguageExt,
                        valueModifiedChecker,
                        feature,
                        language,
                        importValueList,
                        selectableFeatureContainer,
                        valueSingle,
                        cell, key,
                        modifiedValueSingles);
                    // The row is rewritten only when the value changed.
                    if (result == Updated.Updated)
                    {
                        pRow.SetValue(valueSingle);
                    }
                }
                else if (valueBase.IsValueSingleVariant)
                {
                    ValueSingleVariant valueSingleVariant = valueBase.AsValueSingleVariant;
                    // With an id designator the single holding the same item as the first import
                    // value is chosen; otherwise the single for the language.
                    ValueSingle valueSingle = featureNameLanguageExt.HasIdDesignator ? valueSingleVariant.Values.FirstOrDefault(vs => vs.Item == importValueList.FirstOrDefault()?.Item) : valueSingleVariant.Get(language);
                    if (valueSingle == null)
                    {
                        // When no matching single exists, a new one is created for the language
                        // and then filled.
                        valueSingle = valueSingleVariant.Set(language, null);
                    }
                    result = assignValueSingle(
                        featureNameLanguageExt,
                        valueModifiedChecker,
                        feature,
                        language,
                        importValueList,
                        selectableFeatureContainer,
                        valueSingle,
                        cell, key,
                        modifiedValueSingles);
                    if (result == Updated.Updated)
                    {
                        pRow.SetValue(valueSingleVariant, language);
                    }
                }
                else if (valueBase.IsValueMultiple)
                {
                    ValueMultiple valueMultiple = valueBase.AsValueMultiple;
                    result = assignValueMultiple(
                        featureNameLanguageExt,
                        valueModifiedChecker,
                        valueMultiple,
                        language,
                        importValueList,
                        feature,
                        selectableFeatureContainer,
                        cell, key,
                        modifiedValueSingles, out binaryOperationContainer);
                    if (result == Updated.Updated)
                    {
                        pRow.SetValue(valueMultiple);
                    }
                }
                else if (valueBase.IsValueMultiVariant)
                {
                    var valueMultiVariant = valueBase.AsValueMultiVariant;
                    // Gets the language's multiple value, creating it when the language has none
                    // yet.
                    var valueMultiple = valueMultiVariant.GetOrCreateValueMultiple(language);
                    result = assignValueMultiple(
                        featureNameLanguageExt,
                        valueModifiedChecker,
                        valueMultiple,
                        language,
                        importValueList,
                        feature,
                        selectableFeatureContainer,
                        cell, key,
                        modifiedValueSingles, out binaryOperationContainer);
                    if (result == Updated.Updated)
                    {
                        pRow.SetValue(valueMultiVariant, language);
                    }
                }
                else
                {
                    // Reached only when the value base reports none of the four known shapes.
                    throw new Exception("Unknown value base-type.");
                }

                return result;
            }
            catch (PCommonBaseException)
            {
                // Import exceptions pass through unchanged so their own message, cell and key
                // reach the caller.
                throw;
            }
            catch (Exception e)
            {
                throw new PImportErrorAssigningValueToFeature
                    ($"Internal error in import. An exception happened when assigning value to feature {feature.Name}.\r\nException message was '{e.Message}'.",
                    cell, feature.Name, key);
            }

        }

        /// <summary>
        /// Assigns a list of import values to a multiple value and reports whether it changed.
        /// Supplier-items binary explicit values take their own path; otherwise the change test
        /// runs first and the values are rewritten only if it reports a change.
        /// </summary>
        private Updated assignValueMultiple(
            FeatureNameLanguageExt featureNameLanguageExt,
            ValueModifiedChecker valueModifiedChecker,
            ValueMultiple valueMultiple,
            string language,
            List<ImportValue> importValueList,
            IFeature feature,
            SelectableFeatureContainer selectableFeatureContainer,
            Cell cell, CommonImportKey key,
            List<ValueSingle> modifiedValueSingles,
            out BinaryOperationContainer binaryOperationContainer)
        {
            Updated result;
            // For these binary explicit features the override receives the values and fills the
            // operation container itself.
            if (_importKind == ImportKind.SupplierItems && feature.DataType.IsBinaryDataType() && !feature.SelectValues)
            {
                result = assignExplicitBinaryValueMultipleForSupplierItems(
                    valueModifiedChecker,
                    valueMultiple,
                    feature,
                    importValueList,
                    cell,
                    modifiedValueSingles,
                    out binaryOperationContainer);
            }
            else
            {
                binaryOperationContainer = new BinaryOperationContainer();
                // Order matters only when overwriting a sortable feature. Example: existing A, B
                // and imported B, A give an ordered comparison under Overwrite, an unordered one
                // under Merge.
                OrderCompareKind orderCompareKind = _settings.MultiValueHandling == MultiValueHandling.Overwrite && feature.Sortable
                ? OrderCompareKind.OrderedCompareValueOnly : OrderCompareKind.UnorderedCompareValueOnly;

                if (feature.SelectValues)
                {
                    // Duplicates are rejected before any item id is looked up or created.
                    throwIfDuplicateImportValue(importValueList, feature, cell, key);

                    // With an id designator or hierarchy the comparison is done on resolved item
                    // ids, and resolving may already create items.
                    if (featureNameLanguageExt.HasIdDesignator || feature.AllowHierarchy)
                    {
                        DistinctList<int> itemIds = getItemIdsForSelectableValuesCreatingItemIfAllowed(
                            featureNameLanguageExt,
                            language,
                            importValueList,
                            selectableFeatureContainer,                            
                            feature,
                            cell,
                            key);

                        result = valueModifiedChecker.IsSelectableValueMultipleModified(valueMultiple, itemIds, orderCompareKind) ? Updated.Updated : Updated.NotUpdated;
                    }
                    else
                    {
                        // Other selectable values are compared by value, without resolving item
                        // ids.
                        result = valueModifiedChecker.IsExplicitValueMultipleModified(valueMultiple, importValueList, orderCompareKind) ? Updated.Updated : Updated.NotUpdated;
                    }
                }
                else
                {
                    result = valueModifiedChecker.IsExplicitValueMultipleModified(valueMultiple, importValueList, orderCompareKind) ? Updated.Updated : Updated.NotUpdated;
                }

                // Nothing is written unless the comparison found a change.
                if (result == Updated.Updated)
                {
                    int nextSequencePosition;
                    IEnumerable<int> sequencePositions;
                    switch (_settings.MultiValueHandling)
                    {
                        // Overwrite replaces the contents in import order. Example: imported X, Y,
                        // Z on a sortable feature become three singles with sequences 1, 2 and 3.
                        case MultiValueHandling.Overwrite:
                            nextSequencePosition = 1;

                            valueMultiple.Clear();

                            foreach (ImportValue importValue in importValueList)
                            {
                                ValueSingle valueSingle = valueMultiple.AddNew();
                                // Each new single is filled through assignValueSingle with a
                                // one-element list; those it reports updated are added to
                                // modifiedValueSingles.
                                assignValueSingle(
                                    featureNameLanguageExt,
                                    valueModifiedChecker,
                                    feature,
                                    language,
                                    new List<ImportValue> { importValue },
                                    selectableFeatureContainer,
                                    valueSingle,
                                    cell, key,
                                    modifiedValueSingles);
                                if (feature.Sortable)
                                {
                                    valueSingle.Sequence = nextSequencePosition++;
                                }
                            }

                            break;
                        // Merge keeps the existing singles and appends only the import values not
                        // already present.
                        case MultiValueHandling.Merge:
                            sequencePositions = valueMultiple.Where(vs => vs.Sequence != null).Select(vs => vs.Sequence.Value);
                            // The start is computed before any single is added. Example: existing
                            // sequences 2, 5 and one null give 6, so two new values get 6 and 7;
                            // no sequences give 1.
                            nextSequencePosition = sequencePositions.Any() ? sequencePositions.Max() + 1 : 1;
                            foreach (ImportValue importValue in importValueList)
                            {
                                bool importValueFoundInValueSingles;
                                if (feature.SelectValues)
                                {
                                    if (featureNameLanguageExt.HasIdDesignator || feature.AllowHierarchy)
                                    {
                                        int? importItemId = selectableFeatureContainer.GetItemIdCreatingItemIfAllowed(
                                            feature,
                                            language,
                                            Util.GetLookupKind(featureNameLanguageExt),
                                            importValue,
                                            addToLogCurrentPhase,
                                            cell, key);

                                        // A value whose item id resolves to null counts as found
                                        // and so is not added.
                                        importValueFoundInValueSingles = importItemId == null || valueMultiple.Any(vs => valueModifiedChecker.IsSelectableValueSingleEqualTo(vs, (int)importItemId));
                                    }
                                    else
                                    {
                                        // Without an id designator every existing item matching
                                        // the value is looked up, and the value is found when any
                                        // existing single holds one of those items.
                                        List<int> allExistingImportIds = selectableFeatureContainer.GetAllItemIdsForImportValue(feature, language, importValue, cell, key);
                                        importValueFoundInValueSingles = valueMultiple.Any(vs => vs.Item != null && allExistingImportIds.Contains((int)vs.Item));
                                    }
                                }
                                else
                                {
                                    // Explicit values count as found when any existing single is
                                    // equal to the import value.
                                    importValueFoundInValueSingles = valueMultiple.Any(vs => valueModifiedChecker.IsExplicitValueSingleEqualTo(vs, importValue));
                                }

                                if (!importValueFoundInValueSingles)
                                {
                                    ValueSingle valueSingle = valueMultiple.AddNew();
                                    assignValueSingle(
                                        featureNameLanguageExt,
                                        valueModifiedChecker,
                                        feature,
                                        language,
                                        new List<ImportValue> { importValue },
                                        selectableFeatureContainer,
                                        valueSingle,
                                        cell, key,
                                        modifiedValueSingles);

                                    if (feature.Sortable)
                                    {
                                        valueSingle.Sequence = nextSequencePosition++;
                                    }
                                }
                            }

                            break;
                        default:
                            throw new PImportInternalException($"Unknown {nameof(MultiValueHandling)} '{_settings.MultiValueHandling}'");
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Fills one value single from the import values, by item id for selectable features or by
        /// value for explicit ones. An updated single is also added to modifiedValueSingles.
        /// </summary>
        protected Updated assignValueSingle(
            FeatureNameLanguageExt featureNameLanguageExt,
            ValueModifiedChecker valueModifiedChecker,
            IFeature feature,
            string language,
            List<ImportValue> importValueList,
            SelectableFeatureContainer selectableFeatureContainer,
            ValueSingle valueSingle,
            Cell cell, CommonImportKey key,
            List<ValueSingle> modifiedValueSingles)
        {
            Updated result = Updated.NotUpdated;
            DataType dataType = feature.DataType;
            if (feature.SelectValues)
            {
                result = assignSelectable(featureNameLanguageExt, valueModifiedChecker, feature, language, importValueList, selectableFeatureContainer, valueSingle, cell, key, result);
            }
            else
            {
                result = assignExplicit(valueModifiedChecker, feature, importValueList, valueSingle, cell, result, dataType);
            }

            if (result == Updated.Updated)
            {
                modifiedValueSingles.Add(valueSingle);
            }

            return result;
        }

        /// <summary>
        /// Assigns at most one selectable value to a single, setting its item id only when it
        /// differs; more than one value throws.
        /// </summary>
        private Updated assignSelectable(FeatureNameLanguageExt featureNameLanguageExt, ValueModifiedChecker valueModifiedChecker, IFeature feature, string language, List<ImportValue> importValueList, SelectableFeatureContainer selectableFeatureContainer, ValueSingle valueSingle, Cell cell, CommonImportKey key, Updated result)
        {
            if (importValueList.Count > 1)
            {
                throw new PImportMultipleValuesCannotBeImportedIntoSingleValue($"The multiple values {importValueList.ToDisplay()} cannot be imported into the non-multi value, selectable feature '{feature.Name}'.", cell, feature.Name);
            }

            // With an id designator or hierarchy the item id is resolved first, possibly creating
            // an item, and then compared with the single's item.
            if (featureNameLanguageExt.HasIdDesignator || feature.AllowHierarchy)
            {
                int? importItemId = getItemIdCreatingItemIfAllowed(
                    featureNameLanguageExt,
                    language,
                    importValueList,
                    selectableFeatureContainer,                    
                    feature,
                    cell,
                    key);
                // A null id, from an ignored unknown value, leaves the single untouched.
                if (importItemId != null && valueModifiedChecker.IsSelectableValueSingleModified(valueSingle, (int)importItemId))
                {
                    valueSingle.Item = importItemId;
                    result = Updated.Updated;
                }
            }
            else
            {
                // Otherwise the value is compared first and the item id is resolved only when it
                // differs, so an unchanged value triggers no lookup or creation.
                ImportValue importItemImportValue = importValueList.Single();
                if (valueModifiedChecker.IsExplicitValueSingleModified(valueSingle, importItemImportValue))
                {
                    int? importItemId = getItemIdCreatingItemIfAllowed(
                        featureNameLanguageExt,
                        language,
                        importValueList,
                        selectableFeatureContainer,
                        feature,                        
                        cell,
                        key);
                    if (importItemId != null)
                    {
                        valueSingle.Item = importItemId;
                        result = Updated.Updated;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Assigns exactly one explicit value. Non-binary values copy Default when changed; binary
        /// values go to the abstract method. An over-long value is turned into an import exception
        /// for the cell.
        /// </summary>
        private Updated assignExplicit(ValueModifiedChecker valueModifiedChecker, IFeature feature, List<ImportValue> importValueList, ValueSingle valueSingle, Cell cell, Updated result, DataType dataType)
        {
            try
            {
                ImportValue importValue = getImportValueForExplicitValueSingle(importValueList, feature.Name, cell);
                if (!dataType.IsBinaryDataType())
                {
                    if (valueModifiedChecker.IsExplicitValueSingleModified(valueSingle, importValue))
                    {
                        valueSingle.Default = importValue.Default;
                        result = Updated.Updated;
                    }
                }
                else
                {
                    result = assignExplicitBinaryValueSingle(valueModifiedChecker, feature, importValue, valueSingle);
                }

                return result;
            }
            catch (InvalidSpecValueException e)
            {
                // The handler returns the exception and it is thrown here.
                throw handleInvalidSpecValueException(e, valueSingle, cell);
            }
        }

        /// <summary>
        /// Returns false in this base class; derived importers may override it.
        /// </summary>
        protected virtual bool shouldBinaryFeaturesBeIgnored()
        {
            return false;
        }

        /// <summary>
        /// assignValueMultiple calls this only when _importKind is SupplierItems; this base version
        /// throws, so an importer of that kind must override it.
        /// </summary>
        protected virtual Updated assignExplicitBinaryValueMultipleForSupplierItems(
            ValueModifiedChecker valueModifiedChecker,
            ValueMultiple valueMultiple,
            IFeature feature,
            List<ImportValue> importValueList,
            Cell cell,
            List<ValueSingle> modifiedValueSingles,
            out BinaryOperationContainer binaryOperationContainer)
        {
            throw new Exception("Called for importer not being the SupplierItems-importer!");
        }

        protected void assignBinaryIdAndFileNameToValueSingle(ValueSingle valueSingle, string fileName, Guid binaryId)
        {            
            // The value stores the binary's id, while the file name is kept in String.
            valueSingle.Default = binaryId;
            // file name has a . and an extension, but the string must 'naturally' be without _extension:
            valueSingle.String = Path.GetFileNameWithoutExtension(fileName);
        }

        /// <summary>
        /// Returns, rather than throws, an import exception for an over-long value; binary features
        /// get a file-name message and others a string message, each quoting the first 20
        /// characters and the length.
        /// </summary>
        protected Exception handleInvalidSpecValueException(InvalidSpecValueException exception, ValueSingle valueSingle, Cell cell)
        {
            string featureName = valueSingle.Feature.Name;
            if (valueSingle.Feature.DataType.IsBinaryDataType())
            {
                return new PImportFileNameTooLong($"The filename beginning '{exception.SpecValue.Substring(0, 20)}...' contains {exception.SpecValue.Length} characters,\r\n" +
                    $"which is more than the 255 characters maximum allowed for the string feature {featureName}.\r\n" +
                    $"Please change filename", cell, featureName);
            }

            return new PImportStringTooLong($"The string value beginning with '{exception.SpecValue.Substring(0, 20)}...' contains {exception.SpecValue.Length} characters,\r\n" +
                $"which is more than the 255 characters maximum allowed for the string feature {featureName}.\r\n" +
                $"Consider switching to a Text-feature.", cell, featureName);
        }

        /// <summary>
        /// Returns the single import value for a non-multi feature; a list of two values, or an
        /// empty one, throws with the values joined by ";".
        /// </summary>
        protected ImportValue getImportValueForExplicitValueSingle(List<ImportValue> importValueList, string featureName, Cell cell)
        {
            if (importValueList.Count != 1)
            {
                throw new PImportMultipleValuesCannotBeImportedIntoSingleValue(
                    $"The multiple values \'{String.Join(";", importValueList)}\' cannot be imported to the non-multivalue feature '{featureName}'.",
                    cell, featureName);
            }

            var importValue = importValueList.First();
            return importValue;
        }

        /// <summary>
        /// Uploads the container's binaries in the given transaction and logs the upload
        /// statistics. A null container uploads nothing and is logged with 0 files and 0 bytes.
        /// </summary>
        protected void uploadBinaries(ZipBinaryContainer binaryContainer, IBinaries binaries, IDbTransaction trans)
        {
            binaryContainer?.UploadBinaries(binaries, trans);

            int noOfBinaries = binaryContainer?.NoOfFiles(ZipFileKind.ToUpload) ?? 0;
            long sumSizeOfBinaries = binaryContainer?.NoOfBytes(ZipFileKind.ToUpload) ?? 0;

            BaseStatEntry baseStatEntry = _statistics.CheckPoint_UploadBinaries(noOfBinaries, sumSizeOfBinaries);
            addStatsToLog(baseStatEntry);
        }

        /// <summary>
        /// Writes one statistics entry to the log; it does nothing when there is no log or no
        /// entry.
        /// </summary>
        protected void addStatsToLog(BaseStatEntry baseStatEntry, ImportPass importPass = ImportPass.Normal)
        {
            if (_log != null && baseStatEntry != null)
            {
                string swInfoString;
                LogLevel logLevel;
                Exception exception;
                if (baseStatEntry is CompletedEntry completedEntry)
                {
                    swInfoString = completedEntry.ToLogInfoString();
                    // A completed entry is logged as an Error when it caught an exception,
                    // otherwise as Info.
                    logLevel = completedEntry.ExceptionCaught == null ? LogLevel.Info : LogLevel.Error;
                    exception = completedEntry.ExceptionCaught;
                }
                else
                {
                    // Entries from the base identity pass are written as indented subphases,
                    // others as completed phases.
                    swInfoString = importPass == ImportPass.BaseIdentityInherentFeatures
                        ? String.Format(" - Subphase {0} completed - {1}", baseStatEntry.ImportPhase, baseStatEntry.ToLogInfoString())
                        : String.Format("Phase {0} completed - {1}", baseStatEntry.ImportPhase, baseStatEntry.ToLogInfoString());
                    logLevel = LogLevel.Info;
                    exception = null;
                }

                addToLog(logLevel, baseStatEntry.ImportPhase, swInfoString, baseStatEntry.Duration, exception);
            }
        }

        /// <summary>
        /// Every entry is stamped with UTC time and the session id; warnings are counted before the
        /// null check, so they are counted even without a log.
        /// </summary>
        protected void addToLog(LogLevel logLevel, ImportPhase importPhase, string message, TimeSpan? duration = null, Exception exception = null)
        {
            if (logLevel == LogLevel.Warning)
            {
                noOfWarnings++;
            }
            if (_log != null)
            {
                _log.Log(_sessionId, logLevel, importPhase, DateTime.UtcNow, duration, message, exception);
            }
        }

        /// <summary>
        /// Logs under the current phase with a prefix naming the key and cell. Example: key K and a
        /// cell give "[Key K - Cell ...] message"; neither gives " - message".
        /// </summary>
        protected void addToLogCurrentPhase(LogLevel logLevel, string message, CommonImportKey key, Cell cell)
        {
            var stringList = new List<string>();
            if (key != null)
            {
                stringList.Add($"Key {key}");
            }

            if (cell != null)
            {
                // When the row lookup is set, the Excel position is shown alongside the DataTable
                // cell.
                var excelCell = _excelRowLookup?.ConvertDataTableCellToExcelCell(cell);
                stringList.Add($"Cell {CellOutputHelper.OutputCellPair(new CellPair(cell, excelCell))}");
            }

            var prefix = stringList.Any() ? $"[{String.Join(" - ", stringList)}] " : " - ";
            addToLog(logLevel, _importPhase, prefix + message);
        }

        /// <summary>
        /// Sets the importing phase.
        /// </summary>
        /// <param name="importPhase">The current phase we are importing.</param>
        protected void applyImportPhase(ImportPhase importPhase)
        {
            // Only stores the phase; addToLogCurrentPhase reads it, and addToLog callers pass
            // their own phase.
            _importPhase = importPhase;
        }
    }
}
