using System;
using System.Collections.Generic;
using Npgsql;
using Renraro.Jobs;
using JobStatus = Renraro.JobStatus;

namespace Pims.Dal
{
    /// <summary>
    /// The Jobs table: jobs with their actions and settings (JSON), status, progress and result.
    /// </summary>
    public class Jobs : DalBase
    {
        const string selectColumns = "Id, Name, CreatedBy, Created, Status, Progress, Started, Completed, DurationMs, ErrorMessage, Settings, ActionList, Result";

        public Jobs(string connectionString) : base(connectionString)
        {
        }

        /// <summary>Stores a new job and sets its Id.</summary>
        public void Insert(Job job)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("INSERT INTO Jobs (Name, CreatedBy, Status, Settings, ActionList) VALUES (@name, @createdBy, @status, @settings, @actionList) RETURNING Id, Created", connection);
            command.Parameters.AddWithValue("name", (object)job.Name ?? DBNull.Value);
            command.Parameters.AddWithValue("createdBy", (object)job.CreatedBy ?? DBNull.Value);
            command.Parameters.AddWithValue("status", (int)job.Status);
            command.Parameters.AddWithValue("settings", (object)JobSerializer.SerializeSettings(job.Settings) ?? DBNull.Value);
            command.Parameters.AddWithValue("actionList", JobSerializer.SerializeActionList(job.ActionList));
            using var reader = command.ExecuteReader();
            reader.Read();
            job.Id = reader.GetInt32(0);
            job.Created = reader.GetDateTime(1);
        }

        public Job GetById(int jobId)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand($"SELECT {selectColumns} FROM Jobs WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", jobId);
            using var reader = command.ExecuteReader();
            return reader.Read() ? read(reader) : null;
        }

        public void SetStarted(int jobId, DateTime started)
        {
            execute("UPDATE Jobs SET Status = @status, Started = @started, Progress = NULL WHERE Id = @id",
                ("status", (int)JobStatus.Running), ("started", started), ("id", jobId));
        }

        public void SetProgress(int jobId, byte? progress)
        {
            execute("UPDATE Jobs SET Progress = @progress WHERE Id = @id",
                ("progress", progress.HasValue ? (short)progress.Value : DBNull.Value), ("id", jobId));
        }

        public void SetCompleted(int jobId, JobStatus status, JobResult result, string errorMessage, DateTime completed, TimeSpan duration)
        {
            execute("UPDATE Jobs SET Status = @status, Result = @result, ErrorMessage = @error, Completed = @completed, DurationMs = @duration WHERE Id = @id",
                ("status", (int)status),
                ("result", (object)JobSerializer.SerializeResult(result) ?? DBNull.Value),
                ("error", (object)errorMessage ?? DBNull.Value),
                ("completed", completed),
                ("duration", (long)duration.TotalMilliseconds),
                ("id", jobId));
        }

        /// <summary>Marks jobs still Running (left by a server that stopped) as Failed.</summary>
        public int FailRunningJobs(string errorMessage)
        {
            return execute("UPDATE Jobs SET Status = @failed, ErrorMessage = @error, Completed = now() WHERE Status = @running",
                ("failed", (int)JobStatus.Failed), ("error", errorMessage), ("running", (int)JobStatus.Running));
        }

        /// <summary>Deletes up to chunkSize finished jobs completed more than maxDays ago and returns them.</summary>
        public List<Job> DeleteCompletedJobs(int maxDays, int chunkSize)
        {
            var deleted = new List<Job>();
            using var connection = Open();
            using var command = new NpgsqlCommand($"DELETE FROM Jobs WHERE Id IN (SELECT Id FROM Jobs WHERE Status IN (@succeed, @failed) AND Completed < now() - make_interval(days => @days) ORDER BY Id LIMIT @chunk) RETURNING {selectColumns}", connection);
            command.Parameters.AddWithValue("succeed", (int)JobStatus.Succeed);
            command.Parameters.AddWithValue("failed", (int)JobStatus.Failed);
            command.Parameters.AddWithValue("days", maxDays);
            command.Parameters.AddWithValue("chunk", chunkSize);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                deleted.Add(read(reader));
            }
            return deleted;
        }

        int execute(string sql, params (string name, object value)[] parameters)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand(sql, connection);
            foreach (var (name, value) in parameters)
            {
                command.Parameters.AddWithValue(name, value);
            }
            return command.ExecuteNonQuery();
        }

        static Job read(NpgsqlDataReader reader)
        {
            return new Job
            {
                Id = reader.GetInt32(0),
                Name = reader.IsDBNull(1) ? null : reader.GetString(1),
                CreatedBy = reader.IsDBNull(2) ? null : reader.GetString(2),
                Created = reader.GetDateTime(3),
                Status = (JobStatus)reader.GetInt32(4),
                Progress = reader.IsDBNull(5) ? null : (byte?)reader.GetInt16(5),
                Started = reader.IsDBNull(6) ? null : reader.GetDateTime(6),
                Completed = reader.IsDBNull(7) ? null : reader.GetDateTime(7),
                Duration = reader.IsDBNull(8) ? null : TimeSpan.FromMilliseconds(reader.GetInt64(8)),
                ErrorMessage = reader.IsDBNull(9) ? null : reader.GetString(9),
                Settings = JobSerializer.DeserializeSettings(reader.IsDBNull(10) ? null : reader.GetString(10)),
                ActionList = JobSerializer.DeserializeActionList(reader.GetString(11)),
                Result = JobSerializer.DeserializeResult(reader.IsDBNull(12) ? null : reader.GetString(12))
            };
        }
    }
}
