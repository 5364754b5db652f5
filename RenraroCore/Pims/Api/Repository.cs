namespace Pims.Api
{
    /// <summary>Where items live: the company's own (standard) items, items of suppliers, entities.</summary>
    public enum Repository
    {
        StandardItems,
        SupplierItems,
        Entity,
        EntityView,
        /// <summary>The value lists of select features (category trees).</summary>
        Master
    }
}
