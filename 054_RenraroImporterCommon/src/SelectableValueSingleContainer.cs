/*
 * Groups the rows of one selectable feature's table by language variant, keeping one value
 * container per variant key, and resolves import values to item ids against those containers. The
 * constructor walks every row, requires a single data type, and stores each row's value under each
 * of its variants, or under a fallback key when the row has none; rows whose value cannot be
 * converted are recorded by item id only. Afterwards callers look up ids by value or by id, and
 * new values enter only through GetItemIdCreatingItemIfAllowed. What happens there depends on the
 * creation, ambiguity and validation handling options passed at construction. A null or empty
 * language always maps to the same fallback key used for rows without variants.
 */
using Renraro.CommonImportExport;
using Renraro.Lib;
using Renraro.Model;
using Renraro.Model.ImporterCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using Pims.Api;
using Pims.Dal;
using Renraro.Model.ImporterStandardItems;

namespace Renraro.ImporterCommon {
    /// <summary>
    /// An object of this class holds all loaded values for a selectable item whether string, lookup or multilookup
    /// </summary>
    public class SelectableValueSingleContainer : IEnumerable<string> {
        public readonly IPTable PTable;
        private readonly Feature _feature;
        public readonly SelectableItemsLoadKind LoadKind;
        private readonly ImportPass _importPass;
        private readonly ItemCreationHandling _itemCreationHandling;
        private readonly AmbiguousSelectableValueHandling _ambiguousSelectableValueHandling;
        private readonly ValidationViolationHandling _validationViolationHandling;
        /// <summary>
        /// Called with the values to check when a missing value is about to be created. It returns
        /// a validation state and, through out parameters, an error message and a display text of
        /// the offending value.
        /// </summary>
        private readonly FeatureValidationDelegate _featureValidationDelegate;
        /// <summary>
        /// Invoked when validation fails and the handling is Fail; its result is not checked, so
        /// creation is skipped if it returns.
        /// </summary>
        private readonly ThrowFeatureValidationExceptionDelegate _throwFeatureValidationExceptionDelegate;

        public SelectableValueSingleContainer(IPTable pTable, Feature feature,
                                               SelectableItemsLoadKind loadKind, ImportPass importPass,
                                               ItemCreationHandling itemCreationHandling,
                                               AmbiguousSelectableValueHandling ambiguousSelectableValueHandling,
                                               ValidationViolationHandling validationViolationHandling,
                                               FeatureValidationDelegate featureValidationDelegate,
                                               ThrowFeatureValidationExceptionDelegate throwFeatureValidationExceptionDelegate) {
            PTable = pTable;
            _feature = feature;
            LoadKind = loadKind;
            _importPass = importPass;
            _itemCreationHandling = itemCreationHandling;
            _ambiguousSelectableValueHandling = ambiguousSelectableValueHandling;
            _validationViolationHandling = validationViolationHandling;
            _featureValidationDelegate = featureValidationDelegate;
            _throwFeatureValidationExceptionDelegate = throwFeatureValidationExceptionDelegate;
            // One converter serves all rows; it turns a row's stored base value for one variant
            // into an import value.
            ImportValueFromBaseValueConverter importValueFromBaseValueConverter = new ImportValueFromBaseValueConverter();
            var rows = PTable.Rows;
            var dataType = _feature.DataType;
            foreach (PRow row in rows) {
                // Every row must share the feature's data type, because one equality comparer per
                // language is built from that type; a mismatch aborts construction.
                if (row.FeatureBase.DataType != dataType) {
                    throw new PImportInternalCellException($"Mixed feature datatypes. DataTypes mixed were '{dataType}' and '{row.FeatureBase.DataType}' for feature '{_feature.Name}'.");
                }
                var variants = row.FeatureValue.GetVariants().ToList();
                // Rows without variants are filed under the same fallback key that null or empty
                // languages map to later, so unlocalised values stay reachable.
                if (!variants.Any()) {
                    variants.Add("NoLanguage");
                }

                foreach (var variant in variants) {
                    // A row with variants "en" and "de" lands in two containers. The dictionary
                    // ignores case, so "EN" and "en" share one container.
                    SelectableImportValueContainer selectableImportValueContainer = addOrGetImportValueContainer(dataType, variant,
                                                                                                                 row.FeatureBase.GetMultiValueHierarchyKind());
                    ImportValue ivNoLanguage = importValueFromBaseValueConverter.GetImportValueFromBaseValueOnRow(row, variant);
                    if (ivNoLanguage != null) {
                        selectableImportValueContainer.StoreImportValueInContainer(ivNoLanguage);
                    } else {
                        selectableImportValueContainer.AddOnlyItemId(row.ItemID);
                    }
                }
            }
            // This counts rows, not values: a row with two variants counts once here but adds a
            // value to each of two containers.
            NoOfItems = rows.Count;
        }

