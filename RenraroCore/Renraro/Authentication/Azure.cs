using Renraro.Lib.Exceptions;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Renraro.Lib.Http;

namespace Renraro.Authentication
{
    /// <summary>
    /// Azure AD through Microsoft Graph. The application signs in with its client secret
    /// (client-credentials); calls about the current user use the user's token. The endpoints are
    /// settings: app settings "Renraro:AzureLoginUrl" and "Renraro:GraphUrl" (or the environment
    /// variables RENRARO_AZURE_LOGIN_URL / RENRARO_GRAPH_URL), by default Microsoft's.
    /// </summary>
    public class Azure : IAuthenticate
    {
        private readonly string clientId;
        private readonly string tenantId;
        private readonly string clientSecret;
        private readonly string groupPrefix;
        private readonly HttpClient http;
        private string applicationToken;

        public Azure(string clientId, string tenantId, string clientSecret, string groupPrefix, string accessToken = null)
        {
            this.clientId = clientId;
            this.tenantId = tenantId;
            this.clientSecret = clientSecret;
            this.groupPrefix = groupPrefix ?? "";
            AccessToken = accessToken;
            http = PHttpClientFactory.Instance.CreateClient(new Uri(endpoint("Renraro:GraphUrl", "RENRARO_GRAPH_URL", "https://graph.microsoft.com/v1.0/")));
        }

        public string AccessToken { get; }

        public string GroupPrefix() => groupPrefix;

        public string LanguagePrefix() => groupPrefix + GroupForAuthentication.LanguageInfix;

        private static string endpoint(string appSetting, string environmentVariable, string defaultUrl)
        {
            string url = ConfigurationManager.AppSettings[appSetting];
            if (string.IsNullOrWhiteSpace(url))
                url = Environment.GetEnvironmentVariable(environmentVariable);
            if (string.IsNullOrWhiteSpace(url))
                url = defaultUrl;
            return url.EndsWith("/") ? url : url + "/";
        }

