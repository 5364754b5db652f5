/*
 * Maps each feature-name/language key to the feature and data column that hold its values,
 * comparing keys with the supplied FeatureNameLanguageEqualityComparer instead of the key type's
 * default equality. Add refuses a key already present and GetFeatureAndDataColumn refuses a
 * missing one, and both throw a message that names the key. The indexer reads the dictionary
 * directly, and enumeration yields only the keys.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using Pims.Api;
using Renraro.Lib.Utility;
using Renraro.Model.ImporterExporterCommon;
using Renraro.PTableImporterExporterCommon;

namespace Renraro.ExporterSupplierItems
{
    public class DataColumnContainer : IEnumerable<Renraro.Model.ImporterExporterCommon.FeatureNameLanguage>
    {
        /* Fields */
        Dictionary<Renraro.Model.ImporterExporterCommon.FeatureNameLanguage, FeatureAndDataColumn>
            dictionary = new Dictionary<Renraro.Model.ImporterExporterCommon.FeatureNameLanguage,
                FeatureAndDataColumn>(new Renraro.Model.ImporterExporterCommon.FeatureNameLanguageEqualityComparer());

        /* Methods */
        public void Add(Renraro.Model.ImporterExporterCommon.FeatureNameLanguage featureNameLanguage,
            FeatureAndDataColumn featureAndDataColumn)
        {
            // The explicit check puts the key into the message; Dictionary.Add alone would throw
            // an ArgumentException that doesn't name it.
            if (dictionary.ContainsKey(featureNameLanguage))
            {
                throw new Exception(string.Format("{0} already contains a {1} matching {2}.", 
                    nameof(DataColumnContainer), 
                    nameof(Renraro.Model.ImporterExporterCommon.FeatureNameLanguage), 
                    featureNameLanguage));
            }
            dictionary.Add(featureNameLanguage, featureAndDataColumn);
        }

        public FeatureAndDataColumn GetFeatureAndDataColumn(Renraro.Model.ImporterExporterCommon.FeatureNameLanguage featureNameLanguage)
        {
            if (!dictionary.ContainsKey(featureNameLanguage))
            {
                throw new Exception(string.Format("{0} does not contain a {1} matching {2}.",
                    nameof(DataColumnContainer),
                    nameof(Renraro.Model.ImporterExporterCommon.FeatureNameLanguage),
                    featureNameLanguage));
            }
            return dictionary[featureNameLanguage];
        }

        /// <summary>
        /// Unlike GetFeatureAndDataColumn, a missing key here surfaces as the dictionary's own
        /// KeyNotFoundException, without the key in the message.
        /// </summary>
        public FeatureAndDataColumn this[Renraro.Model.ImporterExporterCommon.FeatureNameLanguage featureNameLanguage] =>
                dictionary[featureNameLanguage];

        /* IEnumerable<FeatureNameLanguage> */
        public IEnumerator<Renraro.Model.ImporterExporterCommon.FeatureNameLanguage> GetEnumerator() => 
            dictionary.Keys.GetEnumerator();
 
    IEnumerator IEnumerable.GetEnumerator() => 
            dictionary.Keys.GetEnumerator();
    }

    /// <summary>
    /// Pairs a feature with its column; both fields are readonly and set once by the constructor,
    /// which accepts null for either.
    /// </summary>
    public class FeatureAndDataColumn
    {
        /* Fields */
        public readonly IFeature Feature;
        public readonly DataColumn DataColumn;

        /* Constructors */
        public FeatureAndDataColumn(IFeature feature, DataColumn dataColumn)
        {
            Feature = feature;
            DataColumn = dataColumn;
        }
    }
}
