// Stand-in for the OpenAI HTTP API (POST files, POST responses, DELETE responses/{id},
// POST chat/completions) on 127.0.0.1. Answers are computed from the request: a response text
// is built from the prompt and the uploaded files, and the get_mapping function call maps each
// header to the most similar field by name/caption.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace OpenAiStandIn
{
	public sealed class OpenAiStandInServer : IDisposable
	{
		private readonly HttpListener _listener = new HttpListener();
		private readonly ConcurrentDictionary<string, UploadedFile> _files = new ConcurrentDictionary<string, UploadedFile>();
		private readonly ConcurrentDictionary<string, string> _responses = new ConcurrentDictionary<string, string>();
		private int _nextId;

		/// <summary>Base URL with trailing slash, e.g. http://127.0.0.1:5123/v1/ (the form OpenAiSettings.Url takes).</summary>
		public string BaseUrl { get; }

		public IReadOnlyCollection<UploadedFile> Files => _files.Values.ToList();
		public int StoredResponseCount => _responses.Count;

		public OpenAiStandInServer(int port = 0)
		{
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			BaseUrl = "http://127.0.0.1:" + port + "/v1/";
			_listener.Prefixes.Add(BaseUrl);
			_listener.Start();
			Task.Run(acceptLoop);
		}

		public void Dispose()
		{
			_listener.Close();
		}

		private async Task acceptLoop()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await _listener.GetContextAsync(); }
				catch (Exception) { return; }
				_ = Task.Run(() => handle(context));
			}
		}

		private void handle(HttpListenerContext context)
		{
			int status = 200;
			string body;
			try
			{
				string auth = context.Request.Headers["Authorization"];
				string path = context.Request.Url.AbsolutePath.Substring("/v1/".Length).TrimEnd('/');
				string method = context.Request.HttpMethod;
				if (auth == null || !auth.StartsWith("Bearer ") || auth.Length <= "Bearer ".Length)
				{
					status = 401;
					body = error("Missing bearer authentication in header");
				}
				else if (method == "POST" && path == "files")
					body = uploadFile(context.Request);
				else if (method == "POST" && path == "responses")
					body = createResponse(readJson(context.Request), out status);
				else if (method == "DELETE" && path.StartsWith("responses/"))
					body = deleteResponse(path.Substring("responses/".Length), out status);
				else if (method == "POST" && path == "chat/completions")
					body = chatCompletion(readJson(context.Request), out status);
				else
				{
					status = 404;
					body = error("Unknown request URL: " + method + " /v1/" + path);
				}
			}
			catch (Exception e)
			{
				status = 400;
				body = error(e.Message);
			}

			byte[] bytes = Encoding.UTF8.GetBytes(body);
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		private string newId(string prefix) => prefix + Interlocked.Increment(ref _nextId).ToString("D6");

		private static string error(string message) => new JsonObject { ["error"] = new JsonObject { ["message"] = message } }.ToJsonString();

		private static JsonNode readJson(HttpListenerRequest request)
		{
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
				return JsonNode.Parse(reader.ReadToEnd());
		}

		#region files
		private string uploadFile(HttpListenerRequest request)
		{
			string contentType = request.ContentType ?? "";
			int boundaryParameter = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
			if (boundaryParameter < 0)
				throw new InvalidOperationException("Expected multipart/form-data");
			string boundary = contentType.Substring(boundaryParameter + "boundary=".Length).Trim('"');
			byte[] data;
			using (MemoryStream ms = new MemoryStream())
			{
				request.InputStream.CopyTo(ms);
				data = ms.ToArray();
			}

			Dictionary<string, string> fields = new Dictionary<string, string>();
			UploadedFile file = null;
			foreach (MultipartPart part in MultipartPart.Parse(data, boundary))
			{
				if (part.FileName != null)
					file = new UploadedFile { FileName = part.FileName, Data = part.Content };
				else
					fields[part.Name] = Encoding.UTF8.GetString(part.Content);
			}
			if (file == null)
				throw new InvalidOperationException("'file' is a required property");
			if (!fields.TryGetValue("purpose", out string purpose))
				throw new InvalidOperationException("'purpose' is a required property");

			file.Id = newId("file-");
			file.Purpose = purpose;
			_files[file.Id] = file;
			return new JsonObject
			{
				["id"] = file.Id,
				["object"] = "file",
				["bytes"] = file.Data.Length,
				["filename"] = file.FileName,
				["purpose"] = purpose
			}.ToJsonString();
		}
		#endregion

		#region responses
		private string createResponse(JsonNode request, out int status)
		{
			status = 200;
			JsonArray input = request?["input"] as JsonArray;
			if (input == null || input.Count == 0)
			{
				status = 400;
				return error("Missing required parameter: 'input'.");
			}

			List<string> texts = new List<string>();
			List<string> attachments = new List<string>();
			foreach (JsonNode message in input)
			{
				foreach (JsonNode part in message?["content"] as JsonArray ?? new JsonArray())
				{
					string type = (string)part["type"];
					if (type == "input_text")
						texts.Add((string)part["text"]);
					else if (type == "input_image" || type == "input_file")
					{
						string fileId = (string)part["file_id"];
						if (fileId == null || !_files.TryGetValue(fileId, out UploadedFile file))
						{
							status = 400;
							return error("Invalid 'file_id': '" + fileId + "'.");
						}
						attachments.Add((type == "input_image" ? "image " : "file ") + file.FileName + " (" + file.Data.Length + " bytes)");
					}
				}
			}

			string text = GenerateText(string.Join(" ", texts), attachments, (int?)request["max_output_tokens"]);
			string id = newId("resp_");
			_responses[id] = text;
			return new JsonObject
			{
				["id"] = id,
				["object"] = "response",
				["model"] = (string)request["model"],
				["output"] = new JsonArray(new JsonObject
				{
					["type"] = "message",
					["role"] = "assistant",
					["content"] = new JsonArray(new JsonObject { ["type"] = "output_text", ["text"] = text })
				})
			}.ToJsonString();
		}

		/// <summary>
		/// The generated value: the prompt's sentences, followed by what was attached, cut to
		/// maxTokens words when given.
		/// </summary>
		public static string GenerateText(string prompt, IEnumerable<string> attachments, int? maxTokens)
		{
			List<string> words = (prompt ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries).ToList();
			List<string> attached = attachments.ToList();
			if (attached.Count > 0)
				words.AddRange(("Based on " + string.Join(", ", attached) + ".").Split(' '));
			if (maxTokens.HasValue && words.Count > maxTokens.Value)
				words = words.Take(maxTokens.Value).ToList();
			return string.Join(" ", words);
		}

		private string deleteResponse(string id, out int status)
		{
			status = 200;
			if (!_responses.TryRemove(id, out _))
			{
				status = 404;
				return error("Response with id '" + id + "' not found.");
			}
			return new JsonObject { ["id"] = id, ["object"] = "response", ["deleted"] = true }.ToJsonString();
		}
		#endregion

		#region chat/completions
		private string chatCompletion(JsonNode request, out int status)
		{
			status = 200;
			JsonArray messages = request?["messages"] as JsonArray;
			if (messages == null || messages.Count == 0)
			{
				status = 400;
				return error("Missing required parameter: 'messages'.");
			}
			string userText = string.Join("\n", messages.Where(m => (string)m?["role"] == "user").Select(m => (string)m["content"]));
			JsonArray functions = request["functions"] as JsonArray;
			JsonNode function = functions?.FirstOrDefault(f => (string)f?["name"] == "get_mapping");

			JsonObject message = new JsonObject { ["role"] = "assistant" };
			string finishReason;
			if (function != null)
			{
				List<string> headers = jsonListAfter(userText, "Import headers:").Select(n => (string)n).ToList();
				List<JsonNode> fields = jsonListAfter(userText, "Import fields:");
				List<string> languages = jsonListAfter(userText, "Language list:").Select(n => (string)n).ToList();
				message["content"] = null;
				message["function_call"] = new JsonObject
				{
					["name"] = "get_mapping",
					["arguments"] = MapHeaders(headers, fields, languages).ToJsonString()
				};
				finishReason = "function_call";
			}
			else
			{
				message["content"] = GenerateText(userText, Enumerable.Empty<string>(), (int?)request["max_tokens"]);
				finishReason = "stop";
			}

			return new JsonObject
			{
				["id"] = newId("chatcmpl-"),
				["object"] = "chat.completion",
				["model"] = (string)request["model"],
				["choices"] = new JsonArray(new JsonObject { ["index"] = 0, ["message"] = message, ["finish_reason"] = finishReason })
			}.ToJsonString();
		}

		private static List<JsonNode> jsonListAfter(string text, string label)
		{
			int i = text.IndexOf(label, StringComparison.Ordinal);
			if (i < 0)
				return new List<JsonNode>();
			int start = text.IndexOf('[', i);
			int depth = 0;
			bool inString = false;
			for (int j = start; j < text.Length; j++)
			{
				char c = text[j];
				if (inString)
				{
					if (c == '\\') j++;
					else if (c == '"') inString = false;
				}
				else if (c == '"') inString = true;
				else if (c == '[') depth++;
				else if (c == ']' && --depth == 0)
					return JsonNode.Parse(text.Substring(start, j - start + 1)).AsArray().ToList();
			}
			return new List<JsonNode>();
		}

		/// <summary>
		/// Maps every header to the most similar field (name or caption, ignoring case, spaces and
		/// punctuation, and a language code in the header); each field is used once; headers with no
		/// field similar enough get null. A language is chosen for fields that include a language code.
		/// </summary>
		public static JsonObject MapHeaders(List<string> headers, List<JsonNode> fields, List<string> languages)
		{
			var candidates = new List<(double score, int header, int field, string language)>();
			for (int h = 0; h < headers.Count; h++)
			{
				string language = languages.FirstOrDefault(l => containsToken(headers[h], l));
				string header = normalize(language == null ? headers[h] : removeToken(headers[h], language));
				for (int f = 0; f < fields.Count; f++)
				{
					double score = Math.Max(similarity(header, normalize((string)fields[f]["FieldName"])),
											similarity(header, normalize((string)fields[f]["FieldCaption"])));
					candidates.Add((score, h, f, language));
				}
			}

			string[] fieldOfHeader = new string[headers.Count];
			string[] captionOfHeader = new string[headers.Count];
			string[] languageOfHeader = new string[headers.Count];
			HashSet<int> usedFields = new HashSet<int>();
			foreach (var c in candidates.Where(c => c.score >= 0.6).OrderByDescending(c => c.score))
			{
				if (fieldOfHeader[c.header] != null || usedFields.Contains(c.field))
					continue;
				usedFields.Add(c.field);
				fieldOfHeader[c.header] = (string)fields[c.field]["FieldName"];
				captionOfHeader[c.header] = (string)fields[c.field]["FieldCaption"];
				bool withLanguage = fields[c.field]["IncludeLanguageCode"]?.GetValue<bool>() ?? false;
				languageOfHeader[c.header] = withLanguage ? (c.language ?? languages.FirstOrDefault()) : null;
			}

			JsonArray result = new JsonArray();
			for (int h = 0; h < headers.Count; h++)
				result.Add(new JsonObject
				{
					["header"] = headers[h],
					["fieldName"] = fieldOfHeader[h],
					["fieldCaption"] = captionOfHeader[h],
					["fieldLanguage"] = languageOfHeader[h]
				});
			return new JsonObject { ["headers"] = result };
		}

		private static string[] tokens(string s) => (s ?? "").Split(new[] { ' ', '_', '-', '(', ')', '[', ']', '.', ':', '/' }, StringSplitOptions.RemoveEmptyEntries);

		private static bool containsToken(string s, string token) => tokens(s).Any(t => string.Equals(t, token, StringComparison.OrdinalIgnoreCase));

		private static string removeToken(string s, string token) => string.Join(" ", tokens(s).Where(t => !string.Equals(t, token, StringComparison.OrdinalIgnoreCase)));

		private static string normalize(string s) => new string((s ?? "").ToLowerInvariant().Where(char.IsLetterOrDigit).ToArray());

		/// <summary>1 - Levenshtein distance / longer length.</summary>
		private static double similarity(string a, string b)
		{
			if (a.Length == 0 || b.Length == 0)
				return 0;
			int[,] d = new int[a.Length + 1, b.Length + 1];
			for (int i = 0; i <= a.Length; i++) d[i, 0] = i;
			for (int j = 0; j <= b.Length; j++) d[0, j] = j;
			for (int i = 1; i <= a.Length; i++)
				for (int j = 1; j <= b.Length; j++)
					d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + (a[i - 1] == b[j - 1] ? 0 : 1));
			return 1.0 - (double)d[a.Length, b.Length] / Math.Max(a.Length, b.Length);
		}
		#endregion
	}
}
