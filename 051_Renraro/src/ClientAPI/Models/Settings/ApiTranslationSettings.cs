/*
 * Mirrors translation settings, the chosen service, two API keys and an account type, between
 * model and API shape field by field.
 */
using Renraro.Model;
using Renraro.Translation;

namespace Renraro.ClientAPI.Models.Settings
{
	/// <summary>
	/// Class representing translation settings SVC REST API export item model
	/// </summary>
	public class ApiTranslationSettings
	{
		public TranslationServiceType? TranslationService { get; set; }
		public string GoogleTranslateAPIKey { get; set; }
		public string DeepLAPIKey { get; set; }
		public TranslationDeepLAccountType? DeepLAccountType { get; set; }

		public ApiTranslationSettings()
		{
		}

		public ApiTranslationSettings(TranslationSettings translationSettings)
		{
			// Null settings produce an all-null model through the null-conditional reads instead
			// of throwing.
			TranslationService = translationSettings?.TranslationService;
			GoogleTranslateAPIKey = translationSettings?.GoogleTranslateAPIKey;
			DeepLAPIKey = translationSettings?.DeepLAPIKey;
			DeepLAccountType = translationSettings?.DeepLAccountType;
		}

		public TranslationSettings ToModel()
		{
			// ToModel always returns a new instance, even when every property is null.
			return new TranslationSettings
			{
				TranslationService = TranslationService,
				GoogleTranslateAPIKey = GoogleTranslateAPIKey,
				DeepLAPIKey = DeepLAPIKey,
				DeepLAccountType = DeepLAccountType
			};
		}
	}
}
