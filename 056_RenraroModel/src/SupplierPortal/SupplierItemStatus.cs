namespace Renraro.Model.SupplierPortal
{
    /// <summary>The status of the supplier items that exists in the supplier portal. When the supplier items statuses are shown in the client, this enum is used to display/visualize the statuses to the user.</summary>
    public enum SupplierItemStatus
    {
        /// <summary>
        /// Values are spaced by 10. Draft is 0 and is the default value.
        /// </summary>
        Draft = 0,
        Submitted = 10,
        Accepted = 20,
        Rejected = 30,
        Available = 50,
        /// <summary>
        /// Highest value at 40.
        /// </summary>
        Locked = 40 // automatically set on IsActive=True
    }
}
