using System;
using System.Xml.Linq;
using Npgsql;
using Renraro.Jobs;

namespace Pims.Dal
{
    /// <summary>
    /// The JobGlobalSettings table: the settings (XML) under one name, the alive marker under another.
    /// </summary>
    public class JobGlobalSettings : DalBase, IJobGlobalSettings
    {
        const string globalSettingName = "GlobalSettingValue";
        const string aliveMarkerName = "ApplicationServerAliveMarker";

        public JobGlobalSettings(string connectionString) : base(connectionString)
        {
        }

        public JobGlobalSetting GetJobGlobalSetting()
        {
            var xml = read(globalSettingName, out _);
            if (xml == null)
            {
                var defaults = new JobGlobalSetting();
                SaveJobGlobalSetting(defaults);
                return defaults;
            }
            return new JobGlobalSetting { GlobalSettingValue = JobGlobalSettingValue.FromXDocument(XDocument.Parse(xml)) };
        }

        public void SaveJobGlobalSetting(JobGlobalSetting jobGlobalSetting)
        {
            write(globalSettingName, jobGlobalSetting.GlobalSettingValue.AsXDocument().ToString());
        }

        public void SetAliveMarker(Guid instanceId)
        {
            write(aliveMarkerName, instanceId.ToString());
        }

        public bool TryGetAliveMarker(out Guid instanceId, out DateTime markedAt)
        {
            var value = read(aliveMarkerName, out markedAt);
            instanceId = value == null ? Guid.Empty : Guid.Parse(value);
            return value != null;
        }

        string read(string name, out DateTime modified)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT SettingValue, Modified FROM JobGlobalSettings WHERE SettingName = @name", connection);
            command.Parameters.AddWithValue("name", name);
            using var reader = command.ExecuteReader();
            if (!reader.Read())
            {
                modified = default;
                return null;
            }
            modified = reader.GetDateTime(1).ToUniversalTime();
            return reader.IsDBNull(0) ? null : reader.GetString(0);
        }

        void write(string name, string value)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("INSERT INTO JobGlobalSettings (SettingName, SettingValue, Modified) VALUES (@name, @value, now()) " +
                "ON CONFLICT (SettingName) DO UPDATE SET SettingValue = EXCLUDED.SettingValue, Modified = EXCLUDED.Modified", connection);
            command.Parameters.AddWithValue("name", name);
            command.Parameters.AddWithValue("value", value);
            command.ExecuteNonQuery();
        }
    }
}
