using System;

namespace Renraro.ClientAPI.Models.StandardItemsImport
{
	/// <summary>
	/// The result of a sheet validation (or local import)
	/// </summary>
	public class ApiValidationResult
	{
		/// <summary>
		/// Gets the validation status = Validated (OK) / TryValidated (not yet available due to long running validation) / None
		/// </summary>
		public ValidationStatus ValidationStatus { get; }

		/// <summary>
		/// Optionally status message - null if no message
		/// </summary>
		public String Message { get; }

		/// <summary>
		/// Creates an instance
		/// </summary>
		/// <param name="validationStatus">validation status</param>
		/// <param name="message">message (possibly null)</param>
		public ApiValidationResult( ValidationStatus validationStatus,
									String message )
		{
			// Both values are set only here because the properties have no setters. The message
			// may be null.
			ValidationStatus = validationStatus;

			Message = message;
		}
	}
}
