// Per-test web root for the Norrovia host stand-in, and the host database on the local PostgreSQL.
using System;
using System.IO;
using Norrovia.Core;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorroviaTasks.Tests
{
    public abstract class HostTest : IDisposable
    {
        protected HostTest()
        {
            Root = Path.Combine(Path.GetTempPath(), "norrovia-tasks-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
            SystemInformation.RootDirectory = new DirectoryInfo(Root);
            Norrovia.Core.Hosting.HostSettings.GrantModules();
            Environment.SetEnvironmentVariable("NORROVIA_URL_MAP", null);
        }

        protected string Root { get; }

        /// <summary>Writes a file below the web root, e.g. "Files/Images/a.jpg".</summary>
        protected string WriteFile(string relative, string text)
        {
            string path = Path.Combine(Root, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        protected string ReadLogs(string folder)
        {
            string path = Path.Combine(Root, "Files/System/Log", folder);
            string text = string.Empty;
            if (Directory.Exists(path))
            {
                foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                {
                    text += File.ReadAllText(file);
                }
            }

            return text;
        }

        /// <summary>Creates the host database named by the stand-in's connection string when missing, with the scheduler's table.</summary>
        protected static void EnsureDatabase()
        {
            CreateDatabase();
            using (var stream = typeof(Norrovia.Scheduling.Task).Assembly.GetManifestResourceStream("Norrovia.Scheduling.ScheduledTask.sql"))
            using (var reader = new StreamReader(stream))
            {
                Norrovia.Data.Database.ExecuteNonQuery(reader.ReadToEnd());
            }
        }

        private static void CreateDatabase()
        {
            var builder = new NpgsqlConnectionStringBuilder(Norrovia.Data.Database.ConnectionString);
            string name = builder.Database;
            builder.Database = "postgres";
            using (var connection = new NpgsqlConnection(builder.ConnectionString))
            {
                connection.Open();
                using (var check = new NpgsqlCommand("SELECT 1 FROM pg_database WHERE datname = @name", connection))
                {
                    check.Parameters.AddWithValue("name", name);
                    if (check.ExecuteScalar() != null)
                    {
                        return;
                    }
                }

                try
                {
                    using (var create = new NpgsqlCommand("CREATE DATABASE \"" + name.Replace("\"", "\"\"") + "\"", connection))
                    {
                        create.ExecuteNonQuery();
                    }
                }
                catch (PostgresException ex) when (ex.SqlState == "42P04")
                {
                    // Created meanwhile by another test run.
                }
            }
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Root, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
