using System;
using System.IO;
using Npgsql;
using Xunit;

namespace NorroviaProviders.Tests
{
    /// <summary>
    /// Prepares what the Norrovia host would have: its global settings file and its database
    /// ("norrovia_providers" on the local PostgreSQL, apart from other tests' databases; tables from norrovia-schema.sql).
    /// </summary>
    public static class NorroviaHost
    {
        private static readonly object Sync = new object();
        private static bool databaseReady;

        static NorroviaHost()
        {
            var connection = new NpgsqlConnectionStringBuilder(Norrovia.Data.Database.DefaultConnectionString) { Database = "norrovia_providers" };
            Environment.SetEnvironmentVariable("NORROVIA_DB", connection.ConnectionString);

            string file = Norrovia.Core.SystemInformation.MapPath("/Files/GlobalSettings.config");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file,
                "<Globalsettings><System><Security><FormAntiSpam>True</FormAntiSpam></Security>" +
                "<http><DisableSQLInjectionCheck>True</DisableSQLInjectionCheck></http></System>" +
                "<Modules><Users><EncryptPasswordHash>MD5</EncryptPasswordHash></Users><AuditProvider><Disabled>False</Disabled></AuditProvider></Modules></Globalsettings>");
        }

        /// <summary>Runs the static constructor: the settings file is written and NORROVIA_DB is set.</summary>
        public static void EnsureSettings()
        {
        }

        public static void Execute(string sql, params object[] values)
        {
            EnsureDatabase();
            using (var connection = new NpgsqlConnection(Norrovia.Data.Database.ConnectionString))
            {
                connection.Open();
                using (var command = new NpgsqlCommand(sql, connection))
                {
                    for (int index = 0; index < values.Length; index++)
                    {
                        command.Parameters.AddWithValue("p" + index, values[index]);
                    }

                    command.ExecuteNonQuery();
                }
            }
        }

        private static void EnsureDatabase()
        {
            lock (Sync)
            {
                if (databaseReady)
                {
                    return;
                }

                var builder = new NpgsqlConnectionStringBuilder(Norrovia.Data.Database.ConnectionString);
                string name = builder.Database;
                builder.Database = "postgres";
                using (var connection = new NpgsqlConnection(builder.ConnectionString))
                {
                    connection.Open();
                    using (var exists = new NpgsqlCommand("SELECT 1 FROM pg_database WHERE datname = @name", connection))
                    {
                        exists.Parameters.AddWithValue("name", name);
                        if (exists.ExecuteScalar() == null)
                        {
                            new NpgsqlCommand("CREATE DATABASE \"" + name + "\"", connection).ExecuteNonQuery();
                        }
                    }
                }

                using (var connection = new NpgsqlConnection(Norrovia.Data.Database.ConnectionString))
                {
                    connection.Open();
                    new NpgsqlCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "norrovia-schema.sql")), connection).ExecuteNonQuery();
                }

                databaseReady = true;
            }
        }
    }

    [CollectionDefinition("norrovia-db", DisableParallelization = true)]
    public class NorroviaDbCollection
    {
    }
}
