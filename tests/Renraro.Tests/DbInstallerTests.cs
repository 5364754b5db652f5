using System;
using System.Diagnostics;
using System.IO;
using Npgsql;
using Xunit;

namespace Renraro.Tests
{
    /// <summary>
    /// The DB installer (013) run as its command line is run, against the local PostgreSQL.
    /// </summary>
    public class DbInstallerTests : IDisposable
    {
        private const string Server = "Host=localhost;Username=postgres;Password=postgres";
        private readonly string _database = "renraro_test_installer_" + Guid.NewGuid().ToString("N").Substring(0, 8);

        private static (int ExitCode, string Output) RunInstaller(params string[] args)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Pims.DBInstaller.CommandLine.dll"));
            foreach (var arg in args) start.ArgumentList.Add(arg);
            using var process = Process.Start(start);
            var output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
            process.WaitForExit();
            return (process.ExitCode, output);
        }

        private object Query(string sql)
        {
            using var connection = new NpgsqlConnection(Server + ";Database=" + _database);
            connection.Open();
            using var command = new NpgsqlCommand(sql, connection);
            return command.ExecuteScalar();
        }

        [Fact]
        public void InstallCreatesTheDatabaseWithItsVersionAndNoLicence()
        {
            var (code, output) = RunInstaller("-s", "localhost", "-d", _database, "-u", "postgres", "-p", "postgres", "-m", "Install", "--ToVersion", "1.0");

            Assert.Equal(0, code);
            Assert.Contains("Database " + _database + " is created to version 1.0", output);
            Assert.Equal("1.0", Query("SELECT DatabaseVersion FROM Metadata"));
            Assert.Equal(DBNull.Value, Query("SELECT License FROM Metadata"));
            Assert.Equal("Rebuild indices, Update license, Update statistics", Query("SELECT string_agg(Name, ', ' ORDER BY Name) FROM Tasks"));
            // Neither demo data nor the service account without their options.
            Assert.Equal(0L, Query("SELECT (SELECT COUNT(*) FROM Features) + (SELECT COUNT(*) FROM Items) + (SELECT COUNT(*) FROM Users)"));

            // A second install of the same database is refused.
            Assert.Equal(1, RunInstaller("-s", "localhost", "-d", _database, "-u", "postgres", "-p", "postgres", "-m", "install").ExitCode);
        }

        [Fact]
        public void InstallWithDemoDataAndAServiceAccountPasswordStoresTheDemoItemsAndTheAccount()
        {
            var (code, output) = RunInstaller("-s", "localhost", "-d", _database, "-u", "postgres", "-p", "postgres", "-m", "Install", "--IncludeDemoData", "--ServiceAccountPassword", "S3rvice!");
            Assert.True(code == 0, output);

            Assert.Equal("Colour, Name, Price, Product", Query("SELECT string_agg(Name, ', ' ORDER BY Name) FROM Features"));
            Assert.Equal("Chair 49.90, Lamp 24.50, Table 199.00", Query("SELECT string_agg(n.Value || ' ' || p.Value, ', ' ORDER BY n.Value) FROM ItemValues n JOIN ItemValues p ON p.ItemId = n.ItemId AND p.FeatureId = 4 WHERE n.FeatureId = 2"));
            // Items the product adds later take the next free id.
            Assert.Equal(4, Query("INSERT INTO Items (BaseFeatureId) VALUES (1) RETURNING Id"));

            Assert.Equal(2, Query("SELECT AccessType FROM Users WHERE UserId = 'ServiceAccount'"));
            var stored = ((string)Query("SELECT HashedPassword FROM Users WHERE UserId = 'ServiceAccount'")).Split('|');
            using var pbkdf2 = new System.Security.Cryptography.Rfc2898DeriveBytes("S3rvice!", Convert.FromBase64String(stored[0]), 10000, System.Security.Cryptography.HashAlgorithmName.SHA256);
            Assert.Equal(stored[1], Convert.ToBase64String(pbkdf2.GetBytes(32)));
        }

        [Fact]
        public void UpgradeIsTheDefaultModeAndRefusesADowngrade()
        {
            Assert.Equal(0, RunInstaller("-s", "localhost", "-d", _database, "-u", "postgres", "-p", "postgres", "-m", "Install", "--ToVersion", "1.0", "--SkipUpdateLicenseTask", "--SkipRebuildIndicesTask").ExitCode);
            Assert.Equal("Update statistics", Query("SELECT string_agg(Name, ', ') FROM Tasks"));

            var (code, output) = RunInstaller("-s", "localhost", "-d", _database, "-u", "postgres", "-p", "postgres", "--ToVersion", "1.2");
            Assert.Equal(0, code);
            Assert.Contains("is upgraded to version 1.2", output);
            Assert.Equal("1.2", Query("SELECT DatabaseVersion FROM Metadata"));

            var downgrade = RunInstaller("-s", "localhost", "-d", _database, "-u", "postgres", "-p", "postgres", "--ToVersion", "1.1");
            Assert.Equal(1, downgrade.ExitCode);
            Assert.Equal("1.2", Query("SELECT DatabaseVersion FROM Metadata"));
        }

        [Fact]
        public void UpgradeOfAMissingDatabaseFails()
        {
            var (code, output) = RunInstaller("-s", "localhost", "-d", _database, "-u", "postgres", "-p", "postgres");
            Assert.Equal(1, code);
            Assert.Contains("does not exist", output);
        }

        [Theory]
        [InlineData("--help")]
        [InlineData("-s", "localhost", "-d", "x", "-i", "-u", "postgres", "-p", "postgres")]
        [InlineData("-s", "localhost", "-d", "x", "-u", "postgres", "-p", "postgres", "--Bogus")]
        [InlineData("-s", "localhost", "-d", "x", "-u", "postgres", "-p", "postgres", "-m", "Reinstall")]
        [InlineData("-s", "localhost", "-d", "x", "-u", "postgres", "-p", "postgres", "--ToVersion", "latest")]
        public void HelpAndBadOptionsExitWithOne(params string[] args)
        {
            Assert.Equal(1, RunInstaller(args).ExitCode);
        }

        public void Dispose()
        {
            using var connection = new NpgsqlConnection(Server + ";Database=postgres");
            connection.Open();
            using var command = new NpgsqlCommand("DROP DATABASE IF EXISTS \"" + _database + "\" WITH (FORCE)", connection);
            command.ExecuteNonQuery();
        }
    }
}
