using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using Npgsql;
using Renraro.Model;
using Renraro.Model.AuditLog;
using Renraro.Scheduling;

namespace Renraro.Data
{
    /// <summary>
    /// Installs a new database or upgrades an existing one: runs the schema scripts (embedded in
    /// Renraro.Lib as "Schema.*.sql", in name order; each can run again on an existing schema) and
    /// records the version. A new database also gets the scheduler's system tasks that are enabled,
    /// the demo data (script "Schema.DemoData.sql") and the service account when the properties ask for them.
    /// </summary>
    public class DBSetupBase
    {
        private const string DemoDataScript = "Schema.DemoData.sql";
        private readonly DatabaseProperties _properties;
        private readonly CancellationToken _token;
        private readonly SqlDatabaseCreator _creator;

        public DBSetupBase(IDictionary args, CancellationToken token)
        {
            _properties = (DatabaseProperties)args["DatabaseProperties"];
            _token = token;
            _creator = new SqlDatabaseCreator(_properties.ConnectionString, token);
        }

        /// <summary>
        /// Creates the database and its schema at <paramref name="version"/>.
        /// </summary>
        public void MasterSetup(Action<string> trace, Version version)
        {
            var name = _properties.DatabaseName;
            if (_creator.DatabaseExists(name))
                throw new InvalidOperationException("Database " + name + " already exists.");

            trace("Creating database " + name);
            _creator.CreateDatabase(name);

            using var connection = Open();
            RunSchemaScripts(connection, trace);
            using (var command = new NpgsqlCommand("INSERT INTO Metadata (DatabaseVersion, SystemIdentity) VALUES (@version, @identity)", connection))
            {
                command.Parameters.AddWithValue("version", version.ToString());
                command.Parameters.AddWithValue("identity", Guid.NewGuid());
                command.ExecuteNonQuery();
            }
            if (_properties.IncludeDemoData)
                RunScript(connection, trace, DemoDataScript);
            TraceServerOnlySettings(trace);
            CreateSystemTasks(trace);
            if (!String.IsNullOrEmpty(_properties.ServiceAccountPassword))
                CreateServiceAccount(trace);
        }

        /// <summary>
        /// Brings an existing database from its version (or <see cref="DatabaseProperties.SourceVersion"/>)
        /// to <paramref name="version"/>.
        /// </summary>
        public void MasterUpgrade(Action<string> trace, Version version)
        {
            var name = _properties.DatabaseName;
            if (!_creator.DatabaseExists(name))
                throw new InvalidOperationException("Database " + name + " does not exist.");

            using var connection = Open();
            var fromVersion = !String.IsNullOrEmpty(_properties.SourceVersion)
                ? new Version(_properties.SourceVersion)
                : ReadVersion(connection);
            if (fromVersion > version)
                throw new InvalidOperationException("Database " + name + " is at version " + fromVersion + " and cannot be downgraded to " + version + ".");

            trace("Upgrading database " + name + " from version " + fromVersion);
            RunSchemaScripts(connection, trace);
            using var command = new NpgsqlCommand("UPDATE Metadata SET DatabaseVersion = @version", connection);
            command.Parameters.AddWithValue("version", version.ToString());
            command.ExecuteNonQuery();
        }

        private NpgsqlConnection Open()
        {
            var connection = new NpgsqlConnection(_creator.ConnectionStringFor(_properties.DatabaseName));
            connection.OpenAsync(_token).GetAwaiter().GetResult();
            return connection;
        }

        private static Version ReadVersion(NpgsqlConnection connection)
        {
            using var command = new NpgsqlCommand("SELECT DatabaseVersion FROM Metadata", connection);
            var value = command.ExecuteScalar() as string;
            if (value == null)
                throw new InvalidOperationException("Database " + connection.Database + " holds no version.");
            return new Version(value);
        }

        private void RunSchemaScripts(NpgsqlConnection connection, Action<string> trace)
        {
            var assembly = typeof(ConString).Assembly;
            foreach (var resource in assembly.GetManifestResourceNames().Where(n => n.StartsWith("Schema.") && n.EndsWith(".sql") && n != DemoDataScript).OrderBy(n => n, StringComparer.Ordinal))
                RunScript(connection, trace, resource);
        }

