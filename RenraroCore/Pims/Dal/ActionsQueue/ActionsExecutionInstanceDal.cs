using System;
using Npgsql;

namespace Pims.Dal.ActionsQueue
{
    /// <summary>The ActionsExecutionInstance table: running actions queues and their alive markers.</summary>
    public class ActionsExecutionInstanceDal : DalBase, IActionsExecutionInstance
    {
        const string selectColumns = "SELECT Id, Status, Created, LastAlive FROM ActionsExecutionInstance";

        public ActionsExecutionInstanceDal(string connectionString) : base(connectionString)
        {
        }

        public int CreateActionsExecutionInstanceId()
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("INSERT INTO ActionsExecutionInstance (Status) VALUES (@status) RETURNING Id", connection);
            command.Parameters.AddWithValue("status", (int)ActionsExecutionInstanceStatus.Running);
            return (int)command.ExecuteScalar();
        }

        public void SetLastAlive(int instanceId)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE ActionsExecutionInstance SET LastAlive = now() WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", instanceId);
            command.ExecuteNonQuery();
        }

        public ActionsExecutionInstance GetById(int instanceId)
        {
            return readOne(selectColumns + " WHERE Id = @id", c => c.Parameters.AddWithValue("id", instanceId));
        }

        public ActionsExecutionInstance GetNextActionsExecutionInstanceNotAlive(int maxSecondsNotAlive)
        {
            return readOne(selectColumns + " WHERE Status = @running AND LastAlive < now() - make_interval(secs => @secs) ORDER BY Id LIMIT 1", c =>
            {
                c.Parameters.AddWithValue("running", (int)ActionsExecutionInstanceStatus.Running);
                c.Parameters.AddWithValue("secs", (double)maxSecondsNotAlive);
            });
        }

        public void UpdateStatusByInstanceId(int instanceId, ActionsExecutionInstanceStatus status)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE ActionsExecutionInstance SET Status = @status WHERE Id = @id", connection);
            command.Parameters.AddWithValue("status", (int)status);
            command.Parameters.AddWithValue("id", instanceId);
            command.ExecuteNonQuery();
        }

        public void DeleteById(int instanceId)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("DELETE FROM ActionsExecutionInstance WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", instanceId);
            command.ExecuteNonQuery();
        }

        ActionsExecutionInstance readOne(string sql, Action<NpgsqlCommand> addParameters)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand(sql, connection);
            addParameters(command);
            using var reader = command.ExecuteReader();
            if (!reader.Read())
            {
                return null;
            }
            return new ActionsExecutionInstance
            {
                Id = reader.GetInt32(0),
                Status = (ActionsExecutionInstanceStatus)reader.GetInt32(1),
                Created = reader.GetDateTime(2).ToUniversalTime(),
                LastAlive = reader.GetDateTime(3).ToUniversalTime()
            };
        }
    }
}
