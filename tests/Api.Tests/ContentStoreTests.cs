using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using ContentStoreStandIn;
using Renraro.ContentStore;
using ContentStoreCredentials = Renraro.Model.ContentStoreCredentials;
using User = Renraro.ContentStore.User;
using Organization = Renraro.ContentStore.Organization;
using Xunit;

namespace Api.Tests
{
    /// <summary>
    /// The content-store routes refuse every call without a Content Store licence
    /// (throwIfContentStoreLicenseIsInvalid), so what stands behind them, the 052 client, is tried
    /// against the Content Store stand-in.
    /// </summary>
    public class ContentStoreTests : IDisposable
    {
        private readonly ContentStoreServer _server;
        private readonly string _address;
        private readonly Guid _tenantId = Guid.NewGuid();

        public ContentStoreTests()
        {
            _address = "http://127.0.0.1:" + FreePort() + "/";
            _server = new ContentStoreServer(_address, "renraro-client", "s3cret");
            _server.Start();
        }

        public void Dispose() => _server.Dispose();

        internal static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private ContentStoreCredentials Credentials(string secret = "s3cret") => new ContentStoreCredentials
        {
            ClientId = "renraro-client",
            ClientSecret = secret,
            ConnectionString = $"ContentStoreSyncAddress={_address};ContentStoreIdpAddress={_address.TrimEnd('/')}"
        };

        [Fact]
        public async Task Users_are_created_listed_updated_and_deleted()
        {
            ContentStoreUserApi api = await ContentStoreUserApi.Create(_tenantId, Credentials());

            GetUser created = await api.CreateUser(new User { FirstName = "Ada", LastName = "Lind", Email = "ada@example.org", Enabled = true });
            GetUser updated = await api.UpdateUser(created.Id, new User { FirstName = "Ada", LastName = "Berg", Email = "ada@example.org", Enabled = false });
            Assert.Equal("Berg", updated.LastName);
            Assert.Equal(created.Id, Assert.Single(await api.GetUsers()).Id);

            await api.DeleteUser(created.Id);
            Assert.Empty(await api.GetUsers());
        }

        [Fact]
        public async Task Organizations_are_created_read_and_deleted()
        {
            ContentStoreOrganizationApi api = await ContentStoreOrganizationApi.Create(_tenantId, Credentials());

            GetOrganization created = await api.CreateOrganization(new Organization { Name = "Supplier AB" });
            Assert.Equal("Supplier AB", (await api.GetOrganization(created.Id)).Name);
            await api.UpdateOrganization(created.Id, new Organization { Name = "Supplier Oy" });
            Assert.Equal("Supplier Oy", (await api.GetOrganizations()).Single().Name);

            await api.DeleteOrganization(created.Id);
            ApiException missing = await Assert.ThrowsAsync<ApiException>(() => api.GetOrganization(created.Id));
            Assert.Equal(404, missing.StatusCode);
        }

        [Fact]
        public async Task Item_configurations_of_a_store_are_kept()
        {
            ContentStoreApi stores = await ContentStoreApi.Create(_tenantId, Credentials());
            Guid storeId = await stores.CreateContentStore(new ContentStore { Name = "Web shop" });
            ContentStoreItemApi items = await ContentStoreItemApi.Create(_tenantId, Credentials());

            Guid itemId = await items.CreateItemConfiguration(storeId, new ItemConfiguration { Name = "Chairs", ItemId = 7 }, default);
            await items.UpdateItemConfiguration(storeId, itemId, new ItemConfiguration { Name = "Chairs and tables", ItemId = 7 }, default);

            Assert.Equal("Chairs and tables", (await items.GetItemConfiguration(storeId, itemId, default)).Name);
            Assert.Equal(itemId, (await items.GetItemConfigurations(storeId, default)).Single().Id);
            await items.DeleteItemConfiguration(storeId, itemId, default);
            Assert.Empty(await items.GetItemConfigurations(storeId, default));
        }

        [Fact]
        public async Task Wrong_client_secret_is_refused_at_sign_in()
        {
            await Assert.ThrowsAsync<UnauthorizedAccessException>(() => ContentStoreUserApi.Create(_tenantId, Credentials("wrong")));
        }
    }
}
