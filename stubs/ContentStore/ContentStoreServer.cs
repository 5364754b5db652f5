// Stand-in for the remote Content Store service and its identity provider, on 127.0.0.1.
// Identity provider: POST /realms/{tenant}/protocol/openid-connect/token (client credentials) gives a
// bearer token when client id and secret match. Service: every /api/... call needs such a token and
// is served from memory: POST to a collection stores the JSON body under a new "id" and returns it,
// GET returns a stored object or a collection's objects, PUT replaces, PATCH merges, DELETE removes;
// a POSTed array replaces the collection; a multipart upload stores the file's name and size.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace ContentStoreStandIn
{
    public sealed class ContentStoreServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _clientId;
        private readonly string _clientSecret;
        private readonly ConcurrentDictionary<string, bool> _tokens = new ConcurrentDictionary<string, bool>();
        // path of a collection -> (id -> object); path of a single document -> object
        private readonly Dictionary<string, Dictionary<string, JsonObject>> _collections = new Dictionary<string, Dictionary<string, JsonObject>>();
        private readonly Dictionary<string, JsonNode> _documents = new Dictionary<string, JsonNode>();
        private readonly object _lock = new object();

        public ContentStoreServer(string prefix, string clientId, string clientSecret)
        {
            _listener.Prefixes.Add(prefix);
            _clientId = clientId;
            _clientSecret = clientSecret;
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
            string path = request.Url.AbsolutePath.Trim('/');
            int status;
            JsonNode result;
            try
            {
                if (request.HttpMethod == "POST" && path.StartsWith("realms/") && path.EndsWith("/protocol/openid-connect/token"))
                {
                    (status, result) = Token(request);
                }
                else if (!path.StartsWith("api/"))
                {
                    (status, result) = (404, null);
                }
                else if (!IsAuthorized(request))
                {
                    (status, result) = (401, null);
                }
                else
                {
                    lock (_lock)
                    {
                        (status, result) = Api(request.HttpMethod, path.Substring(4), request);
                    }
                }
            }
            catch (Exception exception)
            {
                (status, result) = (400, new JsonObject { ["error"] = exception.Message });
            }

            context.Response.StatusCode = status;
            if (result != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(result.ToJsonString());
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            context.Response.Close();
        }

        private (int, JsonNode) Token(HttpListenerRequest request)
        {
            Dictionary<string, string> form = ReadForm(ReadBody(request));
            // The client may send its credentials in the form or as basic authentication.
            string id = form.GetValueOrDefault("client_id");
            string secret = form.GetValueOrDefault("client_secret");
            string basic = request.Headers["Authorization"];
            if (basic != null && basic.StartsWith("Basic "))
            {
                string[] pair = Encoding.UTF8.GetString(Convert.FromBase64String(basic.Substring(6))).Split(':', 2);
                id = Uri.UnescapeDataString(pair[0]);
                secret = pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : null;
            }
            if (form.GetValueOrDefault("grant_type") != "client_credentials" || id != _clientId || secret != _clientSecret)
            {
                return (401, new JsonObject { ["error"] = "invalid_client" });
            }
            string token = Guid.NewGuid().ToString("N");
            _tokens[token] = true;
            return (200, new JsonObject { ["access_token"] = token, ["token_type"] = "Bearer", ["expires_in"] = 300 });
        }

        private bool IsAuthorized(HttpListenerRequest request)
        {
            string header = request.Headers["Authorization"];
            return header != null && header.StartsWith("Bearer ") && _tokens.ContainsKey(header.Substring(7));
        }

        private (int, JsonNode) Api(string method, string path, HttpListenerRequest request)
        {
            string[] segments = path.Split('/');
            string parent = string.Join("/", segments.Take(segments.Length - 1));
            string last = segments[segments.Length - 1];
            bool isItem = Guid.TryParse(last, out _) && segments.Length > 1;

            // The stores of a tenant are the stores kept here.
            if (method == "GET" && segments.Length == 3 && segments[0] == "tenants" && last == "stores")
            {
                return (200, new JsonObject { ["tenantId"] = segments[1], ["stores"] = new JsonArray(Collection("content-stores").Values.Select(s => s.DeepClone()).ToArray()) });
            }

            bool multipart = request.ContentType != null && request.ContentType.StartsWith("multipart/form-data");
            JsonNode body = multipart ? ReadMultipart(request) : ParseJson(ReadBody(request));

            switch (method)
            {
                case "GET":
                    if (isItem) return Collection(parent).TryGetValue(last, out JsonObject item) ? (200, item.DeepClone()) : (404, null);
                    if (_documents.TryGetValue(path, out JsonNode document)) return (200, document.DeepClone());
                    return (200, new JsonArray(Collection(path).Values.Select(o => o.DeepClone()).ToArray()));

                case "POST":
                    if (body is JsonArray array)
                    {
                        Dictionary<string, JsonObject> replaced = Collection(path);
                        replaced.Clear();
                        foreach (JsonObject element in array.OfType<JsonObject>())
                        {
                            string elementId = element["id"]?.GetValue<string>() ?? Guid.NewGuid().ToString();
                            element["id"] = elementId;
                            replaced[elementId] = (JsonObject)element.DeepClone();
                        }
                        return (200, null);
                    }
                    if (multipart || IsDocumentPath(last))
                    {
                        _documents[path] = body;
                        return (200, body.DeepClone());
                    }
                    JsonObject created = (JsonObject)body;
                    string id = created["id"]?.GetValue<string>();
                    if (id == null || Guid.TryParse(id, out Guid given) && given == Guid.Empty) id = Guid.NewGuid().ToString();
                    created["id"] = id;
                    Collection(path)[id] = created;
                    return (200, created.DeepClone());

                case "PUT":
                case "PATCH":
                    if (isItem)
                    {
                        Dictionary<string, JsonObject> collection = Collection(parent);
                        if (!collection.TryGetValue(last, out JsonObject existing)) return (404, null);
                        JsonObject updated = method == "PUT" ? (JsonObject)body : existing;
                        if (method == "PATCH")
                        {
                            foreach (KeyValuePair<string, JsonNode> property in ((JsonObject)body).ToList())
                            {
                                updated[property.Key] = property.Value?.DeepClone();
                            }
                        }
                        updated["id"] = last;
                        collection[last] = updated;
                        return (200, updated.DeepClone());
                    }
                    _documents[path] = body;
                    return (200, body.DeepClone());

                case "DELETE":
                    if (isItem) return Collection(parent).Remove(last) ? (200, null) : (404, null);
                    return _documents.Remove(path) ? (200, null) : (404, null);
            }
            return (405, null);
        }

        private static bool IsDocumentPath(string last) => last == "settings";

        private Dictionary<string, JsonObject> Collection(string path)
        {
            if (!_collections.TryGetValue(path, out Dictionary<string, JsonObject> collection))
            {
                collection = new Dictionary<string, JsonObject>();
                _collections[path] = collection;
            }
            return collection;
        }

        private static string ReadBody(HttpListenerRequest request)
        {
            using StreamReader reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8);
            return reader.ReadToEnd();
        }

        private static JsonNode ParseJson(string text) => string.IsNullOrWhiteSpace(text) ? new JsonObject() : JsonNode.Parse(text);

        private static Dictionary<string, string> ReadForm(string text)
        {
            return text.Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split('=', 2))
                .ToDictionary(p => Uri.UnescapeDataString(p[0].Replace('+', ' ')), p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "");
        }

        /// <summary>
        /// Keeps the form fields and, for the file part, its file name and size in bytes.
        /// </summary>
        private static JsonObject ReadMultipart(HttpListenerRequest request)
        {
            string boundary = "--" + request.ContentType.Split("boundary=")[1].Trim('"');
            using MemoryStream buffer = new MemoryStream();
            request.InputStream.CopyTo(buffer);
            string text = Encoding.Latin1.GetString(buffer.ToArray());
            JsonObject result = new JsonObject();
            foreach (string part in text.Split(boundary).Skip(1))
            {
                int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headerEnd < 0) continue;
                string headers = part.Substring(0, headerEnd);
                string content = part.Substring(headerEnd + 4);
                if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
                string name = Between(headers, "name=", ";", "\r\n")?.Trim('"');
                string fileName = Between(headers, "filename=", ";", "\r\n")?.Trim('"');
                if (fileName != null)
                {
                    result["fileName"] = fileName;
                    result["size"] = content.Length;
                }
                else if (name != null)
                {
                    result[name] = content;
                }
            }
            return result;
        }

        private static string Between(string text, string start, params string[] ends)
        {
            int index = text.IndexOf(start, StringComparison.Ordinal);
            if (index < 0) return null;
            index += start.Length;
            int end = ends.Select(e => text.IndexOf(e, index, StringComparison.Ordinal)).Where(i => i >= 0).DefaultIfEmpty(text.Length).Min();
            return text.Substring(index, end - index);
        }
    }
}
