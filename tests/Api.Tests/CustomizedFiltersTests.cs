using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using Pims;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using Pims.Dal.NamedQuery;
using Pims.Sql;
using Renraro.ClientAPI.Models;
using Renraro.ClientAPI.Models.CustomizedFilters;
using Renraro.ClientAPI.Models.Features;
using Renraro.Model;
using Renraro.Model.SupplierPortal;
using Xunit;

namespace Api.Tests
{
    /// <summary>
    /// Customized filters are named queries kept as items of a filter feature (ProductFilters,
    /// 9001) over the product features (Color, 9002).
    /// </summary>
    public class CustomizedFiltersTests : IClassFixture<ApiFixture>
    {
        private readonly ApiFixture _api;

        public CustomizedFiltersTests(ApiFixture api)
        {
            _api = api;
            using var connection = new Npgsql.NpgsqlConnection(_api.Database.ConnectionString);
            connection.Open();
            new Npgsql.NpgsqlCommand("INSERT INTO Features (Id, Name, DataType) VALUES (9001, 'ProductFilters', 9), (9002, 'Color', 2) ON CONFLICT DO NOTHING", connection).ExecuteNonQuery();
        }

        [Fact]
        public async Task Filters_are_listed_and_saved_only_in_a_licensed_session()
        {
            long items = TestDatabase.Count(_api.Database, "SELECT COUNT(*) FROM Items");
            Assert.Equal(400, (await _api.SendAsync(HttpMethod.Post, "customizedFilters/9001/update?language=en", token: _api.Token())).Status);
            var filter = new { Caption = "Red", Features = new[] { new { Id = 9002 } } };
            Assert.Equal(403, (await _api.SendAsync(HttpMethod.Post, "customizedFilters/9001/update?language=en", filter, _api.Token())).Status);
            Assert.Equal(403, (await _api.SendAsync(HttpMethod.Get, "customizedFilters/9001?language=en", token: _api.Token())).Status);
            Assert.Equal(items, TestDatabase.Count(_api.Database, "SELECT COUNT(*) FROM Items"));
        }

        /// <summary>
        /// Behind the licence check: the steps of the update route save a filter as a named query
        /// item (features kept by id), saving it again changes that item, and the list route's
        /// query reads it back as the API's model.
        /// </summary>
        [Fact]
        public void A_filter_is_kept_as_a_named_query_item_and_read_back()
        {
            var session = new Session(_api.Database.ConnectionString);
            var filter = new CustomizedFilter { Caption = "Red things", Features = { new ApiFeature { Id = 9002 } } };
            filter.Where.Add(new APIClause { Id = "Color", Operator = new ClauseOperator(Operator.In), Values = new List<object> { "Red", "Crimson" } });
            filter.ItemId = save(session, filter);
            filter.Caption = "Reds";
            Assert.Equal(filter.ItemId, save(session, filter));

            PRow row = session.DAL.Table.ExecuteQuery(new PXmlQuery(XDocument.Parse("<Query><Select languages='en'><Feature id='*'/></Select><From id='9001'/></Query>")),
                SecurityHandling.InheritedWorkflowPermits).Rows.Single();
            Assert.True(row.PermitsOnRow.HasAccess(Permits.Read));
            CustomizedFilter read = CustomizedFilter.CreateFrom(NamedQuery.CreateFromPRow(row), row, session);
            Assert.Equal("Reds", read.Caption);
            Assert.Equal("Color", read.Features.Single().Name);
            APIClause clause = read.Where.Single();
            Assert.Equal(("9002", Operator.In), (clause.Id, clause.Operator.EnumId));
            Assert.Equal(new object[] { "Red", "Crimson" }, clause.Values);
        }

        [Fact]
        public void A_filter_naming_an_unknown_feature_is_refused()
        {
            var query = new PXmlQuery(QueryForm.Group);
            query.Where.Add(new PClause("Colour", new ClauseOperator(Operator.Equal), new List<object> { "Red" }));
            Assert.Throws<System.ArgumentException>(() => query.UpdateFeatures(new Session(_api.Database.ConnectionString).Cache, null, PClauseFeatureFormatter.StorageFormat));
        }