        private async Task<string> getApplicationTokenAsync()
        {
            if (applicationToken != null)
                return applicationToken;
            string loginUrl = endpoint("Renraro:AzureLoginUrl", "RENRARO_AZURE_LOGIN_URL", "https://login.microsoftonline.com/");
            using var client = PHttpClientFactory.Instance.CreateClient(new Uri(loginUrl));
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "client_credentials",
                ["client_id"] = clientId,
                ["client_secret"] = clientSecret,
                ["scope"] = "https://graph.microsoft.com/.default"
            });
            HttpResponseMessage response = await client.PostAsync($"{tenantId}/oauth2/v2.0/token", form);
            string body = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new InvalidConfigurationException("The directory refused the application sign-in: " + body);
            applicationToken = (string)JsonNode.Parse(body)["access_token"];
            return applicationToken;
        }

        private async Task<JsonNode> sendAsync(HttpMethod method, string path, JsonNode content = null, bool asUser = false)
        {
            var request = new HttpRequestMessage(method, path);
            string token = asUser ? AccessToken : await getApplicationTokenAsync();
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            if (content != null)
                request.Content = new StringContent(content.ToJsonString(), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await http.SendAsync(request);
            string body = await response.Content.ReadAsStringAsync();
            if (response.StatusCode == HttpStatusCode.Forbidden)
                throw new Renraro.Logic.Authentication.AccountIsMissingAdminRightsException();
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException($"{method} {path} failed ({(int)response.StatusCode}): {body}");
            return string.IsNullOrEmpty(body) ? null : JsonNode.Parse(body);
        }

        /// <summary>All pages of a Graph collection.</summary>
        private async Task<List<JsonNode>> getAllAsync(string path, bool asUser = false)
        {
            var result = new List<JsonNode>();
            string next = path;
            while (next != null)
            {
                JsonNode page = await sendAsync(HttpMethod.Get, next, asUser: asUser);
                result.AddRange(page["value"].AsArray());
                next = (string)page["@odata.nextLink"];
            }
            return result;
        }

        private static UserForAuthentication toUser(JsonNode u)
            => new UserForAuthentication((string)u["id"], (string)u["mail"] ?? (string)u["userPrincipalName"], (string)u["displayName"]);

        private GroupForAuthentication toGroup(JsonNode g) => new GroupForAuthentication((string)g["id"], (string)g["displayName"], groupPrefix);

        private static string quote(string s) => s.Replace("'", "''");

        public async Task<List<UserForAuthentication>> GetUsersAsync()
            => (await getAllAsync("users?$select=id,mail,userPrincipalName,displayName")).Select(toUser).ToList();

        public async Task<List<UserForAuthentication>> GetMembersOfGroupAsync(string groupName)
        {
            var groups = await getAllAsync($"groups?$filter=displayName eq '{quote(groupName)}'");
            var members = new List<UserForAuthentication>();
            foreach (JsonNode group in groups)
                members.AddRange((await getAllAsync($"groups/{group["id"]}/members")).Select(toUser));
            return members;
        }

        private async Task<List<GroupForAuthentication>> getPrefixedGroupsAsync()
            => (await getAllAsync($"groups?$filter=startswith(displayName,'{quote(groupPrefix)}')")).Select(toGroup).ToList();

        public async Task<List<GroupForAuthentication>> GetRenraroGroupsAsync()
            => (await getPrefixedGroupsAsync()).Where(g => !g.IsLanguageGroup).ToList();

        public async Task<List<GroupForAuthentication>> GetLanguageGroupsAsync()
            => (await getPrefixedGroupsAsync()).Where(g => g.IsLanguageGroup).ToList();

        private async Task createGroupsAsync(IEnumerable<string> names)
        {
            var existing = (await getPrefixedGroupsAsync()).Select(g => g.Name).ToHashSet(StringComparer.OrdinalIgnoreCase);
            foreach (string name in names.Where(n => !existing.Contains(n)))
            {
                await sendAsync(HttpMethod.Post, "groups", new JsonObject
                {
                    ["displayName"] = name,
                    ["mailEnabled"] = false,
                    ["mailNickname"] = new string(name.Where(char.IsLetterOrDigit).ToArray()),
                    ["securityEnabled"] = true
                });
            }
        }

        public Task CreateRenraroGroupsAsync(List<string> groups)
            => createGroupsAsync(groups.Select(g => groupPrefix + g));

        public Task CreateLanguageGroupsAsync(List<string> languages)
            => createGroupsAsync(languages.SelectMany(l => new[] { LanguagePrefix() + l + GroupForAuthentication.ReaderPostfix, LanguagePrefix() + l + GroupForAuthentication.EditorPostfix }));

        public async Task DeleteRenraroGroupsAsync(List<string> groupIds)
        {
            foreach (string id in groupIds)
                await sendAsync(HttpMethod.Delete, $"groups/{id}");
        }

        private async Task<List<GroupForAuthentication>> getCurrentUserGroupsAsync()
        {
            if (string.IsNullOrEmpty(AccessToken))
                throw new InvalidOperationException("No user token: the current user's groups are unknown.");
            return (await getAllAsync("me/memberOf", asUser: true))
                .Where(g => ((string)g["displayName"] ?? "").StartsWith(groupPrefix, StringComparison.OrdinalIgnoreCase))
                .Select(toGroup).ToList();
        }

        public async Task<List<GroupForAuthentication>> GetRenraroGroupsForCurrentUserAsync()
            => (await getCurrentUserGroupsAsync()).Where(g => !g.IsLanguageGroup).ToList();

        public async Task<List<GroupForAuthentication>> GetLanguageGroupsForCurrentUserAsync()
            => (await getCurrentUserGroupsAsync()).Where(g => g.IsLanguageGroup).ToList();
    }
}
