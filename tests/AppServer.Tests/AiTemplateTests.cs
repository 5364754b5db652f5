using System;
using System.Collections.Generic;
using System.Linq;
using Model.Tests;
using Npgsql;
using Renraro.Api;
using Renraro.Jobs;
using Renraro.Model;
using Xunit;
using TestSession = Model.Tests.TestSession;

namespace AppServer.Tests
{
    /// <summary>
    /// WorkerTask_ExecuteAiTemplate from right behind its SesInfoFactory.CreateSesInfo: the worker's
    /// own steps, its item lookup (getItems) and its value writing (updateSpec).
    /// </summary>
    public class AiTemplateTests
    {
        [Fact]
        public void TheJobsItemsAreFoundAndTooLongValuesAreCutTo255()
        {
            string longValue = new string('x', 300);
            var connection = TestDatabase.Create("renraro_test_appserver_ai").ConnectionString;
            execute(connection, @"INSERT INTO Features (Id, Name, DataType, LocalizableValues) VALUES (1, 'Product', 2, false), (3, 'Slogan', 2, true);
                INSERT INTO Items (Id, BaseFeatureId) VALUES (10, 1), (11, 1), (12, 1);");
            var ses = new TestSession(connection, Cache.Load(connection), new UserExtended { Id = "tester", DataLanguage = "EN" });
            var applicationServerLog = new JobLogProxy();
            var worker = Worker.Create("WorkerTask_ExecuteAiTemplate", applicationServerLog);
            var feature = ses.Cache.Features.GetByID(3);

            var itemIds = ((IEnumerable<int>)Worker.Call(worker, "getItems", new List<int> { 10, 11 }, null, ses)).ToList();
            bool shortCut = (bool)Worker.Call(worker, "updateSpec", 10, feature, "Sit well", "EN", ses);
            bool longCut = (bool)Worker.Call(worker, "updateSpec", 11, feature, longValue, "EN", ses);

            Assert.Equal(new[] { 10, 11 }, itemIds);
            Assert.Equal((false, true), (shortCut, longCut));
            Assert.Equal(new[] { "10 EN Sit well", "11 EN " + longValue.Substring(0, 255) },
                values(connection, "SELECT ItemId || ' ' || Language || ' ' || Value FROM ItemValues WHERE FeatureId = 3 ORDER BY ItemId"));
            Assert.Contains(applicationServerLog.GetCloneOfAllLogEntries(), e => e.LogLevel == LogLevel.Warning && e.Message.Contains("The value length is 300"));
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
