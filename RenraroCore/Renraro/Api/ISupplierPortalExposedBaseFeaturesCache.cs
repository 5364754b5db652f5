using System.Collections.Generic;
using Renraro.Model;

namespace Renraro.Api
{
    /// <summary>The base features exposed in the supplier portal.</summary>
    public interface ISupplierPortalExposedBaseFeaturesCache : IEnumerable<ISupplierPortalExposedBaseFeature>
    {
        ISupplierPortalExposedBaseFeature GetByBaseFeatureId(int baseFeatureId);

        /// <summary>None for no base feature.</summary>
        ISupplierPortalExposedBaseFeature GetByBaseFeatureId(int? baseFeatureId)
#if NETFRAMEWORK
            ; // .NET Framework has no default interface members: SupplierPortalExposedBaseFeaturesCache gives this there.
#else
            => baseFeatureId.HasValue ? GetByBaseFeatureId(baseFeatureId.Value) : null;
#endif
    }
}
