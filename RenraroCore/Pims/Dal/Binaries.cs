using System;
using Npgsql;

namespace Pims.Dal
{
    /// <summary>
    /// The Binaries table: files kept in the database by id.
    /// </summary>
    public class Binaries : DalBase, IBinaries
    {
        public Binaries(string connectionString) : base(connectionString)
        {
        }

        public void SaveBinaryData(Guid id, string fileName, byte[] data)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("INSERT INTO Binaries (Id, FileName, FileSize, Data) VALUES (@id, @fileName, @fileSize, @data) " +
                "ON CONFLICT (Id) DO UPDATE SET FileName = EXCLUDED.FileName, FileSize = EXCLUDED.FileSize, Data = EXCLUDED.Data", connection);
            command.Parameters.AddWithValue("id", id);
            command.Parameters.AddWithValue("fileName", (object)fileName ?? DBNull.Value);
            command.Parameters.AddWithValue("fileSize", data.LongLength);
            command.Parameters.AddWithValue("data", data);
            command.ExecuteNonQuery();
        }

        public IBinaryProcessingStatus SaveBinaryData(Guid id, Renraro.Model.BinaryVariantState variantState, System.IO.Stream data, Renraro.Model.Binaries.BinaryDataType binaryDataType, BinaryInfo binaryInfo, System.Data.IDbTransaction trans = null)
        {
            try
            {
                byte[] bytes = Renraro.Utils.StreamUtils.GetBinaryData(data);
                NpgsqlConnection connection = (NpgsqlConnection)trans?.Connection ?? Open();
                try
                {
                    using var command = new NpgsqlCommand("INSERT INTO Binaries (Id, FileName, FileSize, Data) VALUES (@id, @fileName, @fileSize, @data) " +
                        "ON CONFLICT (Id) DO UPDATE SET FileName = EXCLUDED.FileName, FileSize = EXCLUDED.FileSize, Data = EXCLUDED.Data", connection, (NpgsqlTransaction)trans);
                    command.Parameters.AddWithValue("id", id);
                    command.Parameters.AddWithValue("fileName", (object)System.IO.Path.GetFileName(binaryInfo?.FileName) ?? DBNull.Value);
                    command.Parameters.AddWithValue("fileSize", bytes.LongLength);
                    command.Parameters.AddWithValue("data", bytes);
                    command.ExecuteNonQuery();
                }
                finally
                {
                    if (trans == null)
                        connection.Dispose();
                }
                return new BinaryProcessingStatus(ProgressUpdateState.Completed);
            }
            catch (Exception e)
            {
                return new BinaryProcessingStatus(ProgressUpdateState.Failed, e.Message);
            }
        }

        public IBinaryDataInfo GetBinaryData(Guid id, bool getData) => GetBinaryData(id);

        public System.Threading.Tasks.Task CopyBinaryToThrowsExceptions(Guid sourceBinaryId, Guid targetBinaryId, System.Data.IDbTransaction trans, Renraro.Model.BinaryVariantState sourceBinaryVariantState, int? commandTimeout, System.Threading.CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            NpgsqlConnection connection = (NpgsqlConnection)trans?.Connection ?? Open();
            try
            {
                using var command = new NpgsqlCommand("INSERT INTO Binaries (Id, FileName, FileSize, Data, Storage, StoragePath) " +
                    "SELECT @target, FileName, FileSize, Data, Storage, StoragePath FROM Binaries WHERE Id = @source " +
                    "ON CONFLICT (Id) DO UPDATE SET FileName = EXCLUDED.FileName, FileSize = EXCLUDED.FileSize, Data = EXCLUDED.Data, Storage = EXCLUDED.Storage, StoragePath = EXCLUDED.StoragePath", connection, (NpgsqlTransaction)trans);
                command.Parameters.AddWithValue("source", sourceBinaryId);
                command.Parameters.AddWithValue("target", targetBinaryId);
                if (commandTimeout.HasValue)
                    command.CommandTimeout = commandTimeout.Value;
                if (command.ExecuteNonQuery() == 0)
                    throw new InvalidOperationException($"There is no binary {sourceBinaryId} to copy.");
            }
            finally
            {
                if (trans == null)
                    connection.Dispose();
            }
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public System.Collections.Generic.List<Renraro.Model.ImporterCommon.IBinaryData> GetBinaryDataForImportFromBinaries()
        {
            var result = new System.Collections.Generic.List<Renraro.Model.ImporterCommon.IBinaryData>();
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT Id, FileName, FileSize FROM Binaries", connection);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                string fileName = reader.IsDBNull(1) ? "" : reader.GetString(1);
                string extension = System.IO.Path.GetExtension(fileName);
                result.Add(new Renraro.ImporterCommon.BinaryData(Renraro.Model.ImporterCommon.BinaryOrigin.InRenraro, reader.GetGuid(0),
                    fileName.Substring(0, fileName.Length - extension.Length), extension.TrimStart('.'), Renraro.Model.DataType.File, reader.IsDBNull(2) ? 0 : reader.GetInt64(2), null, null));
            }
            return result;
        }

