namespace Renraro.Ai.OpenAi.Models;

/// <summary>
/// A field the model may map a header to; serialized as is into the mapping prompt.
/// </summary>
public class FeatureModel
{
    public string FieldName { get; set; }
    public string FieldCaption { get; set; }
    public bool IncludeLanguageCode { get; set; }
}
