using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Pims.Dal.Settings;
using Renraro.ClientAPI.Models.Translations;
using Renraro.Model;
using Renraro.Translation;
using TranslationServiceStandIn;
using Xunit;

namespace Api.Tests
{
    public class TranslationTests : IClassFixture<ApiFixture>, IDisposable
    {
        private readonly ApiFixture _api;
        private readonly TranslationServer _service;

        public TranslationTests(ApiFixture api)
        {
            _api = api;
            string address = "http://127.0.0.1:" + ContentStoreTests.FreePort() + "/";
            _service = new TranslationServer(address, "deepl-test-key");
            _service.Start();
            Environment.SetEnvironmentVariable(DeepLTranslationHandler.AddressVariable, address);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(DeepLTranslationHandler.AddressVariable, null);
            _service.Dispose();
        }

        [Fact]
        public async Task Translation_settings_are_saved_and_read()
        {
            string token = _api.Token();
            var saved = await _api.SendAsync(new HttpMethod("PATCH"), "settings/translations",
                new { TranslationService = (int)TranslationServiceType.DeepL, DeepLAPIKey = "deepl-test-key", DeepLAccountType = (int)TranslationDeepLAccountType.Pro }, token);
            Assert.Equal(200, saved.Status);

            var read = await _api.SendAsync(HttpMethod.Get, "settings/translations", token: token);
            Assert.Equal((int)TranslationServiceType.DeepL, (int)read.Body["TranslationService"]);
            Assert.Equal("deepl-test-key", (string)read.Body["DeepLAPIKey"]);
            Assert.Equal(403, (await _api.SendAsync(HttpMethod.Get, "settings/translations/glossaries", token: token)).Status);
        }

        /// <summary>
        /// The glossary routes and the translate routes need a licensed session; behind the check
        /// they hand the stored settings to the DeepL handler, here against the service stand-in.
        /// </summary>
        [Fact]
        public void Glossaries_are_kept_and_used_by_the_translation_service()
        {
            new SettingsDb(_api.Database.ConnectionString).SavePatch(new TranslationSettings { TranslationService = TranslationServiceType.DeepL, DeepLAPIKey = "deepl-test-key" });
            var settings = new SettingsDb(_api.Database.ConnectionString).Get<TranslationSettings>();
            var handler = new DeepLTranslationHandler
            {
                TranslationService = settings.TranslationService,
                GoogleTranslateAPIKey = settings.GoogleTranslateAPIKey,
                DeepLAPIKey = settings.DeepLAPIKey,
                DeepLAccountType = settings.DeepLAccountType
            };

            var glossary = new ApiTranslationGlossary { Name = "Furniture", SourceLanguage = "en", TargetLanguage = "sv", Entries = new Dictionary<string, string> { ["chair"] = "stol", ["table"] = "bord" } };
            handler.CreateGlossaryAndDictionary(glossary.ToModel());
            var listed = new ApiTranslationGlossaries(handler.GetGlossaries());
            var stored = new ApiTranslationGlossary(handler.GetGlossary(listed.Translations.Single().Id.Value));
            Assert.Equal("stol", stored.Entries["chair"]);

            Assert.Equal(new List<string> { "red stol", "bord" }, handler.TranslateValues(new[] { "red chair", "table" }, "en", "sv"));

            handler.DeleteGlossary(stored.Id.Value);
            Assert.Empty(handler.GetGlossaries().Glossaries);
        }

        /// <summary>
        /// The translate routes open a session (403 without a licence); behind the check the item
        /// data layer translates a feature's stored values into the destination language.
        /// </summary>
        [Fact]
        public async Task Item_values_are_translated_and_stored()
        {
            Assert.Equal(403, (await _api.SendAsync(HttpMethod.Get, "translation/translationEnabled", token: _api.Token())).Status);

            new SettingsDb(_api.Database.ConnectionString).SavePatch(new TranslationSettings { TranslationService = TranslationServiceType.DeepL, DeepLAPIKey = "deepl-test-key" });
            var handler = new DeepLTranslationHandler { TranslationService = TranslationServiceType.DeepL, DeepLAPIKey = "deepl-test-key" };
            handler.CreateGlossaryAndDictionary(new ApiTranslationGlossary { Name = "Colours", SourceLanguage = "en", TargetLanguage = "sv", Entries = new Dictionary<string, string> { ["red"] = "röd" } }.ToModel());
            using var connection = new Npgsql.NpgsqlConnection(_api.Database.ConnectionString);
            connection.Open();
            using var insert = new Npgsql.NpgsqlCommand("INSERT INTO Items (BaseFeatureId) VALUES (900) RETURNING Id", connection);
            int itemId = (int)insert.ExecuteScalar();
            using (var value = new Npgsql.NpgsqlCommand("INSERT INTO ItemValues (ItemId, FeatureId, Language, Value) VALUES (@id, 901, 'en', 'red')", connection))
            {
                value.Parameters.AddWithValue("id", itemId);
                value.ExecuteNonQuery();
            }

            var request = new ApiTranslationItemIdValues { BaseFeatureId = 900, FeatureId = 901, ItemIds = new List<int> { itemId }, SourceLanguage = "en", DestinationLanguage = "sv" };
            request.ValidateRequest();
            var items = new Pims.Dal.DAL(_api.Database.ConnectionString).Items;
            Assert.Equal(new List<int> { itemId }, items.TranslateItemIDValues(request.BaseFeatureId, request.FeatureId, request.ItemIds, request.SourceLanguage, request.DestinationLanguage, request.Repository, Pims.Dal.SecurityHandling.InheritedWorkflowPermits));
            using var read = new Npgsql.NpgsqlCommand("SELECT Value FROM ItemValues WHERE ItemId = @id AND Language = 'sv'", connection);
            read.Parameters.AddWithValue("id", itemId);
            Assert.Equal("röd", read.ExecuteScalar());
            Assert.Empty(items.TranslateItemIDValues(900, 901, request.ItemIds, "en", "sv", null, Pims.Dal.SecurityHandling.InheritedWorkflowPermits));
        }
    }
}
