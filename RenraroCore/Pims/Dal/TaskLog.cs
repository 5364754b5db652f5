using System;
using System.Collections.Generic;
using Npgsql;
using Renraro.Scheduling;

namespace Pims.Dal
{
    /// <summary>
    /// The TaskLog table: the scheduler's log entries, for the scheduler and for each task.
    /// </summary>
    public class TaskLog : DalBase
    {
        public TaskLog(string connectionString) : base(connectionString)
        {
        }

        /// <summary>Writes the entries in one transaction.</summary>
        public void Insert(List<TaskLogEntry> taskLogEntries)
        {
            using var connection = Open();
            using var transaction = connection.BeginTransaction();
            foreach (var entry in taskLogEntries)
            {
                using var command = new NpgsqlCommand("INSERT INTO TaskLog (Timestamp, Source, TaskId, LogLevel, LogMessageKind, Message, Details) VALUES (@timestamp, @source, @taskId, @logLevel, @kind, @message, @details)", connection, transaction);
                command.Parameters.AddWithValue("timestamp", DateTime.SpecifyKind(entry.Timestamp, DateTimeKind.Utc));
                command.Parameters.AddWithValue("source", (int)entry.Source);
                command.Parameters.AddWithValue("taskId", entry.TaskId.HasValue ? entry.TaskId.Value : DBNull.Value);
                command.Parameters.AddWithValue("logLevel", (int)entry.LogLevel);
                command.Parameters.AddWithValue("kind", entry.LogMessageKind.ToString());
                command.Parameters.AddWithValue("message", (object)entry.Message ?? DBNull.Value);
                command.Parameters.AddWithValue("details", (object)entry.Details ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
            transaction.Commit();
        }

        /// <summary>The entries written for a task, oldest first.</summary>
        public List<TaskLogEntry> GetByTaskId(int taskId)
        {
            var list = new List<TaskLogEntry>();
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT Id, Timestamp, Source, TaskId, LogLevel, LogMessageKind, Message, Details FROM TaskLog WHERE TaskId = @taskId ORDER BY Timestamp, Id", connection);
            command.Parameters.AddWithValue("taskId", taskId);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                list.Add(new TaskLogEntry
                {
                    Id = reader.GetInt64(0),
                    Timestamp = reader.GetDateTime(1).ToUniversalTime(),
                    Source = (TaskLogSource)reader.GetInt32(2),
                    TaskId = reader.IsDBNull(3) ? null : reader.GetInt32(3),
                    LogLevel = (LogLevel)reader.GetInt32(4),
                    LogMessageKind = Enum.TryParse<LogMessageKind>(reader.GetString(5), out var kind) ? kind : LogMessageKind.None,
                    Message = reader.IsDBNull(6) ? null : reader.GetString(6),
                    Details = reader.IsDBNull(7) ? null : reader.GetString(7)
                });
            }
            return list;
        }

        /// <summary>Deletes up to chunkSize entries older than maxDays days; returns how many.</summary>
        public int DeleteOlderThan(int maxDays, int chunkSize)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("DELETE FROM TaskLog WHERE Id IN (SELECT Id FROM TaskLog WHERE Timestamp < now() - make_interval(days => @days) ORDER BY Id LIMIT @chunk)", connection);
            command.Parameters.AddWithValue("days", maxDays);
            command.Parameters.AddWithValue("chunk", chunkSize);
            return command.ExecuteNonQuery();
        }
    }
}
