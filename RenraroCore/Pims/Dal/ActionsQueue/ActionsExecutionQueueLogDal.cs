using System;
using System.Collections.Generic;
using Npgsql;

namespace Pims.Dal.ActionsQueue
{
    /// <summary>The ActionsExecutionQueueLog table.</summary>
    public class ActionsExecutionQueueLogDal : DalBase, IActionsExecutionQueueLog
    {
        public ActionsExecutionQueueLogDal(string connectionString) : base(connectionString)
        {
        }

        public void BulkInsert(List<ActionsExecutionQueueLog> logEntries)
        {
            using var connection = Open();
            using var transaction = connection.BeginTransaction();
            foreach (var entry in logEntries)
            {
                using var command = new NpgsqlCommand("INSERT INTO ActionsExecutionQueueLog (Timestamp, Source, LogLevel, LogMessageKind, Message, Details, ActionsExecutionQueueId) " +
                    "VALUES (@timestamp, @source, @logLevel, @kind, @message, @details, @queueId)", connection, transaction);
                command.Parameters.AddWithValue("timestamp", DateTime.SpecifyKind(entry.Timestamp, DateTimeKind.Utc));
                command.Parameters.AddWithValue("source", (int)entry.Source);
                command.Parameters.AddWithValue("logLevel", (int)entry.LogLevel);
                command.Parameters.AddWithValue("kind", entry.LogMessageKind.ToString());
                command.Parameters.AddWithValue("message", (object)entry.Message ?? DBNull.Value);
                command.Parameters.AddWithValue("details", (object)entry.Details ?? DBNull.Value);
                command.Parameters.AddWithValue("queueId", entry.ActionsExecutionQueueId.HasValue ? entry.ActionsExecutionQueueId.Value : DBNull.Value);
                command.ExecuteNonQuery();
            }
            transaction.Commit();
        }

        public int DeleteAllLogsOlderThanMaxDays(int maxDays, int chunkSize)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("DELETE FROM ActionsExecutionQueueLog WHERE Id IN (SELECT Id FROM ActionsExecutionQueueLog WHERE Timestamp < now() - make_interval(days => @days) ORDER BY Id LIMIT @chunk)", connection);
            command.Parameters.AddWithValue("days", maxDays);
            command.Parameters.AddWithValue("chunk", chunkSize);
            return command.ExecuteNonQuery();
        }

        public List<ActionsExecutionQueueLog> GetByActionsExecutionQueueId(int actionsExecutionQueueId)
        {
            var list = new List<ActionsExecutionQueueLog>();
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT Id, Timestamp, Source, LogLevel, LogMessageKind, Message, Details, ActionsExecutionQueueId FROM ActionsExecutionQueueLog WHERE ActionsExecutionQueueId = @id ORDER BY Timestamp, Id", connection);
            command.Parameters.AddWithValue("id", actionsExecutionQueueId);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                list.Add(new ActionsExecutionQueueLog
                {
                    Id = reader.GetInt64(0),
                    Timestamp = reader.GetDateTime(1).ToUniversalTime(),
                    Source = (LogSource)reader.GetInt32(2),
                    LogLevel = (LogLevel)reader.GetInt32(3),
                    LogMessageKind = Enum.TryParse<LogMessageKind>(reader.GetString(4), out var kind) ? kind : LogMessageKind.None,
                    Message = reader.IsDBNull(5) ? null : reader.GetString(5),
                    Details = reader.IsDBNull(6) ? null : reader.GetString(6),
                    ActionsExecutionQueueId = reader.GetInt32(7)
                });
            }
            return list;
        }
    }
}
