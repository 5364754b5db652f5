/*
 * Deserialization targets for two reply shapes. ChatResponse reads the id of an uploaded file, or
 * of a responses-endpoint reply together with its typed output items. ChatResponseMapping,
 * ChatChoice and ChatMapping read a chat-completions reply whose message may carry a function
 * call. ChatMapping is also the outgoing message type in the mapping request.
 */
using System.Text.Json.Serialization;

namespace Renraro.Ai.OpenAi.Models;

public class ChatResponse
{
    [JsonPropertyName("id")]
    public string Id { get; set; }
    [JsonPropertyName("output")]
    public List<ChatOutput> Output { get; set; }
}
    
public class ChatResponseMapping
{
    [JsonPropertyName("choices")]
    public List<ChatChoice> Choices { get; set; }
}
    
public class ChatChoice
{
    [JsonPropertyName("message")]
    public ChatMapping Message { get; set; }
    [JsonPropertyName("finish_reason")]
    public string FinishReason { get; set; }
    [JsonPropertyName("index")]
    public int Index { get; set; }
}

public class ChatMapping
{
    [JsonPropertyName("role")]
    public string Role { get; set; }
    [JsonPropertyName("content")]
    public string Content { get; set; }
    [JsonPropertyName("function_call")]
    public ChatFunctionCall FunctionCall { get; set; }
}
    
public class ChatFunctionCall
{
    [JsonPropertyName("name")]
    public string Name { get; set; }
    /// <summary>
    /// Arguments holds JSON text, which the mapping code parses a second time into
    /// HeadersMappingModel.
    /// </summary>
    [JsonPropertyName("arguments")]
    public string Arguments {get; set; }
}

public class ChatOutput
{
    [JsonPropertyName("role")]
    public string Role { get; set; }
    [JsonPropertyName("content")]
    public List<ChatContent> Content { get; set; }
    [JsonPropertyName("type")]
    public string Type { get; set; }
}
    
public class ChatContent
{
    [JsonPropertyName("type")]
    public string Type { get; set; }
    [JsonPropertyName("text")]
    public string Text { get; set; }
}
