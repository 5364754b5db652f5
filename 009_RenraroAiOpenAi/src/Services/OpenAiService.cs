/*
 * Calls the OpenAI HTTP API through one HttpClient that carries a bearer key, for two jobs. Value
 * generation uploads each attached image and file and stores the returned id on the item. It then
 * sends one user message that joins the prompt text with those ids and returns the first output
 * text. Header mapping offers the chat-completions endpoint a function for matching import headers
 * to feature fields and languages. It then merges the function's arguments into the mappings that
 * are still unassigned.
 */
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Renraro.Ai.OpenAi.Models;
using Renraro.Lib.Http;
using Renraro.Model;
using ImporterStandardItems = Renraro.Model.ImporterStandardItems;
using Renraro.Localization;

namespace Renraro.Ai.OpenAi.Services;

public class OpenAiService : IOpenAIService
{
    #region Properties
    private readonly HttpClient _httpClient;
    private readonly OpenAiSettings _openAiSettings;
    #endregion

    #region Ctor
    public OpenAiService(OpenAiSettings openAiSettings)
    {
        // A null settings object, or one whose key is empty or whitespace, is rejected before any
        // client is built.
        if (string.IsNullOrWhiteSpace(openAiSettings?.ApiKey))
        {
            throw new ArgumentException(LOC.TEXT(LOC.ID.API_KEY_IS_NULL));
        }

        _openAiSettings = openAiSettings;
        _httpClient = ((IHttpClientFactory)PHttpClientFactory.Instance).CreateClient(new Uri(openAiSettings.Url ?? ""));
        _httpClient.BaseAddress = new Uri(openAiSettings.Url ?? "");
        // Every request from this instance sends the API key as a bearer token, and relative paths
        // such as files or responses resolve against the configured Url.
        _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", openAiSettings.ApiKey);
    }
    #endregion

    #region Publics
    public static IOpenAIService Fabric()
    {
        return new OpenAiService(null);
    }
    #endregion

    /// <summary>
    /// Fills in only mappings whose FeatureNameOrId is null or empty; mappings that are already set
    /// are never overwritten. Each filled mapping takes the AI's field name and language and is
    /// switched to import.
    /// </summary>
    internal static void addAiMappingToMappings(ImporterStandardItems.ImportMappings mappings, HeadersMappingModel aiMappeds)
    {
        foreach (var unmapped in mappings.Where(m=>string.IsNullOrEmpty(m.FeatureNameOrId)))
        {
            // The header match is exact and case-sensitive, and the first AI entry wins if the
            // model returned a header twice.
            var mappingResult = aiMappeds.Headers.FirstOrDefault(h => h.Header.Equals(unmapped.ExcelHeader));
            // A field and language pair may occur only once across all mappings, compared
            // case-insensitively, and assignments made earlier in this loop count as well.
            // Example: the AI maps both Name and Title to field name with no language. Name is
            // assigned first, so when Title is checked a mapping with name and a null language
            // already exists, and Title stays unmapped.
            if (!string.IsNullOrEmpty(mappingResult?.FieldName) && !mappings.Any(m => string.Equals(m.FeatureNameOrId, mappingResult.FieldName, StringComparison.InvariantCultureIgnoreCase) && string.Equals(m.Language, mappingResult.FieldLanguage, StringComparison.InvariantCultureIgnoreCase)))
            {
                unmapped.FeatureNameOrId = mappingResult.FieldName;
                unmapped.Language = mappingResult.FieldLanguage;
                unmapped.DoImport = true;
            }
        }
    }