        public BinaryData GetBinaryData(Guid id, bool getData, ImageSize imageSize)
        {
            IBinaryDataInfo info = GetBinaryData(id);
            if (info == null)
                return null;
            string extension = System.IO.Path.GetExtension(info.FileName ?? "");
            string name = extension.Length > 0 ? info.FileName.Substring(0, info.FileName.Length - extension.Length) : info.FileName;
            return new BinaryData(id, name, extension.TrimStart('.'), getData ? info.Data : null);
        }

#if NETFRAMEWORK
        // IBinaries' default member, which .NET Framework lacks.
        IBinaryDataInfo IBinaries.GetBinaryData(Guid id, bool getData, ImageSize imageSize, Renraro.Model.BinaryVariantState variantState, System.Data.IDbTransaction transaction)
            => GetBinaryData(id);

#endif
        public IBinaryDataInfo GetBinaryData(Guid id)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT FileName, Data, Storage, StoragePath FROM Binaries WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", id);
            using var reader = command.ExecuteReader();
            if (!reader.Read())
            {
                return null;
            }
            byte[] data = reader.GetInt32(2) == (int)BinaryStorage.FileSystem ? System.IO.File.ReadAllBytes(reader.GetString(3)) : (byte[])reader.GetValue(1);
            return new BinaryDataInfo(id, reader.IsDBNull(0) ? null : reader.GetString(0), data);
        }

        public void DeleteBinaryData(Guid id)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("DELETE FROM Binaries WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", id);
            command.ExecuteNonQuery();
        }

        public BinaryStorage GetBinaryStorage(out string storageServer)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT BinaryStorage, BinaryStorageServer FROM Metadata", connection);
            using var reader = command.ExecuteReader();
            if (!reader.Read())
            {
                storageServer = null;
                return BinaryStorage.Database;
            }
            storageServer = reader.IsDBNull(1) ? null : reader.GetString(1);
            return (BinaryStorage)reader.GetInt32(0);
        }

        public System.Collections.Generic.List<Guid> GetBinaryIdsNotInStorage(BinaryStorage storage, int maxCount)
        {
            var ids = new System.Collections.Generic.List<Guid>();
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT Id FROM Binaries WHERE Storage <> @storage ORDER BY Created LIMIT @max", connection);
            command.Parameters.AddWithValue("storage", (int)storage);
            command.Parameters.AddWithValue("max", maxCount);
            using var reader = command.ExecuteReader();
            while (reader.Read())
                ids.Add(reader.GetGuid(0));
            return ids;
        }

        public void MoveBinaryToStorage(Guid id, BinaryStorage storage, string storageServer)
        {
            IBinaryDataInfo info = GetBinaryData(id);
            if (info == null)
                return;
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT StoragePath FROM Binaries WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", id);
            string oldPath = command.ExecuteScalar() as string;
            string newPath = null;
            if (storage == BinaryStorage.FileSystem)
            {
                System.IO.Directory.CreateDirectory(storageServer);
                newPath = System.IO.Path.Combine(storageServer, id.ToString("N"));
                System.IO.File.WriteAllBytes(newPath, info.Data);
            }
            using var update = new NpgsqlCommand("UPDATE Binaries SET Storage = @storage, StoragePath = @path, Data = @data WHERE Id = @id", connection);
            update.Parameters.AddWithValue("storage", (int)storage);
            update.Parameters.AddWithValue("path", (object)newPath ?? DBNull.Value);
            update.Parameters.AddWithValue("data", storage == BinaryStorage.FileSystem ? Array.Empty<byte>() : info.Data);
            update.Parameters.AddWithValue("id", id);
            update.ExecuteNonQuery();
            if (oldPath != null && oldPath != newPath && System.IO.File.Exists(oldPath))
                System.IO.File.Delete(oldPath);
        }

        public void CleanupInvalidBinaries(Renraro.API.ILongJobInformer longJobInformer, out string error, out string msg, int commandTimeout)
        {
            error = null;
            msg = null;
            try
            {
                longJobInformer?.SetDescription("Deleting binaries whose data does not match their size");
                longJobInformer?.ThrowSilentExceptionIfCancelled();
                using var connection = Open();
                using var command = new Npgsql.NpgsqlCommand("DELETE FROM Binaries WHERE Storage = 0 AND FileSize <> octet_length(Data)", connection);
                command.CommandTimeout = commandTimeout;
                var deleted = command.ExecuteNonQuery();
                msg = $"{deleted} invalid binaries deleted";
                longJobInformer?.SetDescription(msg);
            }
            catch (Exception ex) when (!(ex is OperationCanceledException))
            {
                error = ex.Message;
            }
        }
    }
}
