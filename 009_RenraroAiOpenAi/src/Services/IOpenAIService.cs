using Renraro.Ai.OpenAi.Models;
using Renraro.Model;
using ImporterStandardItems = Renraro.Model.ImporterStandardItems;

namespace Renraro.Ai.OpenAi.Services;

/// <summary>
/// AI value generation (responses) and Excel-header mapping (chat completions).
/// </summary>
public interface IOpenAIService
{
    Task<string> GetValueGenerationAsync(AiIntegrationPromptValue userMessage);

    Task<ImporterStandardItems.ImportMappings> GetMapping(ImporterStandardItems.ImportMappings mappings, List<FeatureModel> configs, List<string> languages);
}
