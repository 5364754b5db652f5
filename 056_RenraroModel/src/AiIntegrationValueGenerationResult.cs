/*
 * Pairs a generated value with its resolved prompt text; the empty constructor leaves both null
 * and the other constructor sets both.
 */
namespace Renraro.Model
{
    public class AiIntegrationValueGenerationResult
    {
        public string Value { get; set; }
        public string ResolvedPrompt { get; set; }

        public AiIntegrationValueGenerationResult()
        { }

        public AiIntegrationValueGenerationResult(string value, string resolvedPrompt)
        {
            Value = value;
            ResolvedPrompt = resolvedPrompt;
        }
    }
}
