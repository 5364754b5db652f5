/*
 * Groups feature-name/language entries under their base feature, which it finds through the
 * feature cache. For each base feature it keeps the raw entries and a list of the non-empty
 * languages, without duplicates when compared case-insensitively. The constructor fills both
 * dictionaries from the same loop, and both use FeatureBaseEqualityComparer as the key comparer,
 * so several names that lead to one base feature share one key. Enumeration returns those base
 * features. The two getters use the dictionary indexer, so they throw KeyNotFoundException for a
 * feature that was never added. FeatureUtil holds the static helpers that find base features and
 * compare features.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Renraro.Model;
using Renraro.Model.ImporterExporterCommon;
using Pims.Api;
using Pims.Dal;

namespace Renraro.ImporterCommon {
    public class BaseFeatureNamesWithLanguagesContainer : IEnumerable<IFeatureBase> {
        /// <summary>
        /// Raw entries for each base feature, in input order; duplicate entries are kept.
        /// </summary>
        private readonly Dictionary<IFeatureBase, List<FeatureNameLanguageExt>> featureDictionary;
        /// <summary>
        /// Distinct non-empty languages for each base feature; the list is empty when only null or
        /// empty languages were seen.
        /// </summary>
        private readonly Dictionary<IFeatureBase, List<string>> dictionary;

        public BaseFeatureNamesWithLanguagesContainer(ICFeatures featureCache, IEnumerable<FeatureNameLanguageExt> selectableFeatureNameLanguages)
        {
            featureDictionary = new Dictionary<IFeatureBase, List<FeatureNameLanguageExt>>(new FeatureBaseEqualityComparer());
            dictionary = new Dictionary<IFeatureBase, List<string>>(new FeatureBaseEqualityComparer());
            foreach (var featureNameLanguage in selectableFeatureNameLanguages) {
                featureCache.GetCFeatureByNameOrId(featureNameLanguage.Name);
                // Derived names collapse here: two features with the same BaseFeatureID both
                // resolve to that base and land under one key.
                var baseFeature = FeatureUtil.GetBaseFeature(featureCache, featureNameLanguage.Name);
                var featureName = baseFeature.Name;
                var language = featureNameLanguage.Language;
                // Both adds run for every entry, so the two dictionaries always hold the same
                // keys, and GetFeatureNameLanguages works for any feature the enumerator returns.
                addFeatureNameLanguage(baseFeature, featureNameLanguage);
                addLanguage(baseFeature, language);
            }
        }

        private void addFeatureNameLanguage(ICFeature baseFeature, FeatureNameLanguageExt featurefeatureNameLanguage) {
            if (!featureDictionary.ContainsKey(baseFeature)) {
                featureDictionary.Add(baseFeature, new List<FeatureNameLanguageExt>());
            }
            featureDictionary[baseFeature].Add(featurefeatureNameLanguage);
        }

        private void addLanguage(IFeatureBase baseFeature, string language) {
            if (!dictionary.ContainsKey(baseFeature)) {
                // The key is created even when the language is empty, so the feature is still
                // enumerated and GetLanguages returns an empty list.
                var list = string.IsNullOrEmpty(language) ? new List<string>() : new List<string> { language };
                dictionary.Add(baseFeature, list);
            } else {
                var list = dictionary[baseFeature];
                // Case-insensitive check: with "en" then "EN", the second is skipped and the first
                // spelling stays.
                if (!string.IsNullOrEmpty(language) && !list.Any(l => string.Equals(l, language, StringComparison.OrdinalIgnoreCase))) {
                    dictionary[baseFeature].Add(language);
                }
            }
        }

        public List<FeatureNameLanguageExt> GetFeatureNameLanguages(IFeatureBase baseFeature) {
            return featureDictionary[baseFeature];
        }
        public List<string> GetLanguages(IFeatureBase baseFeature) {
            return dictionary[baseFeature];
        }

        public IEnumerator<IFeatureBase> GetEnumerator() {
            // Enumerates the language dictionary's keys; featureDictionary has the same set, so
            // either would do.
            return dictionary.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return dictionary.Keys.GetEnumerator();
        }
    }

    public static class FeatureUtil {
        public static ICFeature GetBaseFeature(ICFeatures featureCache, string featureName) {
            var feature = featureCache.GetCFeatureByNameOrId(featureName);
            // Only one hop: a feature whose ID equals its BaseFeatureID is its own base, otherwise
            // the cache entry for BaseFeatureID is returned as is.
            feature = feature.ID == feature.BaseFeatureID ? feature : featureCache.GetByID(feature.BaseFeatureID);
            return feature;
        }

        public static MultiValueHierarchyKind GetMultiValueHierarchyKind(this IFeatureBase featureBase) {
            // The hierarchy flag passed on is true only when the feature both selects values and
            // allows hierarchy.
            return TypeConversionUtil.GetMultiValueHierarchyKind(featureBase.MultiValues, featureBase.SelectValues && featureBase.AllowHierarchy);
        }

        public static bool IsBaseFeature(IFeatureBase featureToTest, IFeatureBase baseFeature) {
            return featureToTest.ID == baseFeature.ID;
        }

        public static bool IsKeyFeature(IFeatureBase featureToTest, KeyInfo keyInfo) {
            // Matches by name, ignoring case, against the key's feature name; IDs are not
            // compared.
            return string.Equals(featureToTest.Name, keyInfo.FeatureNameLanguageExt.Name, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsFeatureIdentityInheritingFromBase(IFeatureBase featureToTest, IFeatureBase baseFeature) {
            // Example: a feature with ID 7, BaseFeatureID 3 and SelectValues set, tested against
            // base ID 3, gives true; the base itself gives false because the IDs are equal.
            return featureToTest.SelectValues && featureToTest.ID != baseFeature.ID && featureToTest.BaseFeatureID == baseFeature.ID;
        }
    }
}
