/*
 * Copies password rules between the model and the API shape, renaming MinimumLength, ExpiryEnabled
 * and ExpiryAfterDays, and adds two fixed read-only values for clients.
 */
using Renraro.Model;

namespace Renraro.ClientAPI.Models.Settings
{
	/// <summary>
	/// Class representing PasswordRequirementsSettings REST API models.
	/// </summary>
	public class ApiPasswordRequirementsSettings
	{
		public int PasswordMinLength { get; set; }

		/// <summary>
		/// Get-only with an initializer, so the maximum length is always 50 and is carried neither
		/// into nor out of the model.
		/// </summary>
		public int PasswordMaxLength { get; } = 50;

		/// <summary>
		/// The special character set is fixed here and is not part of the model; only
		/// RequireSpecialCharacters round-trips.
		/// </summary>
		public string SpecialCharacters { get; } = "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~";

		public bool RequireLowercase { get; set; }

		public bool RequireUppercase { get; set; }

		public bool RequireNumbers { get; set; }

		public bool RequireSpecialCharacters { get; set; }

		public bool PasswordExpiryEnabled { get; set; }

		/// <summary>
		/// Null days pass through in both directions unchanged, independent of
		/// PasswordExpiryEnabled.
		/// </summary>
		public int? PasswordExpiryAfterDays { get; set; }

		public ApiPasswordRequirementsSettings()
		{
		}

		public ApiPasswordRequirementsSettings(PasswordRequirementsSettings passwordRequirementsSettings)
		{
			PasswordMinLength = passwordRequirementsSettings.MinimumLength;
			RequireLowercase = passwordRequirementsSettings.RequireLowercase;
			RequireUppercase = passwordRequirementsSettings.RequireUppercase;
			RequireNumbers = passwordRequirementsSettings.RequireNumbers;
			RequireSpecialCharacters = passwordRequirementsSettings.RequireSpecialCharacters;
			PasswordExpiryEnabled = passwordRequirementsSettings.ExpiryEnabled;
			PasswordExpiryAfterDays = passwordRequirementsSettings.ExpiryAfterDays;
		}

		/// <summary>
		/// Only the settable values are copied back; the two fixed values have no place in the
		/// model.
		/// </summary>
		public PasswordRequirementsSettings ToModel()
		{
			return new PasswordRequirementsSettings
			{
				MinimumLength = PasswordMinLength,
				RequireLowercase = RequireLowercase,
				RequireUppercase = RequireUppercase,
				RequireNumbers = RequireNumbers,
				RequireSpecialCharacters = RequireSpecialCharacters,
				ExpiryEnabled = PasswordExpiryEnabled,
				ExpiryAfterDays = PasswordExpiryAfterDays
			};
		}
	}
}
