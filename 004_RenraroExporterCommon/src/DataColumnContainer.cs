/*
 * Maps each FeatureNameLanguage to its feature and data column, and enumerates only the keys. Keys
 * match through a BaseElseLocal comparer rather than plain equality. Add rejects any key the
 * comparer already matches. GetFeatureAndDataColumn reports a miss with a descriptive exception,
 * while the indexer lets the dictionary's KeyNotFoundException through.
 */
using Pims.Api;
using Renraro.Model.ImporterExporterCommon;
using System.Collections;
using System.Collections.Generic;

namespace Renraro.ExporterCommon
{
	public class DataColumnContainer : IEnumerable<FeatureNameLanguage>
	{
		/// <summary>
		/// Two distinct keys that the comparer judges equal count as the same entry, so the second
		/// Add of such a pair throws.
		/// </summary>
		private Dictionary<FeatureNameLanguage, FeatureAndDataColumn> dictionary = new Dictionary<FeatureNameLanguage, FeatureAndDataColumn>(new FeatureNameLanguageEqualityComparer(FeatureNameLanguageCompareKind.BaseElseLocal));

		public void Add(FeatureNameLanguage featureNameLanguage, FeatureAndDataColumn featureAndDataColumn)
		{
			if (dictionary.ContainsKey(featureNameLanguage))
			{
				throw new System.Exception($"{nameof(DataColumnContainer)} already contains a {nameof(FeatureNameLanguage)} matching {featureNameLanguage}.");
			}
			dictionary.Add(featureNameLanguage, featureAndDataColumn);
		}

		public FeatureAndDataColumn GetFeatureAndDataColumn(FeatureNameLanguage featureNameLanguage)
		{
			if (!dictionary.ContainsKey(featureNameLanguage))
			{
				throw new System.Exception($"{nameof(DataColumnContainer)} does not contain a {nameof(FeatureNameLanguage)} matching {featureNameLanguage}.");
			}
			return dictionary[featureNameLanguage];
		}

		public FeatureAndDataColumn this[FeatureNameLanguage featureNameLanguage]
		{
			get
			{
				return dictionary[featureNameLanguage];
			}
		}

		public IEnumerator<FeatureNameLanguage> GetEnumerator()
		{
			// Keys come back in dictionary order, which is not guaranteed to match insertion
			// order.
			return dictionary.Keys.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return dictionary.Keys.GetEnumerator();
		}
	}
}
