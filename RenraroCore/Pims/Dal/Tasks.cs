using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Npgsql;
using Renraro.Scheduling;

namespace Pims.Dal
{
    /// <summary>
    /// The Tasks table: the scheduler's tasks (triggers, actions and settings stored as JSON) and
    /// the state of their runs.
    /// </summary>
    public class Tasks : DalBase
    {
        const string selectColumns = "SELECT Id, FolderId, Name, Description, Enabled, Triggers, ActionList, Settings, IsRunning, StartedUtc, LastResult, LastRunTime, LastRunDurationMs, CreatedDate, CreatedBy, ModifiedDate, ModifiedBy FROM Tasks";

        public Tasks(string connectionString) : base(connectionString)
        {
        }

        public List<Task> GetAllTasks()
        {
            return read(selectColumns + " ORDER BY Id", null);
        }

        /// <summary>The tasks with the given ids, ordered by id.</summary>
        public List<Task> GetTasksByIds(List<int> taskIds)
        {
            return read(selectColumns + " WHERE Id = ANY(@ids) ORDER BY Id", command => command.Parameters.AddWithValue("ids", taskIds.ToArray()));
        }

        public Task GetTaskById(int taskId)
        {
            var tasks = read(selectColumns + " WHERE Id = @id", command => command.Parameters.AddWithValue("id", taskId));
            return tasks.Count > 0 ? tasks[0] : null;
        }

        /// <summary>Inserts the task and returns its new id.</summary>
        public int InsertTask(Task task)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("INSERT INTO Tasks (FolderId, Name, Description, Enabled, Triggers, ActionList, Settings, CreatedBy) " +
                "VALUES (@folderId, @name, @description, @enabled, @triggers, @actionList, @settings, @createdBy) RETURNING Id", connection);
            addValues(command, task);
            command.Parameters.AddWithValue("createdBy", (object)task.CreatedBy ?? DBNull.Value);
            var id = (int)command.ExecuteScalar();
            task.Id = id;
            return id;
        }

        public void UpdateTask(Task task)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE Tasks SET FolderId = @folderId, Name = @name, Description = @description, Enabled = @enabled, " +
                "Triggers = @triggers, ActionList = @actionList, Settings = @settings, ModifiedDate = now(), ModifiedBy = @modifiedBy WHERE Id = @id", connection);
            addValues(command, task);
            command.Parameters.AddWithValue("modifiedBy", (object)task.ModifiedBy ?? DBNull.Value);
            command.Parameters.AddWithValue("id", task.Id.Value);
            command.ExecuteNonQuery();
        }

        public void DeleteTask(int taskId)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("DELETE FROM Tasks WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", taskId);
            command.ExecuteNonQuery();
        }

        public void SetTaskStarted(int taskId, DateTime startedUtc)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE Tasks SET IsRunning = true, StartedUtc = @started WHERE Id = @id", connection);
            command.Parameters.AddWithValue("started", DateTime.SpecifyKind(startedUtc, DateTimeKind.Utc));
            command.Parameters.AddWithValue("id", taskId);
            command.ExecuteNonQuery();
        }

        public void SetTaskCompleted(int taskId, TaskLastRunResult lastRunResult, DateTime lastRunTime, TimeSpan lastRunDuration)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE Tasks SET IsRunning = false, LastResult = @result, LastRunTime = @time, LastRunDurationMs = @duration WHERE Id = @id", connection);
            command.Parameters.AddWithValue("result", (int)lastRunResult);
            command.Parameters.AddWithValue("time", DateTime.SpecifyKind(lastRunTime, DateTimeKind.Utc));
            command.Parameters.AddWithValue("duration", (long)lastRunDuration.TotalMilliseconds);
            command.Parameters.AddWithValue("id", taskId);
            command.ExecuteNonQuery();
        }

        /// <summary>Marks every task as not running (no worker survives a scheduler restart).</summary>
        public void ClearRunningFlags()
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE Tasks SET IsRunning = false WHERE IsRunning", connection);
            command.ExecuteNonQuery();
        }

        static void addValues(NpgsqlCommand command, Task task)
        {
            command.Parameters.AddWithValue("folderId", task.FolderId.HasValue ? task.FolderId.Value : DBNull.Value);
            command.Parameters.AddWithValue("name", (object)task.Name ?? DBNull.Value);
            command.Parameters.AddWithValue("description", (object)task.Description ?? DBNull.Value);
            command.Parameters.AddWithValue("enabled", task.Enabled);
            command.Parameters.AddWithValue("triggers", JsonConvert.SerializeObject(task.Triggers));
            command.Parameters.AddWithValue("actionList", JsonConvert.SerializeObject(task.ActionList));
            command.Parameters.AddWithValue("settings", JsonConvert.SerializeObject(task.Settings));
        }

        List<Task> read(string sql, Action<NpgsqlCommand> addParameters)
        {
            var list = new List<Task>();
            using var connection = Open();
            using var command = new NpgsqlCommand(sql, connection);
            addParameters?.Invoke(command);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                list.Add(new Task
                {
                    Id = reader.GetInt32(0),
                    FolderId = reader.IsDBNull(1) ? null : reader.GetInt32(1),
                    Name = reader.IsDBNull(2) ? null : reader.GetString(2),
                    Description = reader.IsDBNull(3) ? null : reader.GetString(3),
                    Enabled = reader.GetBoolean(4),
                    Triggers = (reader.IsDBNull(5) ? null : JsonConvert.DeserializeObject<TaskTriggerList>(reader.GetString(5))) ?? TaskTriggerList.CreateEmptyTaskTriggerList(),
                    ActionList = reader.IsDBNull(6) ? null : JsonConvert.DeserializeObject<TaskActionList>(reader.GetString(6)),
                    Settings = reader.IsDBNull(7) ? null : JsonConvert.DeserializeObject<TaskSettings>(reader.GetString(7)),
                    IsRunning = reader.GetBoolean(8),
                    StartedUtc = reader.IsDBNull(9) ? null : reader.GetDateTime(9).ToUniversalTime(),
                    LastResult = reader.IsDBNull(10) ? default : (TaskLastRunResult)reader.GetInt32(10),
                    LastRunTime = reader.IsDBNull(11) ? null : reader.GetDateTime(11).ToUniversalTime(),
                    LastRunDuration = reader.IsDBNull(12) ? null : TimeSpan.FromMilliseconds(reader.GetInt64(12)),
                    CreatedDate = reader.GetDateTime(13).ToUniversalTime(),
                    CreatedBy = reader.IsDBNull(14) ? null : reader.GetString(14),
                    ModifiedDate = reader.IsDBNull(15) ? null : reader.GetDateTime(15).ToUniversalTime(),
                    ModifiedBy = reader.IsDBNull(16) ? null : reader.GetString(16)
                });
            }
            return list;
        }
    }
}
