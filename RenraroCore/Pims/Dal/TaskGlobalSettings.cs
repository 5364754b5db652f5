using System;
using Npgsql;
using Renraro.Scheduling;

namespace Pims.Dal
{
    /// <summary>
    /// The TaskGlobalSettings table: one row per scheduler setting (by name).
    /// </summary>
    public class TaskGlobalSettings : DalBase
    {
        public TaskGlobalSettings(string connectionString) : base(connectionString)
        {
        }

        /// <summary>The stored settings; those not stored read as their defaults.</summary>
        public TaskGlobalSetting GetTaskGlobalSetting()
        {
            var setting = TaskGlobalSetting.CreateTaskGlobalSettingWithDefaults();
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT SettingName, SettingValue FROM TaskGlobalSettings", connection);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                if (Enum.TryParse<TaskGlobalSettingType>(reader.GetString(0), out var settingType))
                {
                    setting.SetSettingValue(settingType, reader.GetInt32(1));
                }
            }
            return setting;
        }

        public void SaveTaskGlobalSetting(TaskGlobalSetting taskGlobalSetting)
        {
            using var connection = Open();
            foreach (var pair in taskGlobalSetting.Values)
            {
                using var command = new NpgsqlCommand("INSERT INTO TaskGlobalSettings (SettingName, SettingValue) VALUES (@name, @value) " +
                    "ON CONFLICT (SettingName) DO UPDATE SET SettingValue = EXCLUDED.SettingValue", connection);
                command.Parameters.AddWithValue("name", pair.Key.ToString());
                command.Parameters.AddWithValue("value", Convert.ToInt32(pair.Value));
                command.ExecuteNonQuery();
            }
        }
    }
}