        public int NoOfItems { get; }

        public int NoOfValues {
            // Sums across all language containers. For example, 3 values under "en" and 4 under
            // "de" give 7.
            get { return dictionary.Values.Select(svc => svc.NoOfValues).Sum(); }
        }

        // For now this is the only case of grand child hierarchy, i.e. a string feature with different values per language
        private SelectableImportValueContainer addOrGetImportValueContainer(DataType dataType, string language, MultiValueHierarchyKind multiValueHierarchyKind) {
            if (!dictionary.ContainsKey(language)) {
                dictionary.Add(language, new SelectableImportValueContainer(multiValueHierarchyKind,
                                                                       new SelectableImportValueEqualityComparer(dataType, HierarchyBehaviorCompare.Compare)));
            }
            return dictionary[language];
        }

        public List<int> GetAllItemIdsForImportValue(ImportValue importValue, string language, IFeatureBase featureBase) {
            // The feature passed here only shapes a container created on the fly; an unknown
            // language yields an empty list rather than an error.
            return addOrGetImportValueContainer(featureBase.DataType, converToNoLanguageIfNeeded(language), featureBase.GetMultiValueHierarchyKind()).GetAllItemIdsForImportValue(importValue);
        }

        public List<int> GetAllItemIds(string language, IFeatureBase featureBase) {
            return addOrGetImportValueContainer(featureBase.DataType, converToNoLanguageIfNeeded(language), featureBase.GetMultiValueHierarchyKind())
                .GetAllItemsIds();
        }

