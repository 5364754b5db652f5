using System.Text.Json.Serialization;

namespace Renraro.Ai.OpenAi.Models;

/// <summary>
/// One header of the get_mapping arguments: the field (and language) the model chose for it.
/// </summary>
public class HeaderMapping
{
    [JsonPropertyName("header")]
    public string Header { get; set; }
    [JsonPropertyName("fieldName")]
    public string FieldName { get; set; }
    [JsonPropertyName("fieldCaption")]
    public string FieldCaption { get; set; }
    [JsonPropertyName("fieldLanguage")]
    public string FieldLanguage { get; set; }
}
