/*
 * Combines item, user and language counts into one status model.
 */
namespace Renraro.ClientAPI.Models.License
{
	/// <summary>
	/// Class representing <see cref="Security.ILicenseDeactivateLimits" /> REST API models.
	/// </summary>
	public class ApiLicenseRestictionsStatus
	{
		/// <summary>
		/// Each part starts as a fresh instance, so a new status has no null parts unless a setter
		/// assigns null.
		/// </summary>
		public ApiLicenseRestictionsItemsStatus Items { get; set; } = new ApiLicenseRestictionsItemsStatus();

		public ApiLicenseRestictionsUserStatus Users { get; set; } = new ApiLicenseRestictionsUserStatus();

		public ApiLicenseRestictionsLanguagesStatus Languages { get; set; } = new ApiLicenseRestictionsLanguagesStatus();
	}
}