        /// <summary>
        ///  This method will lookup the item id for a certain import value - creating the value according to rules for the feature in question if needed
        ///  This method is the only place where the container will be updated with new values
        /// </summary>
        /// <param name="importValue">If import value is selectable (Selectable) and the lookupMode is ById then the Item is looked up directly and value ignored, otherwise ignored</param>
        public int? GetItemIdCreatingItemIfAllowed(string language, LookupKind lookupKind,
                                                   ImportValue importValue,
                                                   IFeatureBase featureBase,
                                                   AddToLogMessageDelegate addToLogMessage,
                                                   Cell cell,
                                                   CommonImportKey key, Func<int> getNextItemId) {
            // Null or empty languages resolve to the fallback key, so unlocalised lookups hit the
            // rows stored without variants.
            var convertedLanguage = converToNoLanguageIfNeeded(language);
            SelectableImportValueContainer selectableImportValueContainer = addOrGetImportValueContainer(featureBase.DataType, convertedLanguage, featureBase.GetMultiValueHierarchyKind());

            int? newItemId;
            switch (lookupKind) {
                case LookupKind.ByValue:
                    // By value: an existing value resolves to an id; otherwise the creation
                    // handling decides between creating, ignoring and failing.
                    if (selectableImportValueContainer.ContainsImportValue(importValue)) {
                        GetItemIdIssues issues;
                        try {
                            newItemId = selectableImportValueContainer.GetItemId(importValue, out issues);
                        } catch (PImportAmbiguousValueInParentChainInternal ambiguousValueException) {
                            // The internal exception is rethrown with the cell attached so the
                            // error can be reported against the source cell.
                            throw new PImportAmbiguousValueInParentChain(ambiguousValueException.Message, cell);
                        }
                        if (issues.HasFlag(GetItemIdIssues.AmbiguousValue)) {
                            // Hierarchical values cannot be resolved consistently when ambiguous,
                            // so they throw whatever ambiguity handling is configured.
                            if (selectableImportValueContainer.IsHierarchical) {
                                throw new PImportAmbiguousValueInParentChain($"Value {importValue.ToDisplay(Quotes.No)} has an ambiguous value in parent chain!", cell);
                            }
                            var allItemIds = selectableImportValueContainer.GetAllItemIdsForImportValue(importValue);
                            string log = $"Value {importValue} of feature {featureBase.Name} is ambiguous in the database. {allItemIds.Count} items had that value.";
                            switch (_ambiguousSelectableValueHandling) {
                                case AmbiguousSelectableValueHandling.AssignRandomButConsistentItemId:
                                    // Keeps the id GetItemId returned; the log text names the
                                    // first id of the full list for that value.
                                    log += $" Item Id assigned {allItemIds.First()} to item with key {key}.";
                                    addToLogMessage(LogLevel.Warning,log, key,cell);
                                    break;
                                case AmbiguousSelectableValueHandling.AssignNullItemId:
                                    log += $" No value assigned to item with key {key}.";
                                    addToLogMessage(LogLevel.Warning, log, key, cell);
                                    newItemId = null;
                                    break;
                                case AmbiguousSelectableValueHandling.FailImport:
                                    throw new PImportAmbiguousSelectableValue(log, cell, featureBase.Name);
                                default:
                                    throw new Exception($"Unknown {nameof(AmbiguousSelectableValueHandling)} '{_ambiguousSelectableValueHandling}'");
                            }
                        }
                    } else {
                        switch (_itemCreationHandling) {
                            // Validation may be skipped entirely, depending on the feature,
                            // BaseKind.IsBase and the violation handling; then the value is
                            // created unchecked.
                            case ItemCreationHandling.Create: {
                                    bool doCreate = FeatureValidationUtil.SkipValidation(featureBase, BaseKind.IsBase, _validationViolationHandling);
                                    if (!doCreate) {
                                        // Hierarchical values validate only the path elements the
                                        // container reports as remaining, not the whole path.
                                        var importValuesToValidate = getImportValuesToValidate(selectableImportValueContainer, importValue);
                                        var stateOfValidation = _featureValidationDelegate(importValuesToValidate, featureBase, BaseKind.IsBase, out var errorMessage, out var whymsg);
                                        switch (stateOfValidation) {
                                            case StateOfValidation.Ok:
                                            // A text that is too long still counts as valid for
                                            // creation here.
                                            case StateOfValidation.BreaksTextLengthRestriction: {
                                                    doCreate = true;
                                                    }
                                                    break;
                                            case StateOfValidation.InvalidValueForFeature: {
                                                    if (_validationViolationHandling == Model.ImporterStandardItems.ValidationViolationHandling.Fail) {
                                                        _throwFeatureValidationExceptionDelegate(errorMessage, featureBase, cell, key);
                                                    } else if (_validationViolationHandling == Model.ImporterStandardItems.ValidationViolationHandling.Warn) {
                                                        addToLogMessage(LogLevel.Warning, $"Value {whymsg} of feature {featureBase.Name} does not validate and is hereby ignored.", key, cell);
                                                    }

                                                    // Only the Nothing handling creates a value that
                                                    // failed validation; Warn logs and skips it, and
                                                    // Fail skips it if the throw delegate returns.
                                                    doCreate = _validationViolationHandling == Model.ImporterStandardItems.ValidationViolationHandling.Nothing ? true : false;
                                                    }
                                                    break;
                                            default:
                                                throw new PImportInternalCellException($"Unknown {stateOfValidation}.", cell);
                                        }
                                    }
                                    if (doCreate) {
                                        // After creation the new id is read back from the import
                                        // value itself: the leaf row's id for hierarchical values,
                                        // otherwise the row id.
                                        selectableImportValueContainer.CreateAndAddSelectableImportValue(importValue, getNextItemId);
                                        newItemId = importValue.IsHierarchical ? importValue.HierarchicalLeafRowItemId : importValue.RowItemId;
                                    } else {
                                        newItemId = null;
                                    }
                                    break;
                                }
                            case ItemCreationHandling.Ignore: {
                                    // The pass decides the wording: in the depending-level pass
                                    // the value is missing from the feature's items, otherwise no
                                    // item of the base feature carries it.
                                    if (_importPass == ImportPass.CreateAndReferenceInDependingLevel) {
                                        addToLogMessage(LogLevel.Warning, $"Value {importValue.ToDisplay(Quotes.No)} does not exist as an item value of feature {featureBase.Name} and is ignored", key, cell);
                                    }
                                    else {
                                        addToLogMessage(LogLevel.Warning, $"No item for base-feature {_feature.Name} exists having value {importValue.ToDisplay(Quotes.No)}. This value will be is ignored", key, cell);
                                    }
                                }
                                // Ignore always yields no id, after the warning above.
                                newItemId = null;
                                break;
                            case ItemCreationHandling.Fail: {
                                    // Same pass split as for Ignore, but the mismatch is fatal and
                                    // names the feature.
                                    if (_importPass == ImportPass.CreateAndReferenceInDependingLevel) {
                                        throw new PImportImportingToNotExistingSelectableValue($"The selectable feature '{_feature.Name}' has no item with value {importValue.ToDisplay(Quotes.No)} in database.", cell, featureBase.Name);
                                    }
                                    throw new PImportImportingToNotExistingSelectableValue($"There is no item for basefeature '{_feature.Name}' that has the value {importValue.ToDisplay(Quotes.No)} in neither database nor import-file", cell, featureBase.Name);
                                }
                            default:
                                throw new Exception($"Unknown {nameof(ItemCreationHandling)} '{_itemCreationHandling}'");
                        }
                    }
                    break;
                case LookupKind.ById: {
                        // By id the value's text is ignored; the import value must already carry a
                        // selectable item id.
                        if (importValue.IsSelectable) {
                            int itemId = importValue.Item;
                            // An id already known to the container, including rows stored by id
                            // only, is returned unchanged.
                            if (selectableImportValueContainer.ContainsId(itemId)) {
                                newItemId = itemId;
                            } else {
                                switch (_itemCreationHandling) {
                                    case ItemCreationHandling.Ignore: {
                                            newItemId = null;
                                        }
                                        break;
                                    case ItemCreationHandling.Create:
                                    // An item cannot be created for a given id, so Create behaves
                                    // like Fail here.
                                    case ItemCreationHandling.Fail: {
                                            throw new PImportImportingToNotExistingItemIdOrWrongType($"The selectable feature '{_feature.Name}' has no item with id '{itemId}' in database.\r\n" + "Or item is of a different feature-type or you do not have access to it.", cell, featureBase.Name);
                                        }
                                    default:
                                        throw new Exception($"Unknown {nameof(ItemCreationHandling)} '{_itemCreationHandling}'");
                                }
                            }
                        } else {
                            // A non-selectable value has no item id to look up, which the caller
                            // must prevent.
                            throw new PImportInternalCellException("Item id must be assigned when looking up by id.", cell);
                        }
                    }

                    break;
                default:
                    throw new Exception($"Unknown {nameof(LookupKind)} '{lookupKind}'");
            }
            // Null means the cell gets no reference, whether from ambiguity handling, a skipped
            // creation or an ignored missing value.
            return newItemId;
        }

