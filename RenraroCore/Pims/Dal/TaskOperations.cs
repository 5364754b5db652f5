using System;
using System.Collections.Generic;
using Npgsql;
using Renraro.Scheduling;

namespace Pims.Dal
{
    /// <summary>
    /// The TaskOperations table: requests to the scheduler, pending until the scheduler enqueues
    /// them, then completed (succeeded or failed).
    /// </summary>
    public class TaskOperations : DalBase
    {
        public TaskOperations(string connectionString) : base(connectionString)
        {
        }

        /// <summary>Queues a new operation; returns (and sets) its id.</summary>
        public int InsertTaskOperation(TaskOperation taskOperation)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("INSERT INTO TaskOperations (OperationType, TaskId, CreatedBy) VALUES (@type, @taskId, @createdBy) RETURNING Id", connection);
            command.Parameters.AddWithValue("type", (int)taskOperation.OperationType);
            command.Parameters.AddWithValue("taskId", taskOperation.TaskId.HasValue ? taskOperation.TaskId.Value : DBNull.Value);
            command.Parameters.AddWithValue("createdBy", (object)taskOperation.CreatedBy ?? DBNull.Value);
            var id = (int)command.ExecuteScalar();
            taskOperation.Id = id;
            return id;
        }

        /// <summary>Operations not yet enqueued by the scheduler, oldest first.</summary>
        public List<TaskOperation> GetPendingOperations()
        {
            var list = new List<TaskOperation>();
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT Id, OperationType, TaskId, CreatedBy, Created FROM TaskOperations WHERE Enqueued IS NULL AND Completed IS NULL ORDER BY Id", connection);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                list.Add(new TaskOperation
                {
                    Id = reader.GetInt32(0),
                    OperationType = (OperationType)reader.GetInt32(1),
                    TaskId = reader.IsDBNull(2) ? null : reader.GetInt32(2),
                    CreatedBy = reader.IsDBNull(3) ? null : reader.GetString(3),
                    Created = reader.GetDateTime(4).ToUniversalTime()
                });
            }
            return list;
        }

        public void SetEnqueued(int taskOperationId)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE TaskOperations SET Enqueued = now() WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", taskOperationId);
            command.ExecuteNonQuery();
        }

        public void SetCompleted(int taskOperationId, OperationCompleteKind operationCompleteKind)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE TaskOperations SET Completed = now(), CompleteKind = @kind WHERE Id = @id", connection);
            command.Parameters.AddWithValue("kind", (int)operationCompleteKind);
            command.Parameters.AddWithValue("id", taskOperationId);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Operations a stopped scheduler had enqueued but not completed are marked failed.
        /// </summary>
        public int FailEnqueuedNotCompleted()
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE TaskOperations SET Completed = now(), CompleteKind = @kind WHERE Enqueued IS NOT NULL AND Completed IS NULL", connection);
            command.Parameters.AddWithValue("kind", (int)OperationCompleteKind.Failed);
            return command.ExecuteNonQuery();
        }

        /// <summary>Deletes completed operations older than maxDays days; returns how many.</summary>
        public int DeleteCompletedOlderThan(int maxDays)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("DELETE FROM TaskOperations WHERE Completed IS NOT NULL AND Completed < now() - make_interval(days => @days)", connection);
            command.Parameters.AddWithValue("days", maxDays);
            return command.ExecuteNonQuery();
        }

        /// <summary>Completion of one operation: (completed, complete kind).</summary>
        public (DateTime? Completed, OperationCompleteKind? CompleteKind) GetCompletion(int taskOperationId)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT Completed, CompleteKind FROM TaskOperations WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", taskOperationId);
            using var reader = command.ExecuteReader();
            if (!reader.Read())
            {
                return (null, null);
            }
            return (reader.IsDBNull(0) ? null : reader.GetDateTime(0).ToUniversalTime(), reader.IsDBNull(1) ? null : (OperationCompleteKind)reader.GetInt32(1));
        }
    }
}
