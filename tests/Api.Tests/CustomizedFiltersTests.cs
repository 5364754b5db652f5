using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using Model.Tests;
using Pims;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using Pims.Dal.NamedQuery;
using Pims.Sql;
using Renraro.ClientAPI.Controllers;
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
        /// Behind the licence check, the controller's own route code on the session it would hold:
        /// the update route (createNamedQuery, saveNamedQuery) saves a filter as a named query item
        /// (features kept by id), saving it again changes that item, a filter naming an unknown
        /// feature is refused, and the list route (getcustomizedFilters) reads it back as the API's model.
        /// </summary>
        [Fact]
        public void A_filter_is_kept_as_a_named_query_item_and_read_back()
        {
            var session = new Session(_api.Database.ConnectionString);
            var controller = new CustomizedFiltersController();
            var filter = new CustomizedFilter { Caption = "Red things", Features = { new ApiFeature { Id = 9002 } } };
            filter.Where.Add(new APIClause { Id = "Color", Operator = new ClauseOperator(Operator.In), Values = new List<object> { "Red", "Crimson" } });
            filter.ItemId = save(controller, session, filter);
            filter.Caption = "Reds";
            Assert.Equal(filter.ItemId, save(controller, session, filter));
            var unknown = new CustomizedFilter { Caption = "Blue" };
            unknown.Where.Add(new APIClause { Id = "Colour", Operator = new ClauseOperator(Operator.Equal), Values = new List<object> { "Blue" } });
            Assert.Contains("'Colour'", Assert.Throws<System.ArgumentException>(() => save(controller, session, unknown)).Message);

            var read = ((CustomizedFilters)call(controller, "getcustomizedFilters", session, 9001)).Filters.Single();
            Assert.Equal("Reds", read.Caption);
            Assert.Equal("Color", read.Features.Single().Name);
            APIClause clause = read.Where.Single();
            Assert.Equal(("9002", Operator.In), (clause.Id, clause.Operator.EnumId));
            Assert.Equal(new object[] { "Red", "Crimson" }, clause.Values);
        }

        private static int save(CustomizedFiltersController controller, ISesInfo session, CustomizedFilter filter)
            => ((CustomizedFilter)call(controller, "saveNamedQuery", call(controller, "createNamedQuery", filter), session, 9001)).ItemId;

        private static object call(CustomizedFiltersController controller, string method, params object[] args)
        {
            try
            {
                return typeof(CustomizedFiltersController).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(controller, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>A session on the test database (the product's sessions need a licence).</summary>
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
            public Renraro.Security.IPimsLicense License => null;
            public IApplicationPermission ApplicationPermission => null;
            public ICommonUserInfo CommonUserInfo { get; } = new UserExtended { Id = "tester", DataLanguage = "en" };
            public AccessValidationResult ValidateAccess() => new AccessValidationResult(false, null);
            public void LogonUserFromToken(string token, UserAccessType accessType, Renraro.Model.AuditLog.AuditSource source, string location) => throw new System.NotSupportedException();
        }
    }
}
