/*
 * Holds, per feature, a SelectableValueSingleContainer that resolves a selectable value to its
 * item id, and sums their counts. Containers are registered first with
 * AddSelectableValueSingleContainer; GetItemId then looks features up by ID, using the shared
 * featureCache to reach base features.
 */
using Renraro.Model;
using Renraro.Lib;
using Renraro.Model.SupplierPortal;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Renraro.Lib.Extensions;
using Pims.Api;
using Pims.Dal;

namespace Renraro.ImporterPTableBased
{
    public class SelectableFeatureContainer
    {
        readonly ICFeatures featureCache;

        public SelectableFeatureContainer(ICFeatures featureCache)
        {
            this.featureCache = featureCache;
        }

        /// <summary>
        /// Keyed by feature ID through FeatureBaseEqualityComparer, so any instance with the same
        /// ID finds the entry.
        /// </summary>
        private Dictionary<IFeatureBase, SelectableValueSingleContainer> dictionary =
                new Dictionary<IFeatureBase, SelectableValueSingleContainer>(new FeatureBaseEqualityComparer());

        /// <summary>
        /// Dictionary.Add throws if a container was already registered for a feature with the same
        /// ID.
        /// </summary>
        public void AddSelectableValueSingleContainer(Feature feature, SelectableValueSingleContainer selectableValueSingleContainer)
        {
            this.dictionary.Add(feature, selectableValueSingleContainer);
        }
        

        /// <summary>
        /// A feature whose ID differs from its BaseFeatureID is redirected to the base feature from
        /// the cache, while feature.Name is still passed on. A missing container or a null item id
        /// raises PImportInternalException carrying cell and key, so callers get either an id or an
        /// exception.
        /// </summary>
        public int GetItemId(IFeatureBase feature, string language, object value, Cell cell, SupplierCompoundKey key)
        {
            // If the Base Channel Feature is referenced (e.g., when checking status in the Supplier Item), then we use the Feature that it copies.
            var featureBase = feature.ID != feature.BaseFeatureID ? featureCache.GetByID(feature.BaseFeatureID) : feature;
            if (!dictionary.ContainsKey(featureBase))
            {
                throw new PImportInternalException(
                    $"Feature value for feature '{feature}' not found in {nameof(SelectableFeatureContainer)}.", cell, key);
            }
            var itemId = dictionary[featureBase].GetItemId(language, value, feature.Name, cell);

            if (!itemId.HasValue)
            {
                throw new PImportInternalException(
                    $"Item id for feature '{feature}' and value '{value}' was found to be null in {nameof(SelectableFeatureContainer)}.", cell, key);
            }

            return itemId.Value;
        }

        public int NoOfFeatures
        {
            get
            {
                return dictionary.Count;
            }
        }

        public int NoOfItems
        {
            get
            {
                return dictionary.Values.Select(svc => svc.NoOfItems).Sum();
            }
        }

        public int NoOfValues
        {
            get
            {
                return dictionary.Values.Select(svc => svc.NoOfValues).Sum();
            }
        }
    }
}
