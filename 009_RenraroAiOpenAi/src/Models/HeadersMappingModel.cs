using System.Text.Json.Serialization;

namespace Renraro.Ai.OpenAi.Models;

/// <summary>
/// Arguments of the get_mapping function call, named as in its JSON schema.
/// </summary>
public class HeadersMappingModel
{
    [JsonPropertyName("headers")]
    public List<HeaderMapping> Headers { get; set; } = new List<HeaderMapping>();
}
