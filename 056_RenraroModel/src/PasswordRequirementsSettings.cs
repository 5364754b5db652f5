/*
 * Defines password rules: a minimum length, required character classes and an optional expiry
 * after a number of days. Validate checks expiry first and then the range of the minimum length.
 * It throws a distinct ValidationException subclass for each failure, so callers can tell the
 * cases apart. HasChanges compares two instances field by field, and PatchValues copies the stored
 * values onto this instance when a stored instance is given.
 */
using System.ComponentModel.DataAnnotations;

namespace Renraro.Model
{
	public class PasswordRequirementsSettings : ISettings
	{
		public const int MaxPasswordLength = 50;
		/// <summary>
		/// A string of ASCII punctuation characters.
		/// </summary>
		public const string SpecialCharacters = "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~";

		public int MinimumLength { get; set; }
		public bool RequireLowercase { get; set; }
		public bool RequireUppercase { get; set; }
		public bool RequireNumbers { get; set; }
		public bool RequireSpecialCharacters { get; set; }
		public bool ExpiryEnabled { get; set; }
		public int? ExpiryAfterDays { get; set; }

		public void Validate()
		{
			// When expiry is off, ExpiryAfterDays may stay null; it is needed only when expiry is
			// enabled.
			if (ExpiryEnabled)
			{
				if (!ExpiryAfterDays.HasValue)
				{
					throw new PasswordExpirySettingsValidationException("Password expiry is enabled but no 'Expiry after number of days' is set.");
				}
			}

			if (MinimumLength < 0)
			{
				throw new MinimumPasswordNegativeValidationException("Minimum password length cannot be negative.");
			}


			// MinimumLength is accepted from 0 to MaxPasswordLength inclusive; for example, 50
			// passes and 51 throws.
			if (MinimumLength > MaxPasswordLength)
			{
				throw new MinimumPasswordGreaterThanValidationException($"Minimum password length cannot be greater than {MaxPasswordLength}.");
			}
		}

		/// <summary>
		/// Checks whether sent settings object has the same values as this
		/// </summary>
		/// <returns><c>true</c> sent object has difference values, <c>false</c> sent object and this are identical</returns>
		public bool HasChanges(PasswordRequirementsSettings other)
		{
			if (other == null)
			{
				// A missing object to compare with counts as a change.
				return true;
			}

			// ExpiryAfterDays uses lifted nullable equality, so two nulls match, while null
			// against 30 counts as a change.
			if (this.MinimumLength == other.MinimumLength &&
				this.RequireLowercase == other.RequireLowercase &&
				this.RequireUppercase == other.RequireUppercase &&
				this.RequireNumbers == other.RequireNumbers &&
				this.RequireSpecialCharacters == other.RequireSpecialCharacters &&
				this.ExpiryEnabled == other.ExpiryEnabled &&
				this.ExpiryAfterDays == other.ExpiryAfterDays)
			{
				return false;
			}

			return true;
		}

		public void PatchValues(ISettings existingValues)
		{
			PasswordRequirementsSettings existing = existingValues as PasswordRequirementsSettings;

			if (existing != null)
			{
				this.MinimumLength = existing.MinimumLength;
				this.RequireLowercase = existing.RequireLowercase;
				this.RequireUppercase = existing.RequireUppercase;
				this.RequireNumbers = existing.RequireNumbers;
				this.RequireSpecialCharacters = existing.RequireSpecialCharacters;
				this.ExpiryEnabled = existing.ExpiryEnabled;
				this.ExpiryAfterDays = existing?.ExpiryAfterDays;
			}
		}
	}

	public class PasswordExpirySettingsValidationException : ValidationException
	{
		public PasswordExpirySettingsValidationException(string message) : base(message)
		{
		}
	}

	public class MinimumPasswordNegativeValidationException : ValidationException
	{
		public MinimumPasswordNegativeValidationException(string message) : base(message)
		{
		}
	}

	public class MinimumPasswordGreaterThanValidationException : ValidationException
	{
		public MinimumPasswordGreaterThanValidationException(string message) : base(message)
		{
		}
	}
}
