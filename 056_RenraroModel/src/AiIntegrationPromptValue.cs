/*
 * Pairs a prompt string with image and file lists that start empty rather than null, so callers
 * can add items without a null check.
 */
using System.Collections.Generic;

namespace Renraro.Model
{
    public class AiIntegrationPromptValue
    {
        public string PromptValue { get; set; }        
        public List<AiIntegrationFile> Images { get; set; } = new List<AiIntegrationFile>();
        public List<AiIntegrationFile> Files { get; set; } = new List<AiIntegrationFile>();
    }
}
