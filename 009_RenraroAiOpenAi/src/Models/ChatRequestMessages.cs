/*
 * Request body for the responses endpoint: model, optional token cap and temperature, and
 * role-tagged messages made of typed text or file parts.
 */
using System.Text.Json.Serialization;

namespace Renraro.Ai.OpenAi.Models;

public class ChatRequestMessages
{
    [JsonPropertyName("model")]
    public string Model { get; set; }
    [JsonPropertyName("input")]
    public List<ChatMessage> Input { get; set; }
    [JsonPropertyName("max_output_tokens")]
    public int? MaxTokens { get; set; }
    [JsonPropertyName("temperature")]
    public double? Temperature { get; set; }
}
    
public class ChatMessage
{
    [JsonPropertyName("role")]
    public string Role { get; set; }
    [JsonPropertyName("content")]
    public List<ChatMessageContent> Content { get; set; }
}
    
public class ChatMessageContent
{
    [JsonPropertyName("type")]
    public string Type { get; set; }
    [JsonPropertyName("text")]
    public string Text { get; set; }
    /// <summary>
    /// Set only on input_image and input_file parts; null on the input_text part, so null-skipping
    /// serialization drops it.
    /// </summary>
    [JsonPropertyName("file_id")]
    public string FileId { get; set; }
}
