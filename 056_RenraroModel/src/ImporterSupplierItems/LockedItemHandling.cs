namespace Renraro.Model.ImporterSupplierItems
{
    /// <summary>
    /// Update is 0, so overwriting is the default value.
    /// </summary>
    public enum LockedItemHandling
    {
        /// <summary>
        /// Overrides existing values and sets state to submitted
        /// </summary>
        Update,
        /// <summary>
        /// Ignore row completely, and leave the existing values without updating the state to submitted
        /// </summary>
        Ignore,
        /// <summary>
        /// Marks excel sheet as invalid and doesn't import any values
        /// </summary>
        Fail
    }
}