        [Fact]
        public void Filters_and_those_under_them_are_sorted_by_caption_ignoring_case()
        {
            var red = new CustomizedFilter { ItemId = 1, Caption = "red", Children = { new CustomizedFilter { ItemId = 4, Caption = "Pink" }, new CustomizedFilter { ItemId = 5, Caption = "crimson" } } };
            var filters = new CustomizedFilters { Filters = { red, new CustomizedFilter { ItemId = 2, Caption = "Blue" }, new CustomizedFilter { ItemId = 3, Caption = "Yellow" } } };
            filters.SortFiltersByValue(new PViewOrdering(), "en");
            Assert.Equal(new[] { "Blue", "red", "Yellow" }, filters.Filters.Select(f => f.Caption));
            Assert.Equal(new[] { "crimson", "Pink" }, filters.FindFilter(1).Children.Select(f => f.Caption));
            Assert.Same(red.Children[0], filters.FindFilter(5));
        }

        /// <summary>The update route's steps (createNamedQuery, saveNamedQuery) with the session's DAL.</summary>
        private static int save(ISesInfo session, CustomizedFilter filter)
        {
            var query = new PXmlQuery(QueryForm.Group);
            filter.Features.ForEach(f => query.Select.Add(new PXmlSelectFeature(f.Id)));
            filter.Where.ForEach(c => query.Where.Add(new PClause(c.Id, c.Operator, c.Values)));
            var namedQuery = new NamedQuery(filter.Caption, query, filter.ItemId);
            PTable table = session.DAL.Table.ExecuteQuery(new PXmlQuery(XDocument.Parse(
                $"<Query><Select languages='en'><Feature id='*'/></Select><From id='9001'/><Where><Clause id='id' operator='=' value='{filter.ItemId}'/></Where></Query>")),
                SecurityHandling.InheritedWorkflowPermits);
            PRow row = table.FindByID(namedQuery.PersistanceItemID) ?? table.AddNewRow(namedQuery.PersistanceItemID, 0, null, SupplierItemStatus.Available, null,
                new Pims.Api.Feature(session.Cache.Features.GetByID(9001), null), null, ItemBrand.Default, 0, "tester", "tester", false, 0,
                Permits.DefaultForNewRow, Permits.DefaultForNewRow, Permits.DefaultForNewRow, 0, 0, ApplyDefaultValues.Yes);
            var value = (ValueSingle)row.GetValue(row.FeatureBase);
            value.String = namedQuery.QueryName;
            namedQuery.Query.UpdateFeatures(session.Cache, session.CommonUserInfo, PClauseFeatureFormatter.StorageFormat);
            value.Text = namedQuery.Query.ToXml(PClauseFeatureFormatter.StorageFormat);
            row.SetValue(value);
            session.DAL.Table.Update(table, null, ApplyDefaultValues.Yes, EnforceFilteredValues.No);
            return row.ItemID;
        }

        /// <summary>A session on the test database without a signed-in user (the product's sessions need a licence).</summary>
        private sealed class Session : ISesInfo
        {
            public Session(string connectionString)
            {
                ConnectionString = connectionString;
                DAL = new DAL(connectionString);
                Cache = Renraro.Api.Cache.Load(connectionString);
            }

            public string ConnectionString { get; }
            public DAL DAL { get; }
            public Renraro.Api.ICache Cache { get; }
            public ISessionSettings Settings => null;
            public IPimsLicense License => null;
            public IApplicationPermission ApplicationPermission => null;
            public ICommonUserInfo CommonUserInfo => null;
            public AccessValidationResult ValidateAccess() => new AccessValidationResult(false, null);
            public void LogonUserFromToken(string token, UserAccessType accessType, Renraro.Model.AuditLog.AuditSource source, string location) => throw new System.NotSupportedException();
        }
    }
}
