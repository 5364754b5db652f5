using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Npgsql;

namespace Pims.Dal.ActionsQueue
{
    /// <summary>The ActionsExecutionQueue table.</summary>
    public class ActionsExecutionQueueDal : DalBase, IActionsExecutionQueue
    {
        const string selectColumns = "SELECT Id, ActionId, ActionInput, BatchId, CreatedBy, Created, Status, InstanceId FROM ActionsExecutionQueue";

        public ActionsExecutionQueueDal(string connectionString) : base(connectionString)
        {
        }

        public int Insert(int actionId, XDocument actionInput, Guid? batchId, string createdBy)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("INSERT INTO ActionsExecutionQueue (ActionId, ActionInput, BatchId, CreatedBy, Status) VALUES (@actionId, @input, @batchId, @createdBy, @status) RETURNING Id", connection);
            command.Parameters.AddWithValue("actionId", actionId);
            command.Parameters.AddWithValue("input", actionInput != null ? actionInput.ToString() : DBNull.Value);
            command.Parameters.AddWithValue("batchId", batchId.HasValue ? batchId.Value : DBNull.Value);
            command.Parameters.AddWithValue("createdBy", (object)createdBy ?? DBNull.Value);
            command.Parameters.AddWithValue("status", (int)ActionsQueueExecutionStatus.Pending);
            return (int)command.ExecuteScalar();
        }

        public List<ActionsExecutionQueue> GetListOfNextActionsToExecute(int instanceId)
        {
            using var connection = Open();
            using var transaction = connection.BeginTransaction();
            // The oldest unclaimed pending row, locked so that two instances cannot claim it.
            using (var first = new NpgsqlCommand("SELECT Id, ActionId, BatchId FROM ActionsExecutionQueue WHERE Status = @pending AND InstanceId IS NULL ORDER BY Id LIMIT 1 FOR UPDATE SKIP LOCKED", connection, transaction))
            {
                first.Parameters.AddWithValue("pending", (int)ActionsQueueExecutionStatus.Pending);
                int id, actionId;
                object batchId;
                using (var reader = first.ExecuteReader())
                {
                    if (!reader.Read())
                    {
                        return new List<ActionsExecutionQueue>();
                    }
                    id = reader.GetInt32(0);
                    actionId = reader.GetInt32(1);
                    batchId = reader.IsDBNull(2) ? DBNull.Value : reader.GetGuid(2);
                }

                using var claim = new NpgsqlCommand("UPDATE ActionsExecutionQueue SET InstanceId = @instanceId WHERE Status = @pending AND InstanceId IS NULL " +
                    "AND (Id = @id OR (BatchId IS NOT NULL AND ActionId = @actionId AND BatchId = @batchId)) RETURNING Id", connection, transaction);
                claim.Parameters.AddWithValue("instanceId", instanceId);
                claim.Parameters.AddWithValue("pending", (int)ActionsQueueExecutionStatus.Pending);
                claim.Parameters.AddWithValue("id", id);
                claim.Parameters.AddWithValue("actionId", actionId);
                claim.Parameters.Add(new NpgsqlParameter("batchId", NpgsqlTypes.NpgsqlDbType.Uuid) { Value = batchId });
                var ids = new List<int>();
                using (var reader = claim.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ids.Add(reader.GetInt32(0));
                    }
                }
                var list = read(connection, transaction, selectColumns + " WHERE Id = ANY(@ids) ORDER BY Id", c => c.Parameters.AddWithValue("ids", ids.ToArray()));
                transaction.Commit();
                return list;
            }
        }

        public ActionsExecutionQueue GetById(int id)
        {
            using var connection = Open();
            var list = read(connection, null, selectColumns + " WHERE Id = @id", c => c.Parameters.AddWithValue("id", id));
            return list.Count > 0 ? list[0] : null;
        }

        public void UpdateExecutionStatus(int id, ActionsQueueExecutionStatus status)
        {
            UpdateExecutionStatus(new List<int> { id }, status);
        }

        public void UpdateExecutionStatus(List<int> ids, ActionsQueueExecutionStatus status)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE ActionsExecutionQueue SET Status = @status, StatusChanged = now() WHERE Id = ANY(@ids)", connection);
            command.Parameters.AddWithValue("status", (int)status);
            command.Parameters.AddWithValue("ids", ids.ToArray());
            command.ExecuteNonQuery();
        }

        public void UpdateActionInput(int id, XDocument actionInput)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE ActionsExecutionQueue SET ActionInput = @input WHERE Id = @id", connection);
            command.Parameters.AddWithValue("input", actionInput.ToString());
            command.Parameters.AddWithValue("id", id);
            command.ExecuteNonQuery();
        }

        public int DeleteAllCompletedActionsExecutionOlderThanMaxDays(int maxDays, int chunkSize)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("DELETE FROM ActionsExecutionQueue WHERE Id IN (SELECT Id FROM ActionsExecutionQueue WHERE Status IN (@merged, @success, @error, @abnormal) " +
                "AND Created < now() - make_interval(days => @days) ORDER BY Id LIMIT @chunk)", connection);
            command.Parameters.AddWithValue("merged", (int)ActionsQueueExecutionStatus.Merged);
            command.Parameters.AddWithValue("success", (int)ActionsQueueExecutionStatus.Success);
            command.Parameters.AddWithValue("error", (int)ActionsQueueExecutionStatus.Error);
            command.Parameters.AddWithValue("abnormal", (int)ActionsQueueExecutionStatus.AbnormalTermination);
            command.Parameters.AddWithValue("days", maxDays);
            command.Parameters.AddWithValue("chunk", chunkSize);
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// The rows an instance had claimed or was executing when it stopped being alive get the status.
        /// </summary>
        public void UpdateAllAbnormalTerminatedExecutionStatusByInstanceId(int instanceId, ActionsQueueExecutionStatus status)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE ActionsExecutionQueue SET Status = @status, StatusChanged = now() WHERE InstanceId = @instanceId AND Status IN (@pending, @executing)", connection);
            command.Parameters.AddWithValue("status", (int)status);
            command.Parameters.AddWithValue("instanceId", instanceId);
            command.Parameters.AddWithValue("pending", (int)ActionsQueueExecutionStatus.Pending);
            command.Parameters.AddWithValue("executing", (int)ActionsQueueExecutionStatus.Executing);
            command.ExecuteNonQuery();
        }

        static List<ActionsExecutionQueue> read(NpgsqlConnection connection, NpgsqlTransaction transaction, string sql, Action<NpgsqlCommand> addParameters)
        {
            var list = new List<ActionsExecutionQueue>();
            using var command = new NpgsqlCommand(sql, connection, transaction);
            addParameters(command);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                list.Add(new ActionsExecutionQueue
                {
                    Id = reader.GetInt32(0),
                    ActionId = reader.GetInt32(1),
                    ActionInput = reader.IsDBNull(2) ? null : XDocument.Parse(reader.GetString(2)),
                    BatchId = reader.IsDBNull(3) ? null : reader.GetGuid(3),
                    CreatedBy = reader.IsDBNull(4) ? null : reader.GetString(4),
                    Created = reader.GetDateTime(5).ToUniversalTime(),
                    Status = (ActionsQueueExecutionStatus)reader.GetInt32(6),
                    InstanceId = reader.IsDBNull(7) ? null : reader.GetInt32(7)
                });
            }
            return list;
        }
    }
}