    #region ChatGpt
    /// <summary>
    /// Uploads must come first, because the message parts need the ids they write back onto each
    /// image and file. Upload failures throw from EnsureSuccessStatusCode, and a failed generation
    /// throws ArgumentException carrying the response body.
    /// </summary>
    public async Task<string> GetValueGenerationAsync(AiIntegrationPromptValue userMessage)
    {
        foreach (var image in userMessage.Images)
        {
            // Images are uploaded with purpose vision and other files with purpose assistants.
            // Both ask the service to expire the upload 3600 seconds, one hour, after its creation
            // time.
            var contentStream = new MultipartFormDataContent
            {
                { new StringContent("vision"), "purpose" },
                { new StreamContent(new MemoryStream(image.FileData)), "file", image.FileName! },
                {new StringContent("created_at"), "expires_after[anchor]"},
                {new StringContent("3600"), "expires_after[seconds]"}
            };

            var response = await _httpClient.PostAsync("files", contentStream);
            response.EnsureSuccessStatusCode();
            var imageResult = await response.Content.ReadAsStringAsync();
            var imageReturned =
                JsonSerializer.Deserialize<ChatResponse>(imageResult);
            image.OpenAiFileId = imageReturned!.Id;
        }

        foreach (var file in userMessage.Files)
        {
            var contentStream = new MultipartFormDataContent
            {
                { new StringContent("assistants"), "purpose" },
                { new StreamContent(new MemoryStream(file.FileData)), "file", file.FileName! },
                {new StringContent("created_at"), "expires_after[anchor]"},
                {new StringContent("3600"), "expires_after[seconds]"}
            };

            var fileResponse = await _httpClient.PostAsync("files", contentStream);
            var fileResult = await fileResponse.Content.ReadAsStringAsync();
            fileResponse.EnsureSuccessStatusCode();
            var fileReturned =
                JsonSerializer.Deserialize<ChatResponse>(fileResult);
            file.OpenAiFileId = fileReturned!.Id;
        }
        
        // One user message holds everything: its first part is the prompt text, and image parts
        // and then file parts are appended after it.
        var aiMapping = new ChatRequestMessages()
        {
            Model = _openAiSettings.Model,
            MaxTokens = _openAiSettings.MaxTokens,
            Temperature = _openAiSettings.Temperature,
            Input = new List<ChatMessage>()
            {
                new()
                {
                    Role = "user",
                    Content = new List<ChatMessageContent>
                    {
                        new()
                        {
                            Type = "input_text",
                            Text = userMessage.PromptValue
                        }
                    }
                }
            }
        };


            // Each part refers to the id stored during upload instead of resending the data.
            foreach (var image in userMessage.Images)
            {
                aiMapping.Input.First().Content.Add(new ChatMessageContent()
                {
                    Type = "input_image",
                    FileId = image.OpenAiFileId
                });
            }

            foreach (var file in userMessage.Files)
            {
                aiMapping.Input.First().Content.Add(new ChatMessageContent()
                {
                    Type = "input_file",
                    FileId = file.OpenAiFileId
                });
            }

            // Skipping nulls keeps each part to its own fields. The text part sends no file_id,
            // file parts send no text, and an unset MaxTokens or Temperature is left out of the
            // body.
            var mappingOptions = new JsonSerializerOptions
            {
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
            };
            var mappingJsonBody = new StringContent(
                JsonSerializer.Serialize(aiMapping, mappingOptions),
                Encoding.UTF8,
                "application/json"
            );
            
            

            var mappingResponse = await _httpClient.PostAsync("responses", mappingJsonBody);
            var mappingResponseString = await mappingResponse.Content.ReadAsStringAsync();
            // The body is read before the status check, so the service's error text reaches the
            // caller in the exception message.
            if (!mappingResponse.IsSuccessStatusCode)
            {
                throw new ArgumentException(mappingResponseString);
            }

            var mappingResponseObj = JsonSerializer.Deserialize<ChatResponse>(mappingResponseString);
            // The stored response is deleted once its content is in memory; the result of the
            // delete is not checked.
            await _httpClient.DeleteAsync($"responses/{mappingResponseObj.Id}");
            // Takes the first output item of type message and its first output_text part. Any
            // missing step yields an empty string instead of null.
            var result = mappingResponseObj?
                    .Output?
                    .FirstOrDefault(o => o.Type == "message")?.Content?
                    .FirstOrDefault(c => c.Type == "output_text")
                    ?.Text
                ?? string.Empty;
        return result;
    }
    #endregion

