using System;
using System.Collections.Generic;
using Npgsql;
using Renraro.Jobs;

namespace Pims.Dal
{
    /// <summary>
    /// The JobOperations table: requests to the Application Server, pending until completed.
    /// </summary>
    public class JobOperations : DalBase
    {
        public JobOperations(string connectionString) : base(connectionString)
        {
        }

        /// <summary>Queues a new operation and sets its Id.</summary>
        public void Insert(JobOperation jobOperation)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("INSERT INTO JobOperations (JobId, OperationType, CreatedBy) VALUES (@jobId, @type, @createdBy) RETURNING Id, Created", connection);
            command.Parameters.AddWithValue("jobId", jobOperation.JobId.HasValue ? jobOperation.JobId.Value : DBNull.Value);
            command.Parameters.AddWithValue("type", (int)jobOperation.OperationType);
            command.Parameters.AddWithValue("createdBy", (object)jobOperation.CreatedBy ?? DBNull.Value);
            using var reader = command.ExecuteReader();
            reader.Read();
            jobOperation.Id = reader.GetInt32(0);
            jobOperation.Created = reader.GetDateTime(1);
        }

        /// <summary>Operations not yet completed, oldest first.</summary>
        public List<JobOperation> GetPending()
        {
            var list = new List<JobOperation>();
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT Id, JobId, OperationType, CreatedBy, Created FROM JobOperations WHERE Completed IS NULL ORDER BY Id", connection);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                list.Add(new JobOperation
                {
                    Id = reader.GetInt32(0),
                    JobId = reader.IsDBNull(1) ? null : reader.GetInt32(1),
                    OperationType = (JobOperationType)reader.GetInt32(2),
                    CreatedBy = reader.IsDBNull(3) ? null : reader.GetString(3),
                    Created = reader.GetDateTime(4)
                });
            }
            return list;
        }

        public void Complete(int jobOperationId)
        {
            setCompleted(jobOperationId, false, null);
        }

        public void Fail(int jobOperationId, string errorMessage)
        {
            setCompleted(jobOperationId, true, errorMessage);
        }

        /// <summary>Deletes up to chunkSize completed operations; returns how many were deleted.</summary>
        public int DeleteCompleted(int chunkSize)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("DELETE FROM JobOperations WHERE Id IN (SELECT Id FROM JobOperations WHERE Completed IS NOT NULL ORDER BY Id LIMIT @chunk)", connection);
            command.Parameters.AddWithValue("chunk", chunkSize);
            return command.ExecuteNonQuery();
        }

        void setCompleted(int jobOperationId, bool failed, string errorMessage)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE JobOperations SET Completed = now(), Failed = @failed, ErrorMessage = @error WHERE Id = @id", connection);
            command.Parameters.AddWithValue("failed", failed);
            command.Parameters.AddWithValue("error", (object)errorMessage ?? DBNull.Value);
            command.Parameters.AddWithValue("id", jobOperationId);
            command.ExecuteNonQuery();
        }
    }
}
