/*
 * Compares features by their ID alone, so dictionaries keyed on IFeatureBase treat different
 * instances with the same ID as one key.
 */
using Renraro.Model;
using System.Collections.Generic;

namespace Renraro.ImporterPTableBased
{
	public class FeatureBaseEqualityComparer : IEqualityComparer<IFeatureBase>
	{
        public bool Equals(IFeatureBase x, IFeatureBase y)
        {
            return x.ID == y.ID;
        }

        public int GetHashCode(IFeatureBase feature)
        {
            return feature.ID.GetHashCode();
        }
    }
}
