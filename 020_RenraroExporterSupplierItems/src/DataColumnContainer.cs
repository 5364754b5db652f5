/*
 * Maps each exported column key, a feature name with an optional language, to the Feature it came
 * from and the DataColumn created for it. Keys are matched by FeatureNameLanguageEqualityComparer
 * in IdOrName mode, so that comparer decides what counts as a duplicate, and Add throws on one.
 * Enumeration yields the keys, which assignValues walks to fill each row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Renraro.Model;
using Pims.Api;

namespace Renraro.ExporterSupplierItems
{
    public class DataColumnContainer : IEnumerable<FeatureNameLanguage>
    {
        private Dictionary<FeatureNameLanguage, FeatureAndDataColumn> dictionary = new Dictionary<FeatureNameLanguage, FeatureAndDataColumn>(new FeatureNameLanguageEqualityComparer(FeatureNameLanguageCompareKind.IdOrName));

        public DataColumnContainer()
        {
        }

        public void Add(FeatureNameLanguage featureNameLanguage, FeatureAndDataColumn featureAndDataColumn)
        {
            if (dictionary.ContainsKey(featureNameLanguage))
            {
                throw new Exception($"{nameof(DataColumnContainer)} already contains a {nameof(FeatureNameLanguage)} matching {featureNameLanguage}.");
            }

            dictionary.Add(featureNameLanguage, featureAndDataColumn);
        }

        /// <summary>
        /// Throws an Exception with a descriptive message when the key is missing. The indexer
        /// below instead throws the dictionary's own KeyNotFoundException.
        /// </summary>
        public FeatureAndDataColumn GetFeatureAndDataColumn(FeatureNameLanguage featureNameLanguage)
        {
            if (!dictionary.ContainsKey(featureNameLanguage))
            {
                throw new Exception($"{nameof(DataColumnContainer)} does not contain a {nameof(FeatureNameLanguage)} matching {featureNameLanguage}.");
            }

            return dictionary[featureNameLanguage];
        }

        public FeatureAndDataColumn this[FeatureNameLanguage featureNameLanguage]
        {
            get { return dictionary[featureNameLanguage]; }
        }

        public IEnumerator<FeatureNameLanguage> GetEnumerator()
        {
            return ((IEnumerable<FeatureNameLanguage>)dictionary.Keys).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return dictionary.Keys.GetEnumerator();
        }
    }

    /// <summary>
    /// Pairs the feature whose values fill a column with that column, so filling a row needs one
    /// lookup to both read the values and write the cell.
    /// </summary>
    public class FeatureAndDataColumn
    {
        public readonly Feature Feature;
        public readonly System.Data.DataColumn DataColumn;

        public FeatureAndDataColumn(Feature feature, System.Data.DataColumn dataColumn)
        {
            Feature = feature;
            DataColumn = dataColumn;
        }
    }
}
