using System.Collections.Generic;
using Renraro.Model;

namespace Pims.Api
{
    /// <summary>Features are the same when their ids are (whatever object holds them).</summary>
    public class FeatureBaseEqualityComparer : IEqualityComparer<IFeatureBase>
    {
        public bool Equals(IFeatureBase x, IFeatureBase y) => ReferenceEquals(x, y) || x != null && y != null && x.ID == y.ID;

        public int GetHashCode(IFeatureBase obj) => obj.ID;
    }
}