    #region Mappings
    /// <summary>
    /// Sends the headers, feature configs and language list as JSON inside the prompt, with
    /// function_call set to auto, so the model may or may not answer through the function. The
    /// mappings object passed in is changed in place and returned.
    /// </summary>
    public async Task<ImporterStandardItems.ImportMappings> GetMapping(ImporterStandardItems.ImportMappings mappings, List<FeatureModel> configs, List<string> languages)
    {
        // JSON Schema for the function arguments: an object with a headers array whose items need
        // header, fieldName and fieldCaption, while fieldLanguage is optional.
        var functionAiMapping = new
        {
            name = "get_mapping",
            description = "Get mapping for import",
            parameters = new
            {
                type = "object",
                properties = new
                {
                    headers = new
                    {
                        type = "array",
                        description = "List of mappings",
                        items = new
                        {
                            type = "object",
                            properties = new
                            {
                                header = new { type = "string", description = "The display name of the field." },
                                fieldName = new { type = "string", description = "The internal name used for mapping." },
                                fieldCaption = new
                                {
                                    type = "string", description = "Caption of the field, usually user readable."
                                },
                                fieldLanguage = new
                                {
                                    type = "string", description = "Language of the field, if it has a language."
                                }
                            },
                            required = new[] { "header", "fieldName", "fieldCaption" }
                        }
                    }
                },
                required = new[] { "headers" }
            }
        };
        // Serialized with default options, so member names such as function_call are sent exactly
        // as written, and the model name is fixed here instead of taken from settings.
        var aiMapping = new
        {
            model = "gpt-4o",
            messages = new List<ChatMapping>
            {
                new()
                {
                    Role = "system",
                    Content =
                        "You are a precise data mapping assistant. Your task is to map Excel import headers to available field definitions."
                },
                new()
                {
                    Role = "user",
                    Content =
                        $"### Input\n- Import headers: {JsonSerializer.Serialize(mappings.Select(m => m.ExcelHeader))}\n- Import fields: {JsonSerializer.Serialize(configs)}\n\n- Language list: {JsonSerializer.Serialize(languages)}\n\n### Task\n- Match each 'Import header' to the best-fitting field from 'Import fields'.\n- Use 'Field Name', 'Field Caption'. - If 'IncludeLanguageCode' is true, choose the most appropriate language code from 'Language list' and assign it to the 'Field Language' field.\n- Each field can be used **only once**.\n### Output format\nReturn a full list of mappings\nInclude all import headers, even if some fields could not be mapped (set MappedField to null in that case)."
                }
            },
            functions = new[]
            {
                functionAiMapping
            },
            function_call = "auto"
        };
        var mappingJsonBody = new StringContent(
            JsonSerializer.Serialize(aiMapping),
            Encoding.UTF8,
            "application/json"
        );

        var mappingResponse = await _httpClient.PostAsync("chat/completions", mappingJsonBody);
        mappingResponse.EnsureSuccessStatusCode();
        var functionMappingResult = await mappingResponse.Content.ReadAsStringAsync();

        var functionMappingResponseObj = JsonSerializer.Deserialize<ChatResponseMapping>(functionMappingResult);
        // Only the first choice is read, and only its function-call arguments; plain text content
        // in the reply is ignored.
        var aiMappingAsString = functionMappingResponseObj?.Choices?
            .FirstOrDefault()?
            .Message?.FunctionCall?.Arguments;
        // When no function call came back, the mappings are returned unchanged.
        if (aiMappingAsString != null)
        {
            var aiMapped = JsonSerializer.Deserialize<HeadersMappingModel>(aiMappingAsString);
            addAiMappingToMappings(mappings, aiMapped);
            
        }
        return mappings;
    }
    #endregion
}
