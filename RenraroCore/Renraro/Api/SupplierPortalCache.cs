using Renraro.Model;

namespace Renraro.Api
{
    /// <summary>The supplier-portal settings of the database, as loaded.</summary>
    public class SupplierPortalCache : ISupplierPortalCache
    {
        private readonly SupplierPortalGeneralSettings settings;

        public SupplierPortalCache(SupplierPortalGeneralSettings settings)
        {
            this.settings = settings;
        }

        public SupplierPortalGeneralSettings Get() => settings;
    }
}
