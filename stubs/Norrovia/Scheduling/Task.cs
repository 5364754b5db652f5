// Stand-in for the Norrovia host API: a scheduled task, stored in the host database's
// ScheduledTask table (created from ScheduledTask.sql on first use).
using System;
using System.Data;
using System.IO;
using System.Linq;
using Norrovia.Data;

namespace Norrovia.Scheduling
{
    public class Task
    {
        private static bool schemaReady;

        public int ID { get; set; }

        public string Name { get; set; }

        public string Target { get; set; }

        public int Minute { get; set; }

        public DateTime Begin { get; set; }

        public DateTime End { get; set; }

        public string Assembly { get; set; }

        public ActivationVariant Activation { get; set; }

        public string AddInSettings { get; set; }

        public bool Enabled { get; set; } = true;

        public DateTime PreviousRuntime { get; set; } = Consts.MinDate;

        public TaskLastRunState LastRunState { get; set; }

        public static Task GetTaskByName(string name)
        {
            EnsureSchema();
            using (var reader = Database.CreateDataReader(CommandBuilder.Create("SELECT TaskID, TaskName, TaskAssembly, TaskTarget, TaskMinute, TaskBegin, TaskEnd, TaskActivation, TaskAddInSettings, TaskEnabled, TaskPreviousRuntime, TaskLastRunState FROM ScheduledTask WHERE TaskName = {0} ORDER BY TaskID", name ?? string.Empty)))
            {
                if (!reader.Read())
                {
                    return null;
                }

                return new Task
                {
                    ID = reader.GetInt32(0), Name = reader.GetString(1), Assembly = reader.GetString(2), Target = reader.GetString(3),
                    Minute = reader.GetInt32(4), Begin = reader.GetDateTime(5), End = reader.GetDateTime(6),
                    Activation = (ActivationVariant)reader.GetInt32(7), AddInSettings = reader.GetString(8), Enabled = reader.GetBoolean(9),
                    PreviousRuntime = reader.IsDBNull(10) ? Consts.MinDate : reader.GetDateTime(10), LastRunState = (TaskLastRunState)reader.GetInt32(11)
                };
            }
        }

        /// <summary>Enabled tasks whose end date has not passed.</summary>
        public static int GetActiveTasksCount()
        {
            EnsureSchema();
            return Convert.ToInt32(Database.ExecuteScalar(CommandBuilder.Create("SELECT COUNT(*) FROM ScheduledTask WHERE TaskEnabled AND TaskEnd > {0}", DateTime.Now)));
        }

        public static string MakeSafeFileName(string name)
        {
            return Path.GetInvalidFileNameChars().Aggregate(name ?? string.Empty, (current, c) => current.Replace(c, '_'));
        }

        public void Save()
        {
            EnsureSchema();
            var values = new object[] { Name ?? string.Empty, Assembly ?? string.Empty, Target ?? string.Empty, Minute, Begin, End, (int)Activation, AddInSettings ?? string.Empty, Enabled, PreviousRuntime, (int)LastRunState, ID };
            if (ID > 0)
            {
                Database.ExecuteNonQuery(CommandBuilder.Create("UPDATE ScheduledTask SET TaskName = {0}, TaskAssembly = {1}, TaskTarget = {2}, TaskMinute = {3}, TaskBegin = {4}, TaskEnd = {5}, TaskActivation = {6}, TaskAddInSettings = {7}, TaskEnabled = {8}, TaskPreviousRuntime = {9}, TaskLastRunState = {10} WHERE TaskID = {11}", values));
            }
            else
            {
                ID = Convert.ToInt32(Database.ExecuteScalar(CommandBuilder.Create("INSERT INTO ScheduledTask (TaskName, TaskAssembly, TaskTarget, TaskMinute, TaskBegin, TaskEnd, TaskActivation, TaskAddInSettings, TaskEnabled, TaskPreviousRuntime, TaskLastRunState) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}) RETURNING TaskID", values)));
            }
        }

        // Add-ins living in a Norrovia.Scheduling.* namespace reach this class when they write Task.Run /
        // Task.WaitAll meaning System.Threading.Tasks; these hand on to it.
        public static System.Threading.Tasks.Task<TResult> Run<TResult>(Func<TResult> function)
        {
            return System.Threading.Tasks.Task.Run(function);
        }

        public static void WaitAll(params System.Threading.Tasks.Task[] tasks)
        {
            System.Threading.Tasks.Task.WaitAll(tasks);
        }

        private static void EnsureSchema()
        {
            if (schemaReady)
            {
                return;
            }

            using (var stream = typeof(Task).Assembly.GetManifestResourceStream("Norrovia.Scheduling.ScheduledTask.sql"))
            using (var reader = new StreamReader(stream))
            using (var connection = Database.CreateConnection())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = reader.ReadToEnd();
                command.ExecuteNonQuery();
            }

            schemaReady = true;
        }
    }
}
