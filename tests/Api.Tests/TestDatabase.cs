using System;
using System.Collections;
using System.Threading;
using Npgsql;
using Renraro.Data;

// The API reads its database from the process environment (RENRARO_CONN): one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Api.Tests
{
    /// <summary>
    /// A fresh Renraro database with a unique name, made by the installer's setup (which runs the
    /// schema scripts); no licence in it.
    /// </summary>
    public static class TestDatabase
    {
        public const string Server = "Host=localhost;Username=postgres;Password=postgres";

        public static RenraroConnectionStringSettings Create()
        {
            var databaseName = "renraro_test_api_" + Guid.NewGuid().ToString("N").Substring(0, 12);
            var properties = new DatabaseProperties { DatabaseName = databaseName, ConnectionString = Server };
            new DBSetupBase(new Hashtable { { "DatabaseProperties", properties } }, CancellationToken.None)
                .MasterSetup(_ => { }, new Version(1, 0));
            return new RenraroConnectionStringSettings(Server + ";Database=" + databaseName);
        }

        public static void Drop(RenraroConnectionStringSettings settings)
        {
            NpgsqlConnection.ClearAllPools();
            using var connection = new NpgsqlConnection(Server + ";Database=postgres");
            connection.Open();
            using var command = new NpgsqlCommand($"DROP DATABASE IF EXISTS {settings.RenraroConnectionParameters.InitialCatalog} WITH (FORCE)", connection);
            command.ExecuteNonQuery();
        }

        public static long Count(RenraroConnectionStringSettings settings, string sql)
        {
            using var connection = new NpgsqlConnection(settings.ConnectionString);
            connection.Open();
            using var command = new NpgsqlCommand(sql, connection);
            return Convert.ToInt64(command.ExecuteScalar());
        }
    }
}
