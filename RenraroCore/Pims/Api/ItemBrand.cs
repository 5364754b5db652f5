namespace Pims.Api
{
    /// <summary>Where an item comes from.</summary>
    public enum ItemBrand
    {
        Default,
        SupplierPortal
    }
}
