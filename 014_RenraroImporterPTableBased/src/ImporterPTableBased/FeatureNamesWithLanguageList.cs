using System;
using System.Linq;
using Renraro.Model;
using Renraro.Lib.HelperClasses;
using Renraro.ImporterPTableBased;
using System.Collections.Generic;
using Pims.Dal;

namespace ImporterPTableBased
{
    /// <summary>
    /// Volatile class that contains a list of FeatureNames + Languages taken from the column definition
    /// The FeatureNames are guaranteed to be baseFeatureNames.
    /// </summary>
    public class FeatureNamesWithLanguageList : IEnumerable<string>
    {
        #region Private fields
        /// <summary>
        /// Keys are base feature names, compared case-insensitively. A null value means the
        /// feature's first occurrence carried no language.
        /// </summary>
        readonly Dictionary<string, List<string>> dictionary;
        #endregion

        public FeatureNamesWithLanguageList(ICFeatures featureCache, IEnumerable<FeatureNameLanguage> featureNameLanguages)
        {
            // Case-insensitive keys, so "Color" and "color" fall into one entry and are iterated
            // once.
            dictionary = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            foreach (var featureNameLanguage in featureNameLanguages)
            {
                // Every name is resolved to its base feature first, so variants of the same base
                // feature share one entry.
                var name = FeatureUtil.GetBaseFeature(featureCache, featureNameLanguage.FeatureName).Name;

                var baseLanguage = featureNameLanguage.Language;

                if (!dictionary.ContainsKey(name))
                {
                    // First entry of this feature name, hence create new list with base language
                    var newLanguageList = string.IsNullOrEmpty(baseLanguage) ? null : new List<string>() { baseLanguage };
                    dictionary.Add(name, newLanguageList);
                }
                else
                {
                    // Feature name already exists, hence add to its language list
                    List<string> existingLanguages = dictionary[name];
                    // The language check is case-insensitive, so "EN" and "en" count as one
                    // language. An empty language is never treated as already present, except when
                    // the first occurrence carried no language (null list), which is kept as is.
                    var baseFeatureAlreadyExists = existingLanguages == null || (!string.IsNullOrEmpty(baseLanguage) && existingLanguages.Any(l => string.Equals(l, baseLanguage, StringComparison.OrdinalIgnoreCase)));
                    if (!baseFeatureAlreadyExists)
                    {
                        dictionary[name].Add(baseLanguage);
                    }
                }

            }
        }

        #region IEnumerable interface

        /// <summary>
        /// Enumerates the distinct base feature names in dictionary order, not in column order.
        /// </summary>
        public IEnumerator<string> GetEnumerator()
        {
            return dictionary.Keys.GetEnumerator();
        }

        /// <summary>
        /// Throws KeyNotFoundException for a name that is not present. The name must be the base
        /// feature name; the lookup ignores case. The result can be null.
        /// </summary>
        public List<string> GetLanguages(string featureName)
        {
            return dictionary[featureName];
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return dictionary.Keys.GetEnumerator();
        }
        #endregion
    }
}
