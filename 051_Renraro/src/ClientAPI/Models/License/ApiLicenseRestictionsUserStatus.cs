namespace Renraro.ClientAPI.Models.License
{
	/// <summary>
	/// Class representing <see cref="Security.ILicenseDeactivateLimits" /> REST API models.
	/// </summary>
	public class ApiLicenseRestictionsUserStatus
	{
		/// <summary>
		/// Counts of active users per role.
		/// </summary>
		public int ActiveAdministratorsCount { get; set; }

		public int ActiveEditorsCount { get; set; }

		public int ActiveReadersCount { get; set; }
	}
}
