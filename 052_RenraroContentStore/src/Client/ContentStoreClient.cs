using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Renraro.ContentStore
{
    /// <summary>
    /// Client of the Content Store REST service. Every call goes to BaseUrl + "api/...", sends and
    /// reads camel-case JSON, and throws ApiException for any non-success status.
    /// </summary>
    public partial class ContentStoreClient
    {
        private readonly HttpClient _httpClient;
        // HttpMethod.Patch is not in .NET Framework.
        private static readonly HttpMethod HttpPatch = new HttpMethod("PATCH");
        private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore
        };

        public ContentStoreClient(string baseUrl, HttpClient httpClient)
        {
            BaseUrl = baseUrl;
            _httpClient = httpClient;
        }

        public string BaseUrl { get; set; }

        #region Stores
        public Task<ICollection<GetContentStoreBase>> ContentStoresAllAsync(CancellationToken cancellationToken = default) => SendAsync<ICollection<GetContentStoreBase>>(HttpMethod.Get, "api/content-stores", null, cancellationToken);
        public Task<TenantStores> StoresAsync(Guid tenantId, CancellationToken cancellationToken = default) => SendAsync<TenantStores>(HttpMethod.Get, $"api/tenants/{tenantId}/stores", null, cancellationToken);
        public Task<GetContentStore> ContentStoresGETAsync(Guid id, CancellationToken cancellationToken = default) => SendAsync<GetContentStore>(HttpMethod.Get, $"api/content-stores/{id}", null, cancellationToken);
        public Task<Guid> ContentStoresPOSTAsync(ContentStore body, CancellationToken cancellationToken = default) => SendForIdAsync("api/content-stores", body, cancellationToken);
        public Task ContentStoresPATCHAsync(Guid id, ContentStore body, CancellationToken cancellationToken = default) => SendAsync<JToken>(HttpPatch, $"api/content-stores/{id}", body, cancellationToken);
        public Task ContentStoresDELETEAsync(Guid id, CancellationToken cancellationToken = default) => SendAsync<JToken>(HttpMethod.Delete, $"api/content-stores/{id}", null, cancellationToken);
        public Task LogoPATCHAsync(Guid id, FileParameter file, CancellationToken cancellationToken = default) => SendFileAsync(HttpPatch, $"api/content-stores/{id}/logo", file, null, cancellationToken);
        public Task LogoDELETEAsync(Guid id, CancellationToken cancellationToken = default) => SendAsync<JToken>(HttpMethod.Delete, $"api/content-stores/{id}/logo", null, cancellationToken);
        public Task HeaderPATCHAsync(Guid id, FileParameter file, CancellationToken cancellationToken = default) => SendFileAsync(HttpPatch, $"api/content-stores/{id}/header", file, null, cancellationToken);
        public Task HeaderDELETEAsync(Guid id, CancellationToken cancellationToken = default) => SendAsync<JToken>(HttpMethod.Delete, $"api/content-stores/{id}/header", null, cancellationToken);
        public Task BackgroundPATCHAsync(Guid id, FileParameter file, CancellationToken cancellationToken = default) => SendFileAsync(HttpPatch, $"api/content-stores/{id}/background", file, null, cancellationToken);
        public Task BackgroundDELETEAsync(Guid id, CancellationToken cancellationToken = default) => SendAsync<JToken>(HttpMethod.Delete, $"api/content-stores/{id}/background", null, cancellationToken);
        #endregion

        #region Tenant
        public Task<TenantSettings> SettingsGETAsync(Guid tenantId, CancellationToken cancellationToken = default) => SendAsync<TenantSettings>(HttpMethod.Get, $"api/tenants/{tenantId}/settings", null, cancellationToken);
        public Task<TenantSettings> SettingsPOSTAsync(Guid tenantId, TenantSettings body, CancellationToken cancellationToken = default) => SendAsync<TenantSettings>(HttpMethod.Post, $"api/tenants/{tenantId}/settings", body, cancellationToken);
        public Task SettingsPUTAsync(Guid tenantId, TenantSettings body, CancellationToken cancellationToken = default) => SendAsync<JToken>(HttpMethod.Put, $"api/tenants/{tenantId}/settings", body, cancellationToken);
        public Task SettingsDELETEAsync(Guid tenantId, CancellationToken cancellationToken = default) => SendAsync<JToken>(HttpMethod.Delete, $"api/tenants/{tenantId}/settings", null, cancellationToken);
        public Task LogoPATCH2Async(Guid tenantId, FileParameter file, CancellationToken cancellationToken = default) => SendFileAsync(HttpPatch, $"api/tenants/{tenantId}/logo", file, null, cancellationToken);
        public Task LogoDELETE2Async(Guid tenantId, CancellationToken cancellationToken = default) => SendAsync<JToken>(HttpMethod.Delete, $"api/tenants/{tenantId}/logo", null, cancellationToken);
        public Task FavIconPATCHAsync(Guid tenantId, FileParameter file, CancellationToken cancellationToken = default) => SendFileAsync(HttpPatch, $"api/tenants/{tenantId}/fav-icon", file, null, cancellationToken);
        public Task FavIconDELETEAsync(Guid tenantId, CancellationToken cancellationToken = default) => SendAsync<JToken>(HttpMethod.Delete, $"api/tenants/{tenantId}/fav-icon", null, cancellationToken);
        public Task BackgroundPATCH2Async(Guid tenantId, FileParameter file, CancellationToken cancellationToken = default) => SendFileAsync(HttpPatch, $"api/tenants/{tenantId}/background", file, null, cancellationToken);
        public Task BackgroundDELETE2Async(Guid tenantId, CancellationToken cancellationToken = default) => SendAsync<JToken>(HttpMethod.Delete, $"api/tenants/{tenantId}/background", null, cancellationToken);
        public Task<ICollection<FileMetadata>> FilesAllAsync(Guid tenantId, CancellationToken cancellationToken = default) => SendAsync<ICollection<FileMetadata>>(HttpMethod.Get, $"api/tenants/{tenantId}/files", null, cancellationToken);
        public Task FilesPOSTAsync(Guid tenantId, Guid? id, Guid? fileId, string fileName, string syncToken, int pointOfInterestX, int pointOfInterestY, FileParameter body, CancellationToken cancellationToken = default)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>
            {
                ["id"] = id?.ToString(),
                ["fileId"] = fileId?.ToString(),
                ["fileName"] = fileName,
                ["syncToken"] = syncToken,
                ["pointOfInterest.x"] = pointOfInterestX.ToString(CultureInfo.InvariantCulture),
                ["pointOfInterest.y"] = pointOfInterestY.ToString(CultureInfo.InvariantCulture)
            };
            return SendFileAsync(HttpMethod.Post, $"api/tenants/{tenantId}/files", body, fields, cancellationToken);
        }
        public Task MetadataAsync(Guid tenantId, Guid fileId, FileMetadata body, CancellationToken cancellationToken = default) => SendAsync<JToken>(HttpMethod.Put, $"api/tenants/{tenantId}/files/{fileId}", body, cancellationToken);
        #endregion

        #region Store content
        public Task<ICollection<GetItemConfiguration>> ItemConfigurationsAllAsync(Guid contentStoreId, CancellationToken cancellationToken = default) => SendAsync<ICollection<GetItemConfiguration>>(HttpMethod.Get, $"api/content-stores/{contentStoreId}/item-configurations", null, cancellationToken);
        public Task<GetItemConfiguration> ItemConfigurationsGETAsync(Guid contentStoreId, Guid id, CancellationToken cancellationToken = default) => SendAsync<GetItemConfiguration>(HttpMethod.Get, $"api/content-stores/{contentStoreId}/item-configurations/{id}", null, cancellationToken);
        public Task<Guid> ItemConfigurationsPOSTAsync(Guid contentStoreId, ItemConfiguration body, CancellationToken cancellationToken = default) => SendForIdAsync($"api/content-stores/{contentStoreId}/item-configurations", body, cancellationToken);
        public Task ItemConfigurationsPATCHAsync(Guid contentStoreId, Guid id, ItemConfiguration body, CancellationToken cancellationToken = default) => SendAsync<JToken>(HttpPatch, $"api/content-stores/{contentStoreId}/item-configurations/{id}", body, cancellationToken);
        public Task ItemConfigurationsDELETEAsync(Guid contentStoreId, Guid id, CancellationToken cancellationToken = default) => SendAsync<JToken>(HttpMethod.Delete, $"api/content-stores/{contentStoreId}/item-configurations/{id}", null, cancellationToken);
        public Task<ICollection<GetCustomPage>> CustomPagesAllAsync(Guid contentStoreId, CancellationToken cancellationToken = default) => SendAsync<ICollection<GetCustomPage>>(HttpMethod.Get, $"api/content-stores/{contentStoreId}/custom-pages", null, cancellationToken);
        public Task<GetCustomPage> CustomPagesGETAsync(Guid contentStoreId, Guid id, CancellationToken cancellationToken = default) => SendAsync<GetCustomPage>(HttpMethod.Get, $"api/content-stores/{contentStoreId}/custom-pages/{id}", null, cancellationToken);
        public Task<Guid> CustomPagesPOSTAsync(Guid contentStoreId, CustomPage body, CancellationToken cancellationToken = default) => SendForIdAsync($"api/content-stores/{contentStoreId}/custom-pages", body, cancellationToken);
        public Task CustomPagesPUTAsync(Guid contentStoreId, Guid id, CustomPage body, CancellationToken cancellationToken = default) => SendAsync<JToken>(HttpMethod.Put, $"api/content-stores/{contentStoreId}/custom-pages/{id}", body, cancellationToken);
        public Task CustomPagesDELETEAsync(Guid contentStoreId, Guid id, CancellationToken cancellationToken = default) => SendAsync<JToken>(HttpMethod.Delete, $"api/content-stores/{contentStoreId}/custom-pages/{id}", null, cancellationToken);
        public Task<ICollection<GetCategory>> CategoriesAllAsync(Guid contentStoreId, CancellationToken cancellationToken = default) => SendAsync<ICollection<GetCategory>>(HttpMethod.Get, $"api/content-stores/{contentStoreId}/categories", null, cancellationToken);
        public Task CategoriesPOSTAsync(Guid contentStoreId, IEnumerable<Category> body, CancellationToken cancellationToken = default) => SendAsync<JToken>(HttpMethod.Post, $"api/content-stores/{contentStoreId}/categories", body, cancellationToken);
        public Task<ICollection<GetItemData>> ItemDataAllAsync(Guid contentStoreId, Guid itemId, CancellationToken cancellationToken = default) => SendAsync<ICollection<GetItemData>>(HttpMethod.Get, $"api/content-stores/{contentStoreId}/item-configurations/{itemId}/item-data", null, cancellationToken);
        public Task<ICollection<GetItemDataReference>> ReferenceAsync(Guid contentStoreId, Guid itemId, CancellationToken cancellationToken = default) => SendAsync<ICollection<GetItemDataReference>>(HttpMethod.Get, $"api/content-stores/{contentStoreId}/item-configurations/{itemId}/item-data", null, cancellationToken);
        public Task ItemDataAsync(Guid contentStoreId, Guid itemId, IEnumerable<ItemData> body, CancellationToken cancellationToken = default) => SendAsync<JToken>(HttpMethod.Post, $"api/content-stores/{contentStoreId}/item-configurations/{itemId}/item-data", body, cancellationToken);
        #endregion

        #region Users and organizations
        public Task<ICollection<GetUser>> UsersAllAsync(CancellationToken cancellationToken = default) => SendAsync<ICollection<GetUser>>(HttpMethod.Get, "api/users", null, cancellationToken);
        public Task<GetUser> UsersPOSTAsync(User body, CancellationToken cancellationToken = default) => SendAsync<GetUser>(HttpMethod.Post, "api/users", body, cancellationToken);
        public Task<GetUser> UsersPUTAsync(Guid id, User body, CancellationToken cancellationToken = default) => SendAsync<GetUser>(HttpMethod.Put, $"api/users/{id}", body, cancellationToken);
        public Task UsersDELETEAsync(Guid id, CancellationToken cancellationToken = default) => SendAsync<JToken>(HttpMethod.Delete, $"api/users/{id}", null, cancellationToken);
        public Task<ICollection<GetOrganization>> OrganizationsAllAsync(CancellationToken cancellationToken = default) => SendAsync<ICollection<GetOrganization>>(HttpMethod.Get, "api/organizations", null, cancellationToken);
        public Task<GetOrganization> OrganizationsGETAsync(Guid id, CancellationToken cancellationToken = default) => SendAsync<GetOrganization>(HttpMethod.Get, $"api/organizations/{id}", null, cancellationToken);
        public Task<GetOrganization> OrganizationsPOSTAsync(Organization body, CancellationToken cancellationToken = default) => SendAsync<GetOrganization>(HttpMethod.Post, "api/organizations", body, cancellationToken);
        public Task<GetOrganization> OrganizationsPUTAsync(Guid id, Organization body, CancellationToken cancellationToken = default) => SendAsync<GetOrganization>(HttpMethod.Put, $"api/organizations/{id}", body, cancellationToken);
        public Task OrganizationsDELETEAsync(Guid id, CancellationToken cancellationToken = default) => SendAsync<JToken>(HttpMethod.Delete, $"api/organizations/{id}", null, cancellationToken);
        #endregion

        private async Task<Guid> SendForIdAsync(string path, object body, CancellationToken cancellationToken)
        {
            JToken created = await SendAsync<JToken>(HttpMethod.Post, path, body, cancellationToken).ConfigureAwait(false);
            return (created.Type == JTokenType.Object ? created["id"] : created).ToObject<Guid>();
        }

        private Task<T> SendAsync<T>(HttpMethod method, string path, object body, CancellationToken cancellationToken)
        {
            HttpRequestMessage request = new HttpRequestMessage(method, BuildUri(path));
            if (body != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body, _settings), Encoding.UTF8, "application/json");
            }
            return ReadAsync<T>(request, cancellationToken);
        }

        private Task SendFileAsync(HttpMethod method, string path, FileParameter file, IDictionary<string, string> fields, CancellationToken cancellationToken)
        {
            MultipartFormDataContent content = new MultipartFormDataContent();
            if (fields != null)
            {
                foreach (KeyValuePair<string, string> field in fields)
                {
                    if (field.Value != null)
                    {
                        content.Add(new StringContent(field.Value), field.Key);
                    }
                }
            }
            if (file != null)
            {
                StreamContent fileContent = new StreamContent(file.Data);
                fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse(string.IsNullOrEmpty(file.ContentType) ? "application/octet-stream" : file.ContentType);
                content.Add(fileContent, "file", file.FileName ?? "file");
            }
            HttpRequestMessage request = new HttpRequestMessage(method, BuildUri(path)) { Content = content };
            return ReadAsync<JToken>(request, cancellationToken);
        }

        private Uri BuildUri(string path)
        {
            string baseUrl = BaseUrl ?? "";
            return new Uri(baseUrl.TrimEnd('/') + "/" + path, UriKind.RelativeOrAbsolute);
        }

        private async Task<T> ReadAsync<T>(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            using (request)
            using (HttpResponseMessage response = await _httpClient.SendAsync(request, HttpCompletionOption.ResponseContentRead, cancellationToken).ConfigureAwait(false))
            {
                string text = response.Content == null ? null : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    throw new ApiException("The HTTP status code of the response was not expected (" + (int)response.StatusCode + ").", (int)response.StatusCode, text);
                }
                if (string.IsNullOrWhiteSpace(text))
                {
                    return default;
                }
                try
                {
                    return JsonConvert.DeserializeObject<T>(text, _settings);
                }
                catch (JsonException exception)
                {
                    throw new ApiException("Could not deserialize the response body.", (int)response.StatusCode, text, exception);
                }
            }
        }
    }
}
