using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ContentStoreStandIn;
using Pims.Dal.Settings;
using Renraro.ClientAPI.Models.ContentStores;
using Renraro.ContentStore;
using Renraro.Logic.ContentStores;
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
    

        /// <summary>
        /// The item routes need the Content Store licence; behind the check an item configuration
        /// sent as the API's model is kept by the store and read back as that model.
        /// </summary>
        [Fact]
        public async Task Item_configurations_go_to_the_store_and_come_back()
        {
            Assert.Equal(403, (await _api.SendAsync(HttpMethod.Get, $"content-stores/{Guid.NewGuid()}/items", token: _api.Token())).Status);

            string address = "http://127.0.0.1:" + ContentStoreTests.FreePort() + "/";
            using var store = new ContentStoreServer(address, "pim", "pim-secret");
            store.Start();
            var credentials = new ContentStoreCredentials { ClientId = "pim", ClientSecret = "pim-secret", ConnectionString = $"ContentStoreSyncAddress={address};ContentStoreIdpAddress={address.TrimEnd('/')}" };
            Guid tenant = Guid.NewGuid();
            Guid storeId = await (await ContentStoreApi.Create(tenant, credentials)).CreateContentStore(new ContentStore { Name = "Web shop" });
            var items = await ContentStoreItemApi.Create(tenant, credentials);

            var sent = new ApiContentStoreItem { Name = "Chairs", ItemId = 7, Features = new() { "Name", "Price" } };
            Guid id = await items.CreateItemConfiguration(storeId, sent.ToModel(), default);
            var read = (await items.GetItemConfigurations(storeId, default)).Select(i => new ApiContentStoreItem(storeId, i)).Single();
            Assert.Equal((id, storeId, 7), (read.Id.Value, read.ContentStoreId, read.ItemId));
            Assert.Equal(new[] { "Name", "Price" }, read.Features);
        }
    

        /// <summary>
        /// An organization's detail route needs the licence; behind the check the store's category
        /// feature is read from the item store as a tree, flagged by the organization's categories.
        /// </summary>
        [Fact]
        public async Task Organization_shows_the_category_tree_with_its_active_categories()
        {
            Assert.Equal(403, (await _api.SendAsync(HttpMethod.Get, $"content-stores/organizations/{Guid.NewGuid()}?uiLanguage=en", token: _api.Token())).Status);

            string conn = _api.Database.ConnectionString;
            int furniture, chairs;
            using (var connection = new Npgsql.NpgsqlConnection(conn))
            {
                connection.Open();
                new Npgsql.NpgsqlCommand("INSERT INTO Features (Id, Name, DataType) VALUES (80, 'ShopTree', 2); INSERT INTO Features (Id, Name, DataType, SelectValues, AllowHierarchy, BaseFeatureId) VALUES (81, 'ShopCategory', 2, true, true, 80)", connection).ExecuteNonQuery();
                furniture = (int)new Npgsql.NpgsqlCommand("INSERT INTO Items (BaseFeatureId) VALUES (80) RETURNING Id", connection).ExecuteScalar();
                chairs = (int)new Npgsql.NpgsqlCommand($"INSERT INTO Items (BaseFeatureId, ParentId) VALUES (80, {furniture}) RETURNING Id", connection).ExecuteScalar();
                new Npgsql.NpgsqlCommand($"INSERT INTO ItemValues (ItemId, FeatureId, Value) VALUES ({furniture}, 80, 'Furniture'), ({chairs}, 80, 'Chairs')", connection).ExecuteNonQuery();
            }
            var query = new System.Xml.Linq.XElement("Query",
                new System.Xml.Linq.XElement("Select", new System.Xml.Linq.XAttribute("languages", "en"), new System.Xml.Linq.XElement("Feature", new System.Xml.Linq.XAttribute("id", "Value"))),
                new System.Xml.Linq.XElement("From", new System.Xml.Linq.XAttribute("id", 81), new System.Xml.Linq.XAttribute("repository", Pims.Api.Repository.Master)),
                new System.Xml.Linq.XElement("Order", new System.Xml.Linq.XAttribute("mode", "Hierarchical")));
            var table = new Pims.Dal.DAL(conn).Table.ExecuteQuery(new Pims.Api.Queries.PXmlQuery(query));

            var tree = (System.Collections.Generic.List<ApiContentStoreCategoryActiveStatus>)typeof(Renraro.ClientAPI.Controllers.ContentStoreOrganizationsController)
                .GetMethod("getContentStoreCategoryActiveStatuses", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, new object[] { table, new OrganizationContentStore { Categories = new[] { chairs } }, "en" });
            var root = tree.Single();
            Assert.Equal(("Furniture", false), (root.Name, root.Active));
            Assert.Equal(("Chairs", true), (root.Categories.Single().Name, root.Categories.Single().Active));

            var organization = new ApiContentStoreOrganizationExtended(null, "Shop AB", new() { new ApiOrganizationContentStoreExtended(Guid.NewGuid(), "Web shop", CategoryAccess.Selected, tree, false) });
            Assert.Equal(new[] { chairs }, organization.ToContentStoreModel().ContentStores.Single().Categories);
        }
    }
}
