// Stand-in for Azure AD and Microsoft Graph on 127.0.0.1. It signs an application in with its
// client credentials (POST {tenant}/oauth2/v2.0/token), and answers the Graph calls of the
// directory sync from its own users and groups: GET users, GET groups ($filter startswith /
// eq on displayName), POST groups, DELETE groups/{id}, GET groups/{id}/members, GET me/memberOf
// (the user named by the bearer token's e-mail claim).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace AzureADStandIn
{
    public sealed class AzureADStandInServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly ConcurrentDictionary<string, bool> appTokens = new ConcurrentDictionary<string, bool>();
        private readonly object sync = new object();

        public string TenantId { get; }
        public string ClientId { get; }
        public string ClientSecret { get; }
        public string BaseUrl { get; }
        public string LoginUrl => BaseUrl;
        public string GraphUrl => BaseUrl + "v1.0/";

        public List<DirectoryUser> Users { get; } = new List<DirectoryUser>();
        public List<DirectoryGroup> Groups { get; } = new List<DirectoryGroup>();

        public AzureADStandInServer(string tenantId, string clientId, string clientSecret)
        {
            TenantId = tenantId;
            ClientId = clientId;
            ClientSecret = clientSecret;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            Task.Run(acceptLoop);
        }

        public void Dispose() => listener.Close();

        public DirectoryUser AddUser(string mail, string displayName = null)
        {
            lock (sync)
            {
                var user = new DirectoryUser { Id = Guid.NewGuid().ToString(), Mail = mail, DisplayName = displayName ?? mail };
                Users.Add(user);
                return user;
            }
        }

        public DirectoryGroup AddGroup(string displayName, params DirectoryUser[] members)
        {
            lock (sync)
            {
                var group = new DirectoryGroup { Id = Guid.NewGuid().ToString(), DisplayName = displayName };
                foreach (var member in members)
                    group.MemberIds.Add(member.Id);
                Groups.Add(group);
                return group;
            }
        }

        /// <summary>A user access token (unsigned JWT) for the user, meant for Graph, valid one hour.</summary>
        public static string IssueUserToken(string mail, string name = null)
        {
            static string b64(string json) => Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var payload = new JsonObject
            {
                ["aud"] = "00000003-0000-0000-c000-000000000000",
                ["email"] = mail,
                ["name"] = name ?? mail,
                ["nbf"] = now - 60,
                ["exp"] = now + 3600
            };
            return b64("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." + b64(payload.ToJsonString()) + ".";
        }

        private async Task acceptLoop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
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
                string path = context.Request.Url.AbsolutePath.Trim('/');
                string method = context.Request.HttpMethod;
                if (method == "POST" && path == TenantId + "/oauth2/v2.0/token")
                    body = token(context.Request, out status);
                else if (path.StartsWith("v1.0/"))
                    body = graph(method, path.Substring("v1.0/".Length), context.Request, out status);
                else
                {
                    status = 404;
                    body = error("NotFound", "Unknown path " + path);
                }
            }
            catch (Exception e)
            {
                status = 400;
                body = error("BadRequest", e.Message);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static string error(string code, string message) => new JsonObject { ["error"] = new JsonObject { ["code"] = code, ["message"] = message } }.ToJsonString();

        private string token(HttpListenerRequest request, out int status)
        {
            string form = new StreamReader(request.InputStream).ReadToEnd();
            var values = form.Split('&').Select(p => p.Split('=', 2)).ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
            if (!values.TryGetValue("grant_type", out string grant) || grant != "client_credentials"
                || values.GetValueOrDefault("client_id") != ClientId || values.GetValueOrDefault("client_secret") != ClientSecret)
            {
                status = 401;
                return new JsonObject { ["error"] = "invalid_client", ["error_description"] = "Invalid client credentials." }.ToJsonString();
            }
            status = 200;
            string accessToken = Guid.NewGuid().ToString("N");
            appTokens[accessToken] = true;
            return new JsonObject { ["token_type"] = "Bearer", ["expires_in"] = 3599, ["access_token"] = accessToken }.ToJsonString();
        }

        private static JsonObject toJson(DirectoryUser u) => new JsonObject { ["id"] = u.Id, ["mail"] = u.Mail, ["userPrincipalName"] = u.Mail, ["displayName"] = u.DisplayName };

        private static JsonObject toJson(DirectoryGroup g) => new JsonObject { ["id"] = g.Id, ["displayName"] = g.DisplayName };

        private static string collection(IEnumerable<JsonObject> items) => new JsonObject { ["value"] = new JsonArray(items.ToArray()) }.ToJsonString();

        private string graph(string method, string path, HttpListenerRequest request, out int status)
        {
            status = 200;
            string auth = request.Headers["Authorization"] ?? "";
            string bearer = auth.StartsWith("Bearer ") ? auth.Substring(7) : null;
            lock (sync)
            {
                if (path == "me/memberOf" && method == "GET")
                {
                    string mail = bearer == null ? null : mailOfUserToken(bearer);
                    DirectoryUser me = Users.FirstOrDefault(u => string.Equals(u.Mail, mail, StringComparison.OrdinalIgnoreCase));
                    if (me == null)
                    {
                        status = 401;
                        return error("InvalidAuthenticationToken", "Access token is invalid.");
                    }
                    return collection(Groups.Where(g => g.MemberIds.Contains(me.Id)).Select(toJson));
                }
                if (bearer == null || !appTokens.ContainsKey(bearer))
                {
                    status = 401;
                    return error("InvalidAuthenticationToken", "Access token is empty or invalid.");
                }
                string filter = request.QueryString["$filter"];
                if (method == "GET" && path == "users")
                    return collection(Users.Select(toJson));
                if (method == "GET" && path == "groups")
                    return collection(filterGroups(filter).Select(toJson));
                if (method == "POST" && path == "groups")
                {
                    JsonNode body = JsonNode.Parse(new StreamReader(request.InputStream).ReadToEnd());
                    var group = new DirectoryGroup { Id = Guid.NewGuid().ToString(), DisplayName = (string)body["displayName"] };
                    Groups.Add(group);
                    status = 201;
                    return toJson(group).ToJsonString();
                }
                Match m = Regex.Match(path, "^groups/([^/]+)(/members)?$");
                DirectoryGroup target = m.Success ? Groups.FirstOrDefault(g => g.Id == m.Groups[1].Value) : null;
                if (m.Success && target == null)
                {
                    status = 404;
                    return error("Request_ResourceNotFound", "Group " + m.Groups[1].Value + " does not exist.");
                }
                if (m.Success && method == "DELETE" && !m.Groups[2].Success)
                {
                    Groups.Remove(target);
                    status = 204;
                    return "";
                }
                if (m.Success && method == "GET" && m.Groups[2].Success)
                    return collection(Users.Where(u => target.MemberIds.Contains(u.Id)).Select(toJson));
                status = 404;
                return error("NotFound", method + " " + path);
            }
        }

        private IEnumerable<DirectoryGroup> filterGroups(string filter)
        {
            if (string.IsNullOrEmpty(filter))
                return Groups.ToList();
            Match starts = Regex.Match(filter, @"^startswith\(displayName,'((?:[^']|'')*)'\)$");
            if (starts.Success)
                return Groups.Where(g => g.DisplayName.StartsWith(starts.Groups[1].Value.Replace("''", "'"), StringComparison.OrdinalIgnoreCase)).ToList();
            Match eq = Regex.Match(filter, @"^displayName eq '((?:[^']|'')*)'$");
            if (eq.Success)
                return Groups.Where(g => string.Equals(g.DisplayName, eq.Groups[1].Value.Replace("''", "'"), StringComparison.OrdinalIgnoreCase)).ToList();
            throw new InvalidOperationException("Unsupported filter: " + filter);
        }

        private static string mailOfUserToken(string jwt)
        {
            string[] parts = jwt.Split('.');
            if (parts.Length < 2)
                return null;
            string payload = parts[1].Replace('-', '+').Replace('_', '/');
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            JsonNode claims = JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
            return (string)claims["email"] ?? (string)claims["upn"];
        }
    }
}
