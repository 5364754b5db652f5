using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Npgsql;
using OpenAiStandIn;
using Pims.Dal.Settings;
using Renraro.Ai.OpenAi.Services;
using Renraro.Api;
using Renraro.Jobs;
using Renraro.Logic.AiIntegration;
using Renraro.Model;
using Xunit;
using TestSession = Model.Tests.TestSession;

namespace AppServer.Tests
{
    /// <summary>
    /// WorkerTask_ExecuteAiTemplate from right behind its SesInfoFactory.CreateSesInfo: the worker's
    /// own item lookup and value writing around the 055 value generation, against stubs/OpenAi.
    /// </summary>
    public class AiTemplateTests
    {
        [Fact]
        public async Task EachItemGetsTheGeneratedValueAndTooLongValuesAreCutTo255()
        {
            using var openAi = new OpenAiStandInServer();
            string longName = new string('x', 300);
            var connection = TestDatabase.Create("renraro_test_appserver_ai").ConnectionString;
            execute(connection, @"INSERT INTO Features (Id, Name, DataType, LocalizableValues) VALUES (1, 'Product', 2, false), (2, 'Name', 2, false), (3, 'Slogan', 2, true);
                INSERT INTO Items (Id, BaseFeatureId) VALUES (10, 1), (11, 1), (12, 1);
                INSERT INTO ItemValues (ItemId, FeatureId, Language, Value) VALUES (10, 2, '', 'Chair'), (11, 2, '', @long), (12, 2, '', 'Table');
                INSERT INTO AiValueGenerationTemplates (Id, Name, BaseFeatureId, FeatureId, PromptFormula) VALUES (4, 'Slogan', 1, 3, 'Slogan for [Name]');",
                ("long", longName));
            new SettingsDb(connection).Save(new AiIntegrationSettings { OpenAi = new OpenAiSettings(openAi.BaseUrl, "gpt-4o", "key") });
            var ses = new TestSession(connection, Cache.Load(connection), new UserExtended { Id = "tester", DataLanguage = "EN" });
            var applicationServerLog = new JobLogProxy();
            var worker = Worker.Create("WorkerTask_ExecuteAiTemplate", applicationServerLog);
            var action = new JobAction_ExecuteAiTemplate { FeatureId = 3, TemplateId = 4, Language = "EN", InputItemIds = new List<int> { 10, 11 } };

            // The steps DoWorkAsync takes after the session is open, in its order.
            var feature = ses.Cache.Features.GetByID(action.FeatureId.Value);
            var itemIds = ((IEnumerable<int>)Worker.Call(worker, "getItems", action.InputItemIds, action.InputItemIdsFromQuery, ses)).ToList();
            var template = ses.DAL.AiValueGenerationTemplates.Get(action.TemplateId.Value);
            var openAiService = new OpenAiService(ses.Cache.Settings.Get<AiIntegrationSettings>()?.OpenAi);
            var tooLong = new List<int>();
            foreach (int itemId in itemIds)
            {
                var result = await AiValueGenerationLogic.ValueGeneration(ses, openAiService, new AiIntegrationValueGeneration { FeatureId = 3, ItemId = itemId, PromptFormula = template.PromptFormula, Language = "EN" });
                if ((bool)Worker.Call(worker, "updateSpec", itemId, feature, result.Value, action.Language, ses))
                    tooLong.Add(itemId);
            }

            Assert.Equal(new[] { 10, 11 }, itemIds);
            Assert.Equal(new[] { 11 }, tooLong);
            Assert.Equal(new[] { "10 EN Slogan for Chair", "11 EN " + ("Slogan for " + longName).Substring(0, 255) },
                values(connection, "SELECT ItemId || ' ' || Language || ' ' || Value FROM ItemValues WHERE FeatureId = 3 ORDER BY ItemId"));
            Assert.Contains(applicationServerLog.GetCloneOfAllLogEntries(), e => e.LogLevel == LogLevel.Warning && e.Message.Contains("The value length is 311"));
        }

        static List<string> values(string connectionString, string sql)
        {
            using var connection = new NpgsqlConnection(connectionString);
            connection.Open();
            using var command = new NpgsqlCommand(sql, connection);
            using var reader = command.ExecuteReader();
            var list = new List<string>();
            while (reader.Read())
                list.Add(reader.GetString(0));
            return list;
        }

        static void execute(string connectionString, string sql, params (string name, object value)[] parameters)
        {
            using var connection = new NpgsqlConnection(connectionString);
            connection.Open();
            using var command = new NpgsqlCommand(sql, connection);
            foreach (var (name, value) in parameters)
                command.Parameters.AddWithValue(name, value);
            command.ExecuteNonQuery();
        }
    }
}
