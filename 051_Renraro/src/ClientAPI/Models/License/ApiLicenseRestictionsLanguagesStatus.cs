namespace Renraro.ClientAPI.Models.License
{
	/// <summary>
	/// Class representing <see cref="Security.ILicenseDeactivateLimits" /> REST API models.
	/// </summary>
	public class ApiLicenseRestictionsLanguagesStatus
	{
		/// <summary>
		/// The number of currently active languages.
		/// </summary>
		public int ActiveLanguagesCount { get; set; }
	}
}
