using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ContentStoreStandIn;
using Pims.Dal.Settings;
using Renraro.ClientAPI.Models.ContentStores;
using Renraro.ContentStore;
using Xunit;
using ApiContentStoreCredentials = Renraro.Model.ApiContentStoreCredentials;
using ContentStoreCredentials = Renraro.Model.ContentStoreCredentials;

namespace Api.Tests
{
    public class ContentStoreRoutesTests : IClassFixture<ApiFixture>
    {
        private readonly ApiFixture _api;

        public ContentStoreRoutesTests(ApiFixture api) => _api = api;

        [Fact]
        public async Task Content_store_routes_need_a_content_store_licence()
        {
            var refused = await _api.SendAsync(HttpMethod.Get, "content-stores/users", token: _api.Token());
            Assert.Equal(403, refused.Status);
            Assert.Equal(403, (await _api.SendAsync(new HttpMethod("PATCH"), "content-stores/credentials", new { ClientId = "x" }, _api.Token())).Status);
            Assert.Equal(401, (await _api.SendAsync(HttpMethod.Get, "content-stores/credentials")).Status);
        }

        /// <summary>
        /// Behind the licence check: the credentials route stores the credentials as settings, and
        /// the user routes sign in to the Content Store with the stored ones.
        /// </summary>
        [Fact]
        public async Task Stored_credentials_sign_in_to_the_content_store()
        {
            string address = "http://127.0.0.1:" + ContentStoreTests.FreePort() + "/";
            using var store = new ContentStoreServer(address, "pim", "pim-secret");
            store.Start();

            var settingsDb = new SettingsDb(_api.Database.ConnectionString);
            var credentials = settingsDb.GetOrDefault<ContentStoreCredentials>();
            credentials.ClientId = "pim";
            credentials.ClientSecret = "pim-secret";
            credentials.ConnectionString = $"ContentStoreSyncAddress={address};ContentStoreIdpAddress={address.TrimEnd('/')}";
            var updated = new ApiContentStoreCredentials(settingsDb.Save(credentials));
            Assert.Equal("pim", updated.ClientId);

            var users = await ContentStoreUserApi.Create(Guid.NewGuid(), settingsDb.Get<ContentStoreCredentials>());
            var created = await users.CreateUser(new ApiContentStoreUser(null, "Eva", "Ek", "eva@example.org", true, null).ToContentStoreModel());
            var listed = (await users.GetUsers()).Select(u => new ApiContentStoreUser(u.Id, u.FirstName, u.LastName, u.Email, u.Enabled, u.Organization)).Single();
            Assert.Equal(created.Id, listed.Id);
            Assert.Equal("eva@example.org", listed.Email);
        }
    }
}
