/*
 * Carries the inputs for generating one value: a feature id, an item id, a prompt formula and a
 * language. The empty constructor leaves the ids at zero and the strings null, and the other
 * constructor sets all four.
 */
namespace Renraro.Model
{
    public class AiIntegrationValueGeneration
    {
        public int FeatureId { get; set; }
        public int ItemId { get; set; }
        public string PromptFormula { get; set; }
        public string Language { get; set; }

        public AiIntegrationValueGeneration()
        { }

        public AiIntegrationValueGeneration(int featureId, int itemId, string promptFormula, string language)
        {
            FeatureId = featureId;
            ItemId = itemId;
            PromptFormula = promptFormula;
            Language = language;
        }
    }
}
