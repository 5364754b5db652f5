using System;
using System.Collections;
using System.Threading;
using Npgsql;
using Renraro.Data;

namespace AppServer.Tests
{
    /// <summary>
    /// A fresh Renraro database made by the installer's setup (no licence in it).
    /// </summary>
    public static class TestDatabase
    {
        public const string Server = "Host=localhost;Username=postgres;Password=postgres";

        public static RenraroConnectionStringSettings Create(string databaseName)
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

            return new RenraroConnectionStringSettings(Server + ";Database=" + databaseName);
        }
    }
}
