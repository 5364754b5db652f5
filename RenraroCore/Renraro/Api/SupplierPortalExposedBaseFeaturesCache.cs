using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Renraro.Model;

namespace Renraro.Api
{
    /// <summary>The base features exposed to the supplier portal, as loaded.</summary>
    public class SupplierPortalExposedBaseFeaturesCache : ISupplierPortalExposedBaseFeaturesCache
    {
        private readonly List<ISupplierPortalExposedBaseFeature> exposedBaseFeatures;

        public SupplierPortalExposedBaseFeaturesCache(IEnumerable<ISupplierPortalExposedBaseFeature> exposedBaseFeatures)
        {
            this.exposedBaseFeatures = exposedBaseFeatures.ToList();
        }

        public ISupplierPortalExposedBaseFeature GetByBaseFeatureId(int baseFeatureId) => exposedBaseFeatures.FirstOrDefault(e => e.BaseFeatureId == baseFeatureId);

#if NETFRAMEWORK
        // The interface's default member, which .NET Framework lacks.
        ISupplierPortalExposedBaseFeature ISupplierPortalExposedBaseFeaturesCache.GetByBaseFeatureId(int? baseFeatureId) => baseFeatureId.HasValue ? GetByBaseFeatureId(baseFeatureId.Value) : null;

#endif
        public IEnumerator<ISupplierPortalExposedBaseFeature> GetEnumerator() => exposedBaseFeatures.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
