using Renraro.Lib.Exceptions;
using Renraro.Security;

namespace Renraro.ClientAPI.Models.License
{
	/// <summary>
	/// Class representing license features that can be accessed publically without authentication.
	/// </summary>
	public class ApiPimsPublicLicense
	{
		/// <summary>
		/// Exposes only the Id and the supplier portal flag, because no authentication is required.
		/// </summary>
		public string Id { get; }

		public bool RenraroSupplierPortal { get; } 

		public ApiPimsPublicLicense(IPimsLicense license)
		{

			// Throws when license is null.
			ArgumentValidation.ThrowIfNull(license, nameof(license));
			Id = license.ID;

			RenraroSupplierPortal = license.RenraroSupplierPortal;
		}
	}
}