        private List<ImportValue> getImportValuesToValidate(SelectableImportValueContainer selectableImportValueContainer, ImportValue importValue) {
            List<ImportValue> importValuesToValidate;
            // For a hierarchical value only the path elements returned by
            // GetRemaindingPathElements are checked; a flat value is checked alone.
            if (importValue.IsHierarchical) {
                importValuesToValidate = selectableImportValueContainer.GetRemaindingPathElements(importValue);
            } else {
                importValuesToValidate = new List<ImportValue>{importValue};
            }
            return importValuesToValidate;
        }

        #region "Others"
        /// <summary>
        /// Keys are language variants compared without regard to case, plus the fallback key for
        /// rows without variants.
        /// </summary>
        private readonly Dictionary<string, SelectableImportValueContainer> dictionary = new Dictionary<string, SelectableImportValueContainer>(StringComparer.OrdinalIgnoreCase);


        /// <summary>
        /// Enumerates language keys, including any empty containers added by earlier lookups for
        /// unknown languages.
        /// </summary>
        public IEnumerator<string> GetEnumerator() { return dictionary.Keys.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return dictionary.Keys.GetEnumerator(); }

        public SelectableImportValueContainer this[string language] {
            get {
                // Unlike the lookup methods, the indexer does not create containers, so an unknown
                // language throws KeyNotFoundException.
                return dictionary[converToNoLanguageIfNeeded(language)];
            }
        }

        private string converToNoLanguageIfNeeded(string language) {
            // Both null and "" map to the fallback key; any other text, even whitespace, is used
            // as given.
            return string.IsNullOrEmpty(language) ? "NoLanguage" : language;
        }
        #endregion
    }
}
