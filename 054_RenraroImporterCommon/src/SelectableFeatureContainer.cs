/*
 * Registers one SelectableValueSingleContainer per feature and sends item-id lookups to the right
 * one. The import options and delegates passed to the constructor are shared and handed to every
 * container. A lookup feature whose ID differs from its BaseFeatureID is first swapped for a bare
 * Feature built from the cached base. The lookup then runs in the container registered under that
 * base. So containers must be added, keyed by base feature, before GetItemIdCreatingItemIfAllowed
 * or GetAllItemIdsForImportValue is called. Staged import values are rejected before any lookup,
 * and the count properties sum or filter across the registered containers.
 */
using Pims.Api;
using Renraro.Model.ImporterCommon;
using System.Collections.Generic;
using System.Collections;
using System;
using Renraro.Model;
using Renraro.Model.Properties;
using Renraro.Model.Resources;
using Pims.Dal;
using Renraro.Model.ImporterStandardItems;
using System.Linq;

namespace Renraro.ImporterCommon {

    public class SelectableFeatureContainer : IEnumerable<IFeature> {
        private readonly ICFeatures _featureCache;
        /// <summary>
        /// These settings are stored once and passed unchanged to every container created in
        /// AddSelectableValueSingleContainer.
        /// </summary>
        public readonly ImportPass _importPass;
        public readonly ItemCreationHandling _itemCreationHandling;
        public readonly AmbiguousSelectableValueHandling _ambiguousSelectableValueHandling;
        public readonly ValidationViolationHandling _validationViolationHandling;
        /// <summary>
        /// This id source is not used at registration; it is passed only to
        /// GetItemIdCreatingItemIfAllowed, which the container calls when it may create items.
        /// </summary>
        public readonly Func<int> _getNextId;
        private readonly FeatureValidationDelegate _featureValidationDelegate;
        private readonly ThrowFeatureValidationExceptionDelegate _throwFeatureValidationExceptionDelegate;
        /// <summary>
        /// Keyed with FeatureBaseEqualityComparer, so a freshly built Feature wrapper can find a
        /// registered one.
        /// </summary>
        private Dictionary<IFeature, SelectableValueSingleContainer> dictionary = new Dictionary<IFeature, SelectableValueSingleContainer>(new FeatureBaseEqualityComparer());

