namespace Renraro.ClientAPI.Models.SupplierPortal
{
    /// <summary>How features are exposed to suppliers: to external suppliers, internally, or either.</summary>
    public enum ExposeChoice
    {
        External,
        Internal,
        ExternalAndInternal
    }
}
