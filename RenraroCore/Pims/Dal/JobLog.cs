using System;
using System.Collections.Generic;
using Npgsql;
using Renraro.Jobs;

namespace Pims.Dal
{
    /// <summary>
    /// The JobLog table: the Application Server's log entries, for the server and for each job.
    /// </summary>
    public class JobLog : DalBase
    {
        public JobLog(string connectionString) : base(connectionString)
        {
        }

        /// <summary>Writes the entries in one transaction.</summary>
        public void Insert(List<JobLogEntry> jobLogEntries)
        {
            using var connection = Open();
            using var transaction = connection.BeginTransaction();
            foreach (var entry in jobLogEntries)
            {
                using var command = new NpgsqlCommand("INSERT INTO JobLog (Timestamp, Source, JobId, LogLevel, LogMessageKind, Message, Details) VALUES (@timestamp, @source, @jobId, @logLevel, @kind, @message, @details)", connection, transaction);
                command.Parameters.AddWithValue("timestamp", DateTime.SpecifyKind(entry.Timestamp, DateTimeKind.Utc));
                command.Parameters.AddWithValue("source", (int)entry.Source);
                command.Parameters.AddWithValue("jobId", entry.JobId.HasValue ? entry.JobId.Value : DBNull.Value);
                command.Parameters.AddWithValue("logLevel", (int)entry.LogLevel);
                command.Parameters.AddWithValue("kind", entry.LogMessageKind.ToString());
                command.Parameters.AddWithValue("message", (object)entry.Message ?? DBNull.Value);
                command.Parameters.AddWithValue("details", (object)entry.Details ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
            transaction.Commit();
        }

        /// <summary>The entries written for a job, oldest first.</summary>
        public List<JobLogEntry> GetByJobId(int jobId)
        {
            var list = new List<JobLogEntry>();
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT Timestamp, Source, JobId, LogLevel, LogMessageKind, Message, Details FROM JobLog WHERE JobId = @jobId ORDER BY Timestamp, Id", connection);
            command.Parameters.AddWithValue("jobId", jobId);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                list.Add(new JobLogEntry
                {
                    Timestamp = reader.GetDateTime(0),
                    Source = (JobLogSource)reader.GetInt32(1),
                    JobId = reader.IsDBNull(2) ? null : reader.GetInt32(2),
                    LogLevel = (LogLevel)reader.GetInt32(3),
                    LogMessageKind = (LogMessageKind)Enum.Parse(typeof(LogMessageKind), reader.GetString(4)),
                    Message = reader.IsDBNull(5) ? null : reader.GetString(5),
                    Details = reader.IsDBNull(6) ? null : reader.GetString(6)
                });
            }
            return list;
        }

        /// <summary>Deletes up to chunkSize entries older than maxDays; returns how many were deleted.</summary>
        public int DeleteOlderThan(int maxDays, int chunkSize)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("DELETE FROM JobLog WHERE Id IN (SELECT Id FROM JobLog WHERE Timestamp < now() - make_interval(days => @days) ORDER BY Id LIMIT @chunk)", connection);
            command.Parameters.AddWithValue("days", maxDays);
            command.Parameters.AddWithValue("chunk", chunkSize);
            return command.ExecuteNonQuery();
        }
    }
}
