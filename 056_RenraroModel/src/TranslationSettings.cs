/*
 * Chooses a translation service and holds API keys for Google Translate and DeepL, plus the DeepL
 * account type. A private flag records whether the account type was ever assigned, so PatchValues
 * can tell an explicit value from the Free default. Validate requires a service and, for DeepL, an
 * account type.
 */
using System.ComponentModel.DataAnnotations;
using Renraro.Translation;

namespace Renraro.Model
{
	public class TranslationSettings : ISettings
	{
		public TranslationServiceType? TranslationService { get; set; }
		public string GoogleTranslateAPIKey { get; set; }
		public string DeepLAPIKey { get; set; }

		public TranslationDeepLAccountType? DeepLAccountType
		{
			get { return deepLAccountType; }
			// Any assignment, null included, sets the flag; the field's initial value of Free does
			// not.
			set { deepLAccountType = value; deepLAccountTypeSet = true; }
		}

		private TranslationDeepLAccountType? deepLAccountType = TranslationDeepLAccountType.Free;
		private bool deepLAccountTypeSet;

		public TranslationSettings Clone()
		{
			// The initializer assigns DeepLAccountType, so a clone always counts as explicitly
			// set.
			return new TranslationSettings
			{
				TranslationService = TranslationService,
				GoogleTranslateAPIKey = GoogleTranslateAPIKey,
				DeepLAPIKey = DeepLAPIKey,
				DeepLAccountType = DeepLAccountType
			};
		}

		public void Validate()
		{
			if (!TranslationService.HasValue)
			{
				throw new TranslationSettingsValidationException("The TranslationService is required and can not be null.");
			}

			if (TranslationService == TranslationServiceType.DeepL)
			{
				if (!DeepLAccountType.HasValue)
				{
					throw new TranslationSettingsValidationException("The DeepLAccountType is required for DeepL translations.");
				}
			}
		}

		public void PatchValues(ISettings existingValues)
		{
			TranslationSettings existing = existingValues as TranslationSettings;

			this.TranslationService = this.TranslationService ?? existing?.TranslationService;
			this.GoogleTranslateAPIKey = this.GoogleTranslateAPIKey ?? existing?.GoogleTranslateAPIKey;
			this.DeepLAPIKey = this.DeepLAPIKey ?? existing?.DeepLAPIKey;
			// An explicitly assigned non-null value wins. Otherwise the stored value is taken, and
			// if that is missing this instance's own value is kept, which is Free when it was
			// never set. Example: never set here with a stored null gives Free.
			this.DeepLAccountType = (deepLAccountTypeSet ? this.DeepLAccountType : null) ?? existing?.DeepLAccountType ?? this.DeepLAccountType;
		}
	}

	public class TranslationSettingsValidationException : ValidationException
	{
		public TranslationSettingsValidationException(string message) : base(message)
		{
		}
	}
}
