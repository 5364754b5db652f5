using System;
using System.IO;
using Npgsql;
using Pims.Dal;
using Xunit;

namespace AppServer.Tests
{
    public class BinaryMigrationTests
    {
        [Fact]
        public void BinariesMoveToTheFileStorageTheDatabaseIsSetTo()
        {
            var folder = Path.Combine(Path.GetTempPath(), "renraro_binaries_" + Guid.NewGuid().ToString("N"));
            var id = Guid.NewGuid();
            var data = new byte[] { 1, 2, 3, 4, 5 };

            using var host = new ApplicationServerHost("renraro_test_appserver_binaries", prepareDatabase: connectionString =>
            {
                new Binaries(connectionString).SaveBinaryData(id, "a.bin", data);
                using var connection = new NpgsqlConnection(connectionString);
                connection.Open();
                using var command = new NpgsqlCommand("UPDATE Metadata SET BinaryStorage = 1, BinaryStorageServer = @folder", connection);
                command.Parameters.AddWithValue("folder", folder);
                Assert.Equal(1, command.ExecuteNonQuery());
            });

            var file = Path.Combine(folder, id.ToString("N"));
            for (int i = 0; i < 50 && !File.Exists(file); i++)
                System.Threading.Thread.Sleep(200);

            Assert.Equal(data, File.ReadAllBytes(file));
            Assert.Equal(data, host.Binaries.GetBinaryData(id).Data);
            Directory.Delete(folder, true);
        }
    }
}
