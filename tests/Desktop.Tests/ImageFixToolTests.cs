using System;
using System.Collections.Generic;
using System.IO;
using ImageMagick;
using Model.Tests;
using Npgsql;
using Renraro.Data;
using Xunit;

namespace Desktop.Tests
{
    // Runs the image fix tool (053) under mono through tests/ImageFixTool.Probe on a fresh database without a
    // licence. Behind the licence check the probe opens the tool's window with the session the tool holds after
    // a successful check, clicks its buttons and answers its dialogs with Yes.
    public class ImageFixToolTests : IDisposable
    {
        private readonly string mDatabase = "renraro_test_imagefix_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string mFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "imagefix-" + Guid.NewGuid().ToString("N"))).FullName;

        private readonly RenraroConnectionStringSettings mSettings;

        public ImageFixToolTests()
        {
            mSettings = TestDatabase.Create(mDatabase);
            Sql("INSERT INTO Features (Id, Name, DataType) VALUES (1, 'Picture', 5); INSERT INTO Items (Id, BaseFeatureId) VALUES (1, 1)");
        }

        private string ConnectionString => mSettings.ConnectionString;

        public void Dispose()
        {
            TestDatabase.Drop(mSettings);
            Directory.Delete(mFolder, true);
        }

        [Fact]
        public void Start_WithoutLicence_IsRefused()
        {
            string output = Run("-");

            Assert.Contains($"MessageBox: Pims.PLicenseException: No license is installed in database '{mDatabase}'.", output);
            Assert.DoesNotContain("Processing", output);
        }

        [Fact]
        public void DbImages_AreFoundFixedCountedAndReported()
        {
            Guid valid = AddImage("ok.jpg", Image(MagickFormat.Jpeg));
            Guid wrongFormat = AddImage("photo.jpg", Image(MagickFormat.Png));
            AddImage("broken.png", new byte[] { 1, 2, 3 });
            AddImage("empty.png", new byte[0]);
            AddImage("picture.unknown", Image(MagickFormat.Png));

            string output = Run("Fix images in DB", "Show report");

            Assert.Contains("MessageBox: Found 1 invalid images in DB.", output);
            Assert.Contains(" - Unfixable empty: 1 / 0", output);
            Assert.Contains(" - Unfixable but loading: 1 / 0", output);
            Assert.Contains(" - Unfixable not loading: 1 / 0", output);
            Assert.Contains(" - Fixable: 0 / 0", output);
            Assert.Contains(" - Fixed: 1 / 0", output);
            using (var fixedImage = new MagickImage(Data(wrongFormat)))
            {
                Assert.Equal(MagickFormat.Jpeg, fixedImage.Format);
            }
            Assert.Equal(Data(wrongFormat).LongLength, Sql("SELECT FileSize FROM Binaries WHERE Id = @id", ("id", wrongFormat)));
            string report = File.ReadAllText(Directory.GetFiles(Path.Combine(mFolder, "Renraro"), "*.html")[0]);
            Assert.Contains("<td>photo.jpg</td><td>Fixed</td>", report);
            Assert.Contains("<td>broken.png</td><td>UnfixableNotLoading</td>", report);
            Assert.DoesNotContain(valid.ToString(), report);
        }

        [Fact]
        public void CloudImages_AreFixedInTheirFiles()
        {
            Sql("UPDATE Metadata SET BinaryStorage = 1, BinaryStorageServer = @folder", ("folder", mFolder));
            string path = Path.Combine(mFolder, "photo.jpg");
            File.WriteAllBytes(path, Image(MagickFormat.Png));
            Guid id = AddImage("photo.jpg", new byte[0], path);

            string output = Run("Fix images in cloud", "Show report");

            Assert.Contains("MessageBox: Found 1 invalid images in Cloud.", output);
            Assert.Contains(" - Fixed: 0 / 1", output);
            using (var fixedImage = new MagickImage(File.ReadAllBytes(path)))
            {
                Assert.Equal(MagickFormat.Jpeg, fixedImage.Format);
            }
            Assert.Equal(new FileInfo(path).Length, Sql("SELECT FileSize FROM Binaries WHERE Id = @id", ("id", id)));
        }

        private static byte[] Image(MagickFormat format)
        {
            using var image = new MagickImage(MagickColors.Red, 8, 8);
            return image.ToByteArray(format);
        }

        // A binary of the image feature's value on the item; with a storage path it is kept in that file.
        private Guid AddImage(string fileName, byte[] data, string storagePath = null)
        {
            Guid id = Guid.NewGuid();
            Sql("INSERT INTO Binaries (Id, FileName, FileSize, Data, Storage, StoragePath) VALUES (@id, @name, @size, @data, @storage, @path); " +
                "INSERT INTO ItemValues (ItemId, FeatureId, BinaryId) VALUES (1, 1, @id)",
                ("id", id), ("name", fileName), ("size", (long)data.Length), ("data", data), ("storage", storagePath == null ? 0 : 1), ("path", (object)storagePath ?? DBNull.Value));
            return id;
        }

        private byte[] Data(Guid id) => (byte[])Sql("SELECT Data FROM Binaries WHERE Id = @id", ("id", id));

        private object Sql(string sql, params (string Name, object Value)[] parameters)
        {
            using var connection = new NpgsqlConnection(ConnectionString);
            connection.Open();
            using var command = new NpgsqlCommand(sql, connection);
            foreach ((string name, object value) in parameters)
            {
                command.Parameters.AddWithValue(name, value);
            }
            return command.ExecuteScalar();
        }

        private string Run(params string[] args)
        {
            // The tool writes its report into the Renraro folder of the temporary folder.
            return MonoProbe.Run("ImageFixTool.Probe", new Dictionary<string, string> { ["RENRARO_CONN"] = ConnectionString, ["TMPDIR"] = mFolder }, args).Output;
        }
    }
}