        private void RunScript(NpgsqlConnection connection, Action<string> trace, string resource)
        {
            _token.ThrowIfCancellationRequested();
            trace("Running " + resource.Substring("Schema.".Length));
            using var reader = new StreamReader(typeof(ConString).Assembly.GetManifestResourceStream(resource));
            using var command = new NpgsqlCommand(reader.ReadToEnd(), connection);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// The user "ServiceAccount" (a service user, which may not use the client) with the given
        /// password, stored as salt and PBKDF2 key.
        /// </summary>
        private void CreateServiceAccount(Action<string> trace)
        {
            trace("Creating the user '" + UserID.ServiceAccountUserName + "'");
            var salt = new byte[16];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(salt);
            using var pbkdf2 = new Rfc2898DeriveBytes(_properties.ServiceAccountPassword, salt, 10000, HashAlgorithmName.SHA256);
            var user = new UserExtended
            {
                Id = UserID.ServiceAccountUserName,
                Name = UserID.ServiceAccountUserName,
                AccessType = UserAccessType.ServiceUser,
                HashedPassword = new HashedPassword(Convert.ToBase64String(salt), Convert.ToBase64String(pbkdf2.GetBytes(32))),
                PasswordLastChanged = DateTimeOffset.UtcNow
            };
            new Pims.Dal.UsersDB(_creator.ConnectionStringFor(_properties.DatabaseName)).UpdateUser(user, null, "Installer", AuditSource.System, "Installer");
        }

        private void CreateSystemTasks(Action<string> trace)
        {
            var tasks = new Pims.Dal.Tasks(_creator.ConnectionStringFor(_properties.DatabaseName));
            if (_properties.EnableUpdateLicenseTask)
                AddSystemTask(tasks, trace, "Update license", new TaskAction { ActionType = TaskActionType.System_UpdateLicense }, new TimeSpan(1, 0, 0));
            // The rebuild task reads all four of its settings without defaults, so they are set here.
            if (_properties.EnableRebuildDatabaseIndicesTask)
                AddSystemTask(tasks, trace, "Rebuild indices", new TaskAction
                {
                    ActionType = TaskActionType.System_RebuildIndices,
                    ReorganizeFragmentationPercentage = TaskActionDefaults.ReorganizeFragmentationPercentage,
                    RebuildFragmentationPercentage = TaskActionDefaults.RebuildFragmentationPercentage,
                    LeastPageCount = TaskActionDefaults.LeastPageCount,
                    ReworkIndexCommandTimeout = TaskActionDefaults.ReworkIndexCommandTimeout
                }, new TimeSpan(2, 0, 0));
            if (_properties.EnableUpdateDatabaseStatisticsTask)
                AddSystemTask(tasks, trace, "Update statistics", new TaskAction { ActionType = TaskActionType.System_UpdateStatistics }, new TimeSpan(3, 0, 0));
        }

        /// <summary>
        /// A task that runs its one action every night at <paramref name="at"/> (UTC).
        /// </summary>
        private static void AddSystemTask(Pims.Dal.Tasks tasks, Action<string> trace, string name, TaskAction action, TimeSpan at)
        {
            trace("Creating the task '" + name + "'");
            var schedule = new Schedule { Frequency = Frequency.DailyHourMinute, RecurEveryXDays = 1, StartTime = new DateTimeOffset(DateTime.UtcNow.Date + at, TimeSpan.Zero), TimeZone = "UTC" };
            var triggers = TaskTriggerList.CreateEmptyTaskTriggerList();
            triggers.Add(TaskTrigger.CreateOnAScheduleTrigger(true, schedule));
            var actions = TaskActionList.CreateEmptyTaskActionList();
            actions.Add(action);
            tasks.InsertTask(Task.CreateTask(null, null, true, name, null, triggers, TaskStatus.Idle, actions, TaskSettings.CreateSettings(0, 0),
                default, null, null, DateTime.UtcNow, "Installer", null, null));
        }

        private void TraceServerOnlySettings(Action<string> trace)
        {
            // PostgreSQL has no recovery models; its write-ahead log always works as the Full model.
            if (!String.IsNullOrEmpty(_properties.RecoveryModel) && _properties.RecoveryModel != "Full")
                trace("Recovery model " + _properties.RecoveryModel + " does not apply to PostgreSQL");
        }
    }
}
