using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Model.Tests;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pims.Dal.Settings;
using Pims.Web.Authentication;
using Renraro.ApiHost;
using Renraro.Authentication;
using Renraro.Data;
using Renraro.Model;

// The API reads its database from the process environment (RENRARO_CONN): one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Api.Tests
{
    /// <summary>
    /// A fresh database (RENRARO_CONN points at it), the API host serving it on 127.0.0.1, and
    /// tokens signed the way the product signs them (RenraroJwtTokenGenerator with the stored API
    /// secret).
    /// </summary>
    public sealed class ApiFixture : IDisposable
    {
        public const string Secret = "api-tests-secret-0123456789abcdef0123456789";

        public ApiFixture()
        {
            Database = TestDatabase.Create();
            Environment.SetEnvironmentVariable(RenraroConnectionStringSettings.EnvironmentVariable, Database.ConnectionString);
            new SettingsDb(Database.ConnectionString).Save(new ClientApiSecret(Secret));

            Address = "http://127.0.0.1:" + ContentStoreTests.FreePort() + "/";
            Server = new ApiServer(Address);
            Server.Start();
            Client = new HttpClient { BaseAddress = new Uri(Address) };
        }

        public RenraroConnectionStringSettings Database { get; }
        public string Address { get; }
        public ApiServer Server { get; }
        public HttpClient Client { get; }

        public string Token(bool isAdmin = true, string secret = Secret)
        {
            var generator = new RenraroJwtTokenGenerator(new TokenConfiguration(secret));
            return generator.CreateJwtToken(null, new UserTokenInfo("tester", "Test User", isAdmin, false), null, 1).Token;
        }

        public async Task<(int Status, JToken Body)> SendAsync(HttpMethod method, string path, object body = null, string token = null)
        {
            using var request = new HttpRequestMessage(method, path);
            if (token != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }
            if (body != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }
            using HttpResponseMessage response = await Client.SendAsync(request);
            string text = await response.Content.ReadAsStringAsync();
            return ((int)response.StatusCode, string.IsNullOrWhiteSpace(text) ? null : JToken.Parse(text));
        }

        public void Dispose()
        {
            Client.Dispose();
            Server.Dispose();
            TestDatabase.Drop(Database);
        }

        sealed class TokenConfiguration : IRenraroTokenConfiguration
        {
            public TokenConfiguration(string secretKey) => SecretKey = secretKey;
            public string Issuer => RenraroJwtAuthenticationAttribute.DefaultIssuer;
            public string SecretKey { get; }
            public IEnumerable<string> ValidAudiences => new[] { RenraroJwtAuthenticationAttribute.DefaultAudience };
        }
    }
}
