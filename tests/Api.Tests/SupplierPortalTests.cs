using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Pims.Dal;
using Renraro.ClientAPI.Models.SupplierPortal;
using Renraro.Model;
using Xunit;

namespace Api.Tests
{
    public class SupplierPortalTests : IClassFixture<ApiFixture>
    {
        private readonly ApiFixture _api;

        public SupplierPortalTests(ApiFixture api) => _api = api;

        /// <summary>
        /// Even the anonymous settings route opens a session (403 without a licence); behind the
        /// check the settings and the exposed base features are stored, validated against the
        /// features, and read back as the API's models.
        /// </summary>
        [Fact]
        public async Task Settings_and_exposed_base_features_are_stored()
        {
            Assert.Equal(403, (await _api.SendAsync(HttpMethod.Get, "supplier-portal")).Status);

            string conn = _api.Database.ConnectionString;
            using (var connection = new Npgsql.NpgsqlConnection(conn))
            {
                connection.Open();
                new Npgsql.NpgsqlCommand("INSERT INTO Features (Id, Name, DataType) VALUES (60, 'Article', 2), (61, 'ArticleNo', 2), (62, 'ArticleGroup', 2), (63, 'SupplierNo', 2)", connection).ExecuteNonQuery();
            }
            var dal = new DAL(conn);
            var features = new CFeaturesDb(conn).Load();

            var settings = new ApiSupplierPortalGeneralSettings(dal.SupplierPortal.GetOrCreate(features)) { PrimaryColor = "#112233", SupplierIdentifierFeatureId = 63 };
            dal.SupplierPortal.UpdateSupplierPortal(features, settings.ToModel());
            var read = new ApiSupplierPortalGeneralSettings(dal.SupplierPortal.GetById(features, settings.Id.Value));
            Assert.Equal(("#112233", 63), (read.PrimaryColor, read.SupplierIdentifierFeatureId.Value));
            settings.SupplierIdentifierFeatureId = 999;
            Assert.Throws<SupplierPortalValidationException>(() => dal.SupplierPortal.UpdateSupplierPortal(features, settings.ToModel()));

            var exposed = new ApiSupplierPortalExposedBaseFeature { BaseFeatureId = 60, KeyFeatureId = 61, CategoryFeatureId = 62, DisplayNames = new Dictionary<string, string> { ["en"] = "Articles" } };
            int id = dal.SupplierPortalExposedBaseFeature.Insert(features, exposed.ToModel());
            Assert.Throws<SupplierPortalValidationException>(() => dal.SupplierPortalExposedBaseFeature.Insert(features, exposed.ToModel()));
            var stored = new ApiSupplierPortalExposedBaseFeature(dal.SupplierPortalExposedBaseFeature.Get(id)) { DisplayNames = new Dictionary<string, string> { ["sv"] = "Artiklar" } };
            dal.SupplierPortalExposedBaseFeature.Update(features, stored.ToModel());
            Assert.Equal("Artiklar", new ApiSupplierPortalExposedBaseFeature(dal.SupplierPortalExposedBaseFeature.GetAllByIds(new[] { id }).Single()).DisplayNames["sv"]);
            dal.SupplierPortalExposedBaseFeature.DeleteById(id);
            Assert.Empty(dal.SupplierPortalExposedBaseFeature.GetAll());
        }
    }
}
