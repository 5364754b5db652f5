using System.Collections.Generic;
using System.Linq;
using Norrovia.DataPortability;
using Norrovia.DataPortability.DataProviders.Commenting;
using Norrovia.DataPortability.DataProviders.Ecommerce;
using Norrovia.DataPortability.DataProviders.Forms;
using Norrovia.DataPortability.DataProviders.Forum;
using Norrovia.DataPortability.DataProviders.Sql;
using Norrovia.DataPortability.DataProviders.Tracking;
using Norrovia.DataPortability.DataProviders.UserManagement;
using Norrovia.Security.UserManagement;
using Xunit;

namespace NorroviaProviders.Tests
{
    [Collection("norrovia-db")]
    public class DataPortabilityTests
    {
        private static readonly User User = new User { ID = 7 };

        public DataPortabilityTests()
        {
            NorroviaHost.Execute("TRUNCATE AccessUser, AccessUserAddress, AccessUserCard, AccessUserExternalLogin, ExternalLoginProvider, Comment, EcomOrders, EcomOrderLines, EcomCustomerFavoriteLists, EcomCustomerFavoriteProducts, FormSubmit, FormSubmitData, ForumMessage, Statv2Session");
            NorroviaHost.Execute("INSERT INTO AccessUser VALUES (7, 'anna', 'anna@example.org', 30), (8, 'bo', 'bo@example.org', 40)");
            NorroviaHost.Execute("INSERT INTO AccessUserAddress VALUES (1, 7, 'Aarhus'), (2, 8, 'Oslo')");
            NorroviaHost.Execute("INSERT INTO AccessUserCard VALUES (3, 7, 'Visa', 'card', '4111', true)");
            NorroviaHost.Execute("INSERT INTO ExternalLoginProvider VALUES (1, 'Okta', 'OpenID')");
            NorroviaHost.Execute("INSERT INTO AccessUserExternalLogin VALUES (4, 7, 1, 'anna@okta', 'key-1')");
            NorroviaHost.Execute("INSERT INTO Comment (CommentId, CommentText, CommentCreatedBy) VALUES (5, 'Nice', 7)");
            NorroviaHost.Execute("INSERT INTO EcomOrders VALUES ('ORDER1', 7, 99.5), ('ORDER2', 8, 10)");
            NorroviaHost.Execute("INSERT INTO EcomOrderLines VALUES ('OL1', 'ORDER1', 'Shirt'), ('OL2', 'ORDER1', 'Socks'), ('OL3', 'ORDER2', 'Hat')");
            NorroviaHost.Execute("INSERT INTO EcomCustomerFavoriteLists (Id, AccessUserId, Name) VALUES (6, 7, 'Wishlist')");
            NorroviaHost.Execute("INSERT INTO EcomCustomerFavoriteProducts (FavoriteListId, ProductId, Quantity) VALUES (6, 'PROD1', 2)");
            NorroviaHost.Execute("INSERT INTO FormSubmit (FormSubmitID, FormSubmitUserId, FormSubmitFormID) VALUES (11, 7, 1)");
            NorroviaHost.Execute("INSERT INTO FormSubmitData VALUES (11, 'Email', 'anna@example.org'), (11, 'Topic', 'Support')");
            NorroviaHost.Execute("INSERT INTO ForumMessage (ForumMessageId, ForumMessageAuthorId, ForumMessageName) VALUES (12, 7, 'Hello')");
            NorroviaHost.Execute("INSERT INTO Statv2Session VALUES (13, 7, '127.0.0.1')");
        }

        [Fact]
        public void Providers_export_the_users_records_from_the_database()
        {
            var providers = new DataProvider[]
            {
                new UserDataProvider(), new UserAddressDataProvider(), new PaymentCardDataProvider(), new UserExternalLoginDataProvider(),
                new CommentDataProvider(), new FavoriteListDataProvider(), new FormSubmitDataProvider(),
                new ForumMessageDataProvider(), new SessionDataProvider(),
                new SqlDataProvider { TableName = "AccessUserAddress", TableColumnNames = "AccessUserAddressCity", TableUserIdColumnName = "AccessUserAddressUserID" }
            };

            var items = providers.ToDictionary(provider => provider.GetType().Name, provider => provider.GetDataByUser(User).ToList());

            Assert.All(items, pair => Assert.Single(pair.Value));
            Assert.Equal("7", items["UserDataProvider"][0].Id);
            Assert.Equal("4", items["UserExternalLoginDataProvider"][0].Id);
            var favourites = (IEnumerable<Dictionary<string, object>>)items["FavoriteListDataProvider"][0].Properties["EcomCustomerFavoriteProducts"];
            Assert.Equal("PROD1", favourites.Single()["ProductId"]);
            var formData = (Dictionary<string, object>)items["FormSubmitDataProvider"][0].Properties["FormSubmitData"];
            Assert.Equal("Support", formData["Topic"]);
            var sqlItem = items["SqlDataProvider"][0];
            Assert.Null(sqlItem.Id);
            Assert.Equal(new[] { "accessuseraddresscity" }, sqlItem.Properties.Keys);
        }

        [Fact]
        public void Runner_prints_the_users_orders_with_their_lines()
        {
            var result = Runner.Provider(false, null, "OrderDataProvider", "7");

            Assert.True(result.ExitCode == 0, result.Output);
            Assert.Equal("Item ORDER1 {\"orderid\":\"ORDER1\",\"ordercustomeraccessuserid\":7,\"orderpricewithvat\":99.5,\"EcomOrderLines\":[" +
                "{\"orderlineid\":\"OL1\",\"orderlineorderid\":\"ORDER1\",\"orderlineproductname\":\"Shirt\"},{\"orderlineid\":\"OL2\",\"orderlineorderid\":\"ORDER1\",\"orderlineproductname\":\"Socks\"}]}\n", result.Output);
        }

        [Fact]
        public void Sql_provider_offers_only_int_columns_for_the_user_id_and_ignores_unknown_tables()
        {
            var provider = new SqlDataProvider { TableName = "accessuser" };

            var userIdColumns = provider.GetOptions("TableUserIdColumnName").Keys.Cast<string>();

            Assert.Equal(new[] { "accessuserid" }, userIdColumns);
            Assert.Empty(new SqlDataProvider { TableName = "NoSuchTable", TableUserIdColumnName = "AccessUserID" }.GetDataByUser(User));
        }

        [Fact]
        public void User_id_zero_finds_nothing()
        {
            Assert.Empty(new UserDataProvider().GetDataByUser(new User { ID = 0 }));
        }
    }
}
