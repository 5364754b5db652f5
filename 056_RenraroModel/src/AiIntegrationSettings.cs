/*
 * Holds the optional OpenAI settings block; patching keeps the stored block when this one is null.
 */
namespace Renraro.Model
{
	public class AiIntegrationSettings : ISettings
	{
		public OpenAiSettings OpenAi { get; set; }

		public void Validate()
		{
		}

		public void PatchValues(ISettings existingValues)
		{
			AiIntegrationSettings existing = existingValues as AiIntegrationSettings;
			this.OpenAi = this.OpenAi ?? existing?.OpenAi;
		}
	}
}
