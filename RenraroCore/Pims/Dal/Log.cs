using System;
using System.Collections.Generic;
using System.Threading;
using Npgsql;

namespace Pims.Dal
{
    /// <summary>
    /// The change logs of items (ItemsLog) and specifications (SpecsLog).
    /// </summary>
    public class Log : DalBase
    {
        public Log(string connectionString) : base(connectionString)
        {
        }

        /// <summary>
        /// Deletes the ItemsLog and SpecsLog entries older than the date, and the binaries that
        /// only the deleted item-log entries referred to, in one transaction. Each command sent is
        /// told to <paramref name="onCommandSent"/>.
        /// </summary>
        public List<TableInfo> DoDeleteLogEntriesBeforeDate(DateTime deleteAllLogEntriesBeforeDate, int commandTimeout, Action<string> onCommandSent, CancellationToken cancellationToken)
        {
            var before = deleteAllLogEntriesBeforeDate.ToUniversalTime();
            using var connection = Open();
            using var transaction = connection.BeginTransaction();

            var binaryIds = new List<Guid>();
            int itemsDeleted = 0;
            onCommandSent?.Invoke($"Deleting entries before {before:u} from ItemsLog");
            using (var command = new NpgsqlCommand("DELETE FROM ItemsLog WHERE Timestamp < @before RETURNING BinaryId", connection, transaction))
            {
                command.CommandTimeout = commandTimeout;
                command.Parameters.AddWithValue("before", before);
                using var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    itemsDeleted++;
                    if (!reader.IsDBNull(0))
                    {
                        binaryIds.Add(reader.GetGuid(0));
                    }
                }
            }
            cancellationToken.ThrowIfCancellationRequested();

            onCommandSent?.Invoke($"Deleting entries before {before:u} from SpecsLog");
            int specsDeleted;
            using (var command = new NpgsqlCommand("DELETE FROM SpecsLog WHERE Timestamp < @before", connection, transaction))
            {
                command.CommandTimeout = commandTimeout;
                command.Parameters.AddWithValue("before", before);
                specsDeleted = command.ExecuteNonQuery();
            }
            cancellationToken.ThrowIfCancellationRequested();

            onCommandSent?.Invoke("Deleting binaries only the deleted ItemsLog entries referred to");
            int binariesDeleted;
            using (var command = new NpgsqlCommand("DELETE FROM Binaries b WHERE b.Id = ANY(@ids) AND NOT EXISTS (SELECT 1 FROM ItemsLog l WHERE l.BinaryId = b.Id)", connection, transaction))
            {
                command.CommandTimeout = commandTimeout;
                command.Parameters.AddWithValue("ids", binaryIds.ToArray());
                binariesDeleted = command.ExecuteNonQuery();
            }
            cancellationToken.ThrowIfCancellationRequested();
            transaction.Commit();

            return new List<TableInfo>
            {
                new TableInfo(TableInfoType.Logs, "ItemsLog", itemsDeleted),
                new TableInfo(TableInfoType.Specs, "SpecsLog", specsDeleted),
                new TableInfo(TableInfoType.Binaries, "Binaries", binariesDeleted),
            };
        }
    }
}
