// Stand-in for the DeepL translation service (API v2) on 127.0.0.1. Calls need the header
// "Authorization: DeepL-Auth-Key <key>". Glossaries are kept in memory (POST/GET/DELETE
// /v2/glossaries, GET /v2/glossaries/{id}/entries as TSV). POST /v2/translate translates word by
// word with the entries of the glossaries for the language pair; other words stay as they are.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace TranslationServiceStandIn
{
    public sealed class TranslationServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _authKey;
        private readonly Dictionary<string, Glossary> _glossaries = new Dictionary<string, Glossary>();
        private readonly object _lock = new object();

        private sealed class Glossary
        {
            public string Id, Name, Source, Target;
            public DateTime Created;
            public Dictionary<string, string> Entries;
        }

        public TranslationServer(string prefix, string authKey)
        {
            _listener.Prefixes.Add(prefix);
            _authKey = authKey;
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await _listener.GetContextAsync(); }
                    catch { break; }
                    _ = Task.Run(() => Handle(context));
                }
            });
        }

        public void Dispose()
        {
            if (_listener.IsListening) _listener.Stop();
            _listener.Close();
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath.TrimEnd('/');
            int status;
            string body = null, contentType = "application/json";
            try
            {
                if (request.Headers["Authorization"] != "DeepL-Auth-Key " + _authKey)
                {
                    (status, body) = (403, "{\"message\":\"Authorization failed\"}");
                }
                else
                {
                    lock (_lock)
                    {
                        (status, body, contentType) = Route(request.HttpMethod, path, request);
                    }
                }
            }
            catch (Exception exception)
            {
                (status, body) = (400, new JsonObject { ["message"] = exception.Message }.ToJsonString());
            }
            context.Response.StatusCode = status;
            if (body != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = contentType;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            context.Response.Close();
        }

        private (int, string, string) Route(string method, string path, HttpListenerRequest request)
        {
            const string json = "application/json";
            string[] segments = path.Trim('/').Split('/');
            if (method == "POST" && path == "/v2/translate")
            {
                List<KeyValuePair<string, string>> form = ReadForm(request);
                string source = form.First(p => p.Key == "source_lang").Value;
                string target = form.First(p => p.Key == "target_lang").Value;
                var translations = new JsonArray(form.Where(p => p.Key == "text")
                    .Select(p => (JsonNode)new JsonObject { ["detected_source_language"] = source, ["text"] = Translate(p.Value, source, target) }).ToArray());
                return (200, new JsonObject { ["translations"] = translations }.ToJsonString(), json);
            }
            if (segments.Length >= 2 && segments[0] == "v2" && segments[1] == "glossaries")
            {
                if (segments.Length == 2 && method == "GET")
                    return (200, new JsonObject { ["glossaries"] = new JsonArray(_glossaries.Values.Select(g => (JsonNode)Describe(g)).ToArray()) }.ToJsonString(), json);
                if (segments.Length == 2 && method == "POST")
                {
                    List<KeyValuePair<string, string>> form = ReadForm(request);
                    string value(string key) => form.FirstOrDefault(p => p.Key == key).Value;
                    var glossary = new Glossary
                    {
                        Id = Guid.NewGuid().ToString(),
                        Name = value("name"),
                        Source = value("source_lang")?.ToLowerInvariant(),
                        Target = value("target_lang")?.ToLowerInvariant(),
                        Created = DateTime.UtcNow,
                        Entries = (value("entries") ?? "").Split('\n', StringSplitOptions.RemoveEmptyEntries)
                            .Select(l => l.TrimEnd('\r').Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                    };
                    _glossaries[glossary.Id] = glossary;
                    return (201, Describe(glossary).ToJsonString(), json);
                }
                if (segments.Length >= 3 && _glossaries.TryGetValue(segments[2], out Glossary found))
                {
                    if (segments.Length == 3 && method == "GET") return (200, Describe(found).ToJsonString(), json);
                    if (segments.Length == 3 && method == "DELETE") { _glossaries.Remove(found.Id); return (204, null, json); }
                    if (segments.Length == 4 && segments[3] == "entries" && method == "GET")
                        return (200, string.Join("\n", found.Entries.Select(e => e.Key + "\t" + e.Value)), "text/tab-separated-values");
                }
                return (404, "{\"message\":\"Glossary not found\"}", json);
            }
            return (404, "{\"message\":\"Not found\"}", json);
        }

        private string Translate(string text, string source, string target)
        {
            var entries = _glossaries.Values
                .Where(g => string.Equals(g.Source, source, StringComparison.OrdinalIgnoreCase) && string.Equals(g.Target, target, StringComparison.OrdinalIgnoreCase))
                .SelectMany(g => g.Entries).GroupBy(e => e.Key, StringComparer.OrdinalIgnoreCase).ToDictionary(g => g.Key, g => g.First().Value, StringComparer.OrdinalIgnoreCase);
            return string.Join(" ", text.Split(' ').Select(word => entries.TryGetValue(word, out string translated) ? translated : word));
        }

        private static JsonObject Describe(Glossary g) => new JsonObject
        {
            ["glossary_id"] = g.Id, ["name"] = g.Name, ["ready"] = true, ["source_lang"] = g.Source, ["target_lang"] = g.Target,
            ["creation_time"] = g.Created.ToString("o"), ["entry_count"] = g.Entries.Count
        };

        private static List<KeyValuePair<string, string>> ReadForm(HttpListenerRequest request)
        {
            using StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8);
            return reader.ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
                .Select(p => new KeyValuePair<string, string>(WebUtility.UrlDecode(p[0]), p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "")).ToList();
        }
    }
}