        public SelectableFeatureContainer(ICFeatures featureCache, ImportPass importPass, ItemCreationHandling itemCreationHandling, AmbiguousSelectableValueHandling ambiguousSelectableValueHandling, ValidationViolationHandling validationViolationHandling, Func<int> getNextId, FeatureValidationDelegate featureValidationDelegate, ThrowFeatureValidationExceptionDelegate throwFeatureValidationExceptionDelegate) {
            _featureCache = featureCache;
            _importPass = importPass;
            _itemCreationHandling = itemCreationHandling;
            _ambiguousSelectableValueHandling = ambiguousSelectableValueHandling;
            _validationViolationHandling = validationViolationHandling;
            _getNextId = getNextId;
            _featureValidationDelegate = featureValidationDelegate;
            _throwFeatureValidationExceptionDelegate = throwFeatureValidationExceptionDelegate;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if a feature the comparer treats as equal is
        /// already registered.
        /// </summary>
        public void AddSelectableValueSingleContainer(Feature feature, IPTable pTable, SelectableItemsLoadKind loadKind) {
            var selectableValueSingleContainer = new SelectableValueSingleContainer(pTable, feature, loadKind, _importPass, _itemCreationHandling, _ambiguousSelectableValueHandling, _validationViolationHandling, _featureValidationDelegate, _throwFeatureValidationExceptionDelegate);
            dictionary.Add(feature, selectableValueSingleContainer);
        }

        public int? GetItemIdCreatingItemIfAllowed(IFeature feature, string language, LookupKind lookupKind, ImportValue importValue, AddToLogMessageDelegate addLogMessage, Cell cell, CommonImportKey key) {
            // The staged check runs before the container lookup, so a staged value fails even for
            // an unregistered feature.
            throwIfImportValueStaged(importValue);
            IFeature featureToLookup;
            // The lookup runs under the base feature, and featureToLookup is passed on so the
            // container resolves values against the base.
            var selectableValueSingleContainer = getSelectableValueSingleContainer(feature, cell, key, out featureToLookup);
            return selectableValueSingleContainer.GetItemIdCreatingItemIfAllowed(language, lookupKind, importValue, featureToLookup, addLogMessage, cell, key, _getNextId);
        }


        public List<int> GetAllItemIdsForImportValue(IFeature feature, string language, ImportValue importValue, Cell cell, CommonImportKey key) {
            throwIfImportValueStaged(importValue);
            IFeature featureToLookup;
            var selectableValueSingleContainer = getSelectableValueSingleContainer(feature, cell, key, out featureToLookup);
            return selectableValueSingleContainer.GetAllItemIdsForImportValue(importValue, language, featureToLookup);
        }

        private SelectableValueSingleContainer getSelectableValueSingleContainer(IFeature feature, Cell cell, CommonImportKey key, out IFeature featureToLookup) {
            featureToLookup = getFeatureToLookup(feature);
            SelectableValueSingleContainer selectableValueSingleContainer;
            if (!dictionary.TryGetValue(featureToLookup, out selectableValueSingleContainer)) {
                // The message names the feature as passed in, not the base feature that was
                // actually looked up.
                throw new PImportInternalCellException(string.Format("Feature '{0}' not found in {1}.", feature, nameof(SelectableFeatureContainer)), cell, key);
            }
            return selectableValueSingleContainer;
        }

        // either return the feature we have, if not identity, or
        // if feature had identity then return a new feature with no metadata with ID set to baseFeatureId
        private IFeature getFeatureToLookup(IFeature feature) {
            // Example: a feature with ID 7 and BaseFeatureID 3 is replaced by a new Feature
            // wrapping cache entry 3 with an empty list; a feature with ID 3 and BaseFeatureID 3
            // is returned as is.
            if (feature.ID != feature.BaseFeatureID) {
                IFeature newFeature = new Feature(_featureCache.GetByID(feature.BaseFeatureID), new List<string>());
                return newFeature;
            }
            return feature;
        }

        public SelectableImportValueContainer GetImportValueContainerForFeature(ICFeature cFeature, string language) {
            // Wraps the cache feature with an empty list so the comparer finds the registered key.
            // Both indexers throw if the feature or the language is absent.
            var feature = new Feature(cFeature, new List<string>());
            return dictionary[feature][language];
        }

        public SelectableValueSingleContainer GetSelectableValueSingleContainer(IFeature feature) {
            // Unlike the lookup methods above, this does not map to the base feature, so the
            // caller must pass the registered key itself.
            return dictionary[feature];
        }

        public IEnumerator<IFeature> GetEnumerator() {
            return dictionary.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return dictionary.Keys.GetEnumerator();
        }

        public int NoOfFeatures {
            get {
                return dictionary.Count;
            }
        }

        public int NoOfFeaturesAllItemsRead {
            get {
                // Features with any load kind other than these two appear in neither count, so the
                // two counts need not add up to NoOfFeatures.
                return dictionary.Values.Count(svc => svc.LoadKind == SelectableItemsLoadKind.LoadAllItems);
            }
        }

        public int NoOfFeaturesOnlyAddressedRead {
            get {
                return dictionary.Values.Count(svc => svc.LoadKind == SelectableItemsLoadKind.LoadOnlyItemsForBaseValues);
            }
        }

        public int NoOfItems {
            get {
                // Summed across containers each time it is read; nothing is cached.
                return dictionary.Values.Select(svc => svc.NoOfItems).Sum();
            }
        }

        public int NoOfValues {
            get {
                return dictionary.Values.Select(svc => svc.NoOfValues).Sum();
            }
        }

        public override string ToString() {
            return string.Format("Features: {0} - Read Items/Values: {1}/{2}", NoOfFeatures, NoOfItems, NoOfValues);
        }

        public void throwIfImportValueStaged(ImportValue importValue) {
            // Throws a plain Exception, so callers cannot catch it separately from other failures
            // by type.
            if (importValue.IsStaged) {
                throw new Exception("It was not expected to have a staged ImportValue here");
            }                     
        }
    }
}
