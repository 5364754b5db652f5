using System;
using System.Collections;
using System.Threading;
using Npgsql;
using Renraro.Data;

namespace ImportExport.Tests
{
    /// <summary>A fresh Renraro database made by the installer's setup (no licence in it).</summary>
    public static class TestDatabase
    {
        public static string Server => Environment.GetEnvironmentVariable("RENRARO_CONN") is string conn && conn.Length > 0
            ? new NpgsqlConnectionStringBuilder(conn) { Database = null }.ConnectionString
            : "Host=localhost;Username=postgres;Password=postgres";

        public static string Create(string databaseName)
        {
            using (var connection = new NpgsqlConnection(Server + ";Database=postgres"))
            {
                connection.Open();
                using var command = new NpgsqlCommand($"DROP DATABASE IF EXISTS {databaseName} WITH (FORCE)", connection);
                command.ExecuteNonQuery();
            }
            var properties = new DatabaseProperties { DatabaseName = databaseName, ConnectionString = Server };
            new DBSetupBase(new Hashtable { { "DatabaseProperties", properties } }, CancellationToken.None)
                .MasterSetup(_ => { }, new Version(1, 0));
            return Server + ";Database=" + databaseName;
        }

        public static void Execute(string connectionString, string sql, params (string, object)[] parameters)
        {
            using var connection = new NpgsqlConnection(connectionString);
            connection.Open();
            using var command = new NpgsqlCommand(sql, connection);
            foreach ((string name, object value) in parameters)
                command.Parameters.AddWithValue(name, value);
            command.ExecuteNonQuery();
        }
    }
}
