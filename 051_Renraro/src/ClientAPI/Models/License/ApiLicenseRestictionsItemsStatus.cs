namespace Renraro.ClientAPI.Models.License
{
	/// <summary>
	/// Class representing <see cref="Security.ILicenseDeactivateLimits" /> REST API models.
	/// </summary>
	public class ApiLicenseRestictionsItemsStatus
	{
		/// <summary>
		/// Current usage counts, compared against the licence's SKU and supplier item limits.
		/// </summary>
		public int CurrentSkuCount { get; set; }

		public int CurrentSupplierItemsCount { get; set; }
	}
}
