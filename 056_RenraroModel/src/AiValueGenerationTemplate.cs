/*
 * Stores a named prompt formula tied to a base feature and a target feature, with a nullable id;
 * Validate checks only the length of the name.
 */
using Renraro.Localization;
using System.ComponentModel.DataAnnotations;

namespace Renraro.Model
{
    public class AiValueGenerationTemplate
    {
        public const int MaxNameLength = 100;

        public int? Id { get; set; }
        public string Name { get; set; }
        public int BaseFeatureId { get; set; }
        public int FeatureId { get; set; }
        public string PromptFormula { get; set; }

        public AiValueGenerationTemplate()
        { }

        public AiValueGenerationTemplate(int? id, string name, int baseFeatureId, int featureId, string promptFormula)
        {
            Id = id;
            Name = name;
            BaseFeatureId = baseFeatureId;
            FeatureId = featureId;
            PromptFormula = promptFormula;
        }

        public void Validate()
        {
            // The limit is inclusive: a 100-character name passes, while a 101-character name
            // throws a ValidationException whose localized text receives 100.
            if (Name.Length > MaxNameLength)
                throw new ValidationException(LOC.TEXT(LOC.ID.AI_PROMPT_TEMPLATE_NAME_TOO_LONG, MaxNameLength));
        }
    }
}
