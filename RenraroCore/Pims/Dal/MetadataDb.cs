using System;
using Npgsql;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>The Metadata table's single row, on one open connection.</summary>
    public class MetadataDb : IDisposable
    {
        private readonly NpgsqlConnection _connection;

        public MetadataDb(string connectionString)
        {
            _connection = new NpgsqlConnection(connectionString);
            _connection.Open();
        }

        public MetaData GetMetadata()
        {
            using var command = new NpgsqlCommand("SELECT DatabaseVersion, MinimumRequiredVersion, SystemIdentity, License, Settings, BinaryStorage, BinaryStorageServer, BinaryStorageAPIKey FROM Metadata", _connection);
            using var reader = command.ExecuteReader();
            if (!reader.Read())
            {
                throw new InvalidOperationException("The database has no metadata.");
            }
            return new MetaData(reader.GetString(0), reader.IsDBNull(1) ? null : reader.GetString(1), reader.GetGuid(2), reader.IsDBNull(3) ? null : reader.GetString(3),
                reader.IsDBNull(4) ? null : reader.GetString(4), reader.GetInt32(5), reader.IsDBNull(6) ? null : reader.GetString(6), reader.IsDBNull(7) ? null : reader.GetGuid(7));
        }

        /// <summary>Stores the database-wide settings (XML).</summary>
        public void UpdateSettings(string settings)
        {
            using var command = new NpgsqlCommand("UPDATE Metadata SET Settings = @settings", _connection);
            command.Parameters.AddWithValue("settings", (object)settings ?? DBNull.Value);
            command.ExecuteNonQuery();
        }

        public void Dispose()
        {
            _connection.Dispose();
        }
    }
}
