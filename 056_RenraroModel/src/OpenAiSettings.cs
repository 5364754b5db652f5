/*
 * Holds OpenAI connection settings whose getters fall back to defaults when no value is stored.
 * PatchValues fills gaps from the stored settings but reads through these same getters.
 */
namespace Renraro.Model
{
	public class OpenAiSettings : ISettings
	{
		public const string DefaultUrl = "https://api.openai.com/v1/";
		public const string DefaultModel = "gpt-4-turbo";
		public double? DefaultTemperature = null;
		public int? DefaultMaxTokens = null;

		public string Url { get => url ?? DefaultUrl; set => url = value; }
		/// <summary>
		/// Model treats an empty string like null, so setting "" still yields DefaultModel; Url
		/// falls back only on null.
		/// </summary>
		public string Model { get => string.IsNullOrEmpty(model) ? DefaultModel : model; set => model = value; }
		/// <summary>
		/// Temperature and MaxTokens fall back to the instance fields DefaultTemperature and
		/// DefaultMaxTokens, which start null, so both stay null unless set.
		/// </summary>
		public double? Temperature { get => temperature ?? DefaultTemperature; set => temperature = value; }
		public int? MaxTokens { get => maxTokens ?? DefaultMaxTokens; set => maxTokens = value; }
		public string ApiKey { get; set; }

		public OpenAiSettings()
		{
		}

		public OpenAiSettings(string url, string model, string apiKey)
		{
			Url = url;
			Model = model;
			ApiKey = apiKey;
		}

		public void Validate()
		{
		}

		public void PatchValues(ISettings existingValues)
		{
			OpenAiSettings existing = existingValues as OpenAiSettings;

			Url = Url ?? existing?.Url;
			Model = Model ?? existing?.Model;
			Temperature = Temperature ?? existing?.Temperature;
			MaxTokens = MaxTokens ?? existing?.MaxTokens;
			ApiKey = ApiKey ?? existing?.ApiKey;
		}

		private string url;
		private string model;
		private double? temperature;
		private int? maxTokens;
	}
}
