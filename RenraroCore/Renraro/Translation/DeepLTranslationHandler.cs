using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json.Linq;
using Pims.Dal.Translation;
using Renraro.Lib.Http;

namespace Renraro.Translation
{
    /// <summary>
    /// Translates texts and keeps glossaries with the DeepL service (API v2). The service address
    /// is DeepL's (free or pro account) unless the environment variable RENRARO_DEEPL_URL names
    /// another one.
    /// </summary>
    public class DeepLTranslationHandler
    {
        public const string AddressVariable = "RENRARO_DEEPL_URL";

        public TranslationServiceType? TranslationService { get; set; }
        public string GoogleTranslateAPIKey { get; set; }
        public string DeepLAPIKey { get; set; }
        public TranslationDeepLAccountType? DeepLAccountType { get; set; }

        string baseAddress
        {
            get
            {
                string configured = Environment.GetEnvironmentVariable(AddressVariable);
                if (!string.IsNullOrWhiteSpace(configured))
                    return configured.TrimEnd('/');
                return DeepLAccountType == TranslationDeepLAccountType.Pro ? "https://api.deepl.com" : "https://api-free.deepl.com";
            }
        }

        /// <summary>The texts translated one to one, in their order.</summary>
        public List<string> TranslateValues(string[] values, string sourceLanguage, string targetLanguage)
        {
            var form = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("source_lang", sourceLanguage.ToUpperInvariant()),
                new KeyValuePair<string, string>("target_lang", targetLanguage.ToUpperInvariant())
            };
            form.AddRange(values.Select(v => new KeyValuePair<string, string>("text", v)));
            JObject result = JObject.Parse(send(HttpMethod.Post, "/v2/translate", new FormUrlEncodedContent(form)));
            return result["translations"].Select(t => (string)t["text"]).ToList();
        }

        public IGlossariesModel GetGlossaries()
        {
            JObject result = JObject.Parse(send(HttpMethod.Get, "/v2/glossaries", null));
            var glossaries = result["glossaries"].Select(toGlossary).ToList();
            var duplicates = glossaries.GroupBy(g => (g.Name, g.SourceLanguage, g.TargetLanguage)).Where(g => g.Count() > 1).Select(g => g.Key.Name).ToList();
            return new GlossariesModel
            {
                Glossaries = glossaries,
                DuplicateMessage = duplicates.Count == 0 ? null : "Glossaries kept more than once: " + string.Join(", ", duplicates)
            };
        }

        /// <summary>The glossary with its entries.</summary>
        public TranslationGlossary GetGlossary(Guid glossaryId, string sourceLanguage = null, string targetLanguage = null)
        {
            TranslationGlossary glossary = toGlossary(JObject.Parse(send(HttpMethod.Get, "/v2/glossaries/" + glossaryId, null)));
            string entries = send(HttpMethod.Get, "/v2/glossaries/" + glossaryId + "/entries", null, "text/tab-separated-values");
            glossary.Entries = entries.Split('\n', StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.TrimEnd('\r').Split('\t'))
                .Where(pair => pair.Length == 2)
                .ToDictionary(pair => pair[0], pair => pair[1]);
            return glossary;
        }

        /// <summary>Creates the glossary with its entries; returns it with its new id.</summary>
        public TranslationGlossary CreateGlossaryAndDictionary(TranslationGlossary glossary)
        {
            var form = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("name", glossary.Name ?? ""),
                new KeyValuePair<string, string>("source_lang", (glossary.SourceLanguage ?? "").ToUpperInvariant()),
                new KeyValuePair<string, string>("target_lang", (glossary.TargetLanguage ?? "").ToUpperInvariant()),
                new KeyValuePair<string, string>("entries", string.Join("\n", (glossary.Entries ?? new Dictionary<string, string>()).Select(e => e.Key + "\t" + e.Value))),
                new KeyValuePair<string, string>("entries_format", "tsv")
            });
            return toGlossary(JObject.Parse(send(HttpMethod.Post, "/v2/glossaries", form)));
        }

        /// <summary>A glossary cannot be changed at the service: it is replaced by a new one.</summary>
        public TranslationGlossary EditGlossary(TranslationGlossary glossary)
        {
            if (glossary.Id.HasValue)
            {
                DeleteGlossary(glossary.Id.Value, glossary.SourceLanguage, glossary.TargetLanguage);
            }
            return CreateGlossaryAndDictionary(glossary);
        }

        public void DeleteGlossary(Guid glossaryId, string sourceLanguage = null, string targetLanguage = null)
        {
            send(HttpMethod.Delete, "/v2/glossaries/" + glossaryId, null);
        }

        static TranslationGlossary toGlossary(JToken token)
        {
            return new TranslationGlossary
            {
                Id = Guid.Parse((string)token["glossary_id"]),
                Name = (string)token["name"],
                SourceLanguage = (string)token["source_lang"],
                TargetLanguage = (string)token["target_lang"],
                EntryCount = (int?)token["entry_count"] ?? 0
            };
        }

        string send(HttpMethod method, string path, HttpContent content, string accept = "application/json")
        {
            if (TranslationService != TranslationServiceType.DeepL || string.IsNullOrWhiteSpace(DeepLAPIKey))
            {
                throw new InvalidOperationException("DeepL is not configured as the translation service.");
            }
            using var client = PHttpClientFactory.Instance.CreateClient(null);
            using var request = new HttpRequestMessage(method, baseAddress + path) { Content = content };
            request.Headers.Authorization = new AuthenticationHeaderValue("DeepL-Auth-Key", DeepLAPIKey);
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(accept));
            using HttpResponseMessage response = client.Send(request);
            string text = new System.IO.StreamReader(response.Content.ReadAsStream(), Encoding.UTF8).ReadToEnd();
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException($"DeepL answered {(int)response.StatusCode}: {text}");
            }
            return text;
        }
    }
}
