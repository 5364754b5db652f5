using System;
using System.Collections;
using System.Threading;
using Npgsql;
using Renraro.Data;

namespace Model.Tests
{
    /// <summary>
    /// A fresh Renraro database made by the installer's setup (which runs the schema scripts); no
    /// licence in it. Linked into the other test projects that need one.
    /// </summary>
    public static class TestDatabase
    {
        public const string Server = "Host=localhost;Username=postgres;Password=postgres";

        /// <summary>Makes the database under the given name (an old one of that name is dropped first), or under a unique name.</summary>
        public static RenraroConnectionStringSettings Create(string databaseName = null)
        {
            if (databaseName == null)
                databaseName = "renraro_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);
            else
                drop(databaseName);
            var properties = new DatabaseProperties { DatabaseName = databaseName, ConnectionString = Server };
            new DBSetupBase(new Hashtable { { "DatabaseProperties", properties } }, CancellationToken.None)
                .MasterSetup(_ => { }, new Version(1, 0));
            return new RenraroConnectionStringSettings(Server + ";Database=" + databaseName);
        }

        public static void Drop(RenraroConnectionStringSettings settings)
        {
            NpgsqlConnection.ClearAllPools();
            drop(settings.RenraroConnectionParameters.InitialCatalog);
        }

        private static void drop(string databaseName)
        {
            using var connection = new NpgsqlConnection(Server + ";Database=postgres");
            connection.Open();
            using var command = new NpgsqlCommand($"DROP DATABASE IF EXISTS {databaseName} WITH (FORCE)", connection);
            command.ExecuteNonQuery();
        }

        public static void Execute(RenraroConnectionStringSettings settings, string sql, params (string Name, object Value)[] parameters)
        {
            Execute(settings.ConnectionString, sql, parameters);
        }

        public static void Execute(string connectionString, string sql, params (string Name, object Value)[] parameters)
        {
            using var connection = new NpgsqlConnection(connectionString);
            connection.Open();
            using var command = new NpgsqlCommand(sql, connection);
            foreach (var (name, value) in parameters)
                command.Parameters.AddWithValue(name, value);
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
