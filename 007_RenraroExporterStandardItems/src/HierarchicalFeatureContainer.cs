/*
 * Keeps one path container per hierarchical feature and answers path lookups. A derived feature is
 * first resolved to its base feature through the feature cache. A feature's container must be
 * added with AddAllSelectablePTableForFeature before any GetPathForItemId call for it.
 */
using System;
using System.Collections.Generic;
using Pims.Api;
using Pims.Dal;
using Renraro.Model;

namespace Renraro.ExporterStandardItems
{
	public class HierarchicalFeatureContainer
	{
		private readonly ICFeatures _cFeatures;

		public HierarchicalFeatureContainer(ICFeatures cFeatures)
		{
			_cFeatures = cFeatures;
		}

		/// <summary>
		/// Keys are compared with FeatureBaseEqualityComparer, and adding the same feature twice
		/// makes Add throw.
		/// </summary>
		private Dictionary<IFeatureBase, HierarchicalBaseValueContainer> dictionary =
			new Dictionary<IFeatureBase, HierarchicalBaseValueContainer>(new FeatureBaseEqualityComparer());
		
		public void AddAllSelectablePTableForFeature(IFeatureBase featureBase, IPTable pTable, string primaryLanguage)
		{
			var hierarchicalBaseValueContainer = new HierarchicalBaseValueContainer(pTable, primaryLanguage);
			dictionary.Add(featureBase, hierarchicalBaseValueContainer);
		}
		
		public string GetPathForItemId(IFeatureBase feature, int itemId, ParentPathOrHierarchicalFeature parentPathOrHierarchicalFeature)
		{
			return getContainer(feature).GetPathForItemId(itemId, parentPathOrHierarchicalFeature);
		}

		private HierarchicalBaseValueContainer getContainer(IFeatureBase feature)
		{
			IFeatureBase baseFeature = getBaseFeature(feature);
			if (!dictionary.ContainsKey(baseFeature))
			{
				throw new Exception(string.Format("Could not find value-container for feature '{0}' (Base-feature is {1}).", feature, baseFeature));
			}
			return dictionary[baseFeature];
		}

		private IFeatureBase getBaseFeature(IFeatureBase feature)
		{
			// A feature whose ID differs from its BaseFeatureID is derived, and its container is
			// stored under the base feature.
			if (feature.ID != feature.BaseFeatureID)
			{
				IFeatureBase baseFeatureBase = _cFeatures.GetByID(feature.BaseFeatureID);
				return baseFeatureBase;
			}

			return feature;
		}
	}
}
