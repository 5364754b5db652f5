namespace Renraro.ImporterSupplierItems
{
    /// <summary>Defaults of supplier-item imports.</summary>
    public static class SupplierItemsImportDefaults
    {
        /// <summary>Seconds a database command of the import may run.</summary>
        public const int CommandTimeout = 900;
    }
}
