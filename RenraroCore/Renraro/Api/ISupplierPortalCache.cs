using Renraro.Model;

namespace Renraro.Api
{
    /// <summary>The supplier-portal settings.</summary>
    public interface ISupplierPortalCache
    {
        SupplierPortalGeneralSettings Get();
    }
}
