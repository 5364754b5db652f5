using Renraro.Model.Models;

namespace Renraro.ClientAPI.Models.License
{
	/// <summary>
	/// Class representing <see cref="PimsLicenseKey" /> REST API models.
	/// </summary>
	public class ApiPimsLicenseKey
	{
		/// <summary>
		/// Licence key identity with the holder name only.
		/// </summary>
		public string Id { get; set; }
		public string LicenseHolderName { get; set; }

		public ApiPimsLicenseKey()
		{
		}
	}
}
