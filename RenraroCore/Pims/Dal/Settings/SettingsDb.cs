using System;
using Newtonsoft.Json;
using Npgsql;
using Renraro.Model;

namespace Pims.Dal.Settings
{
    /// <summary>
    /// The Settings table: one JSON document per settings type (named by the type's name).
    /// Saving validates the settings first.
    /// </summary>
    public class SettingsDb : DalBase, ISettingsCache
    {
        public SettingsDb(string connectionString) : base(connectionString)
        {
        }

        /// <summary>The stored settings, or null when none are stored.</summary>
        public T Get<T>() where T : class, ISettings
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT Value FROM Settings WHERE Name = @name", connection);
            command.Parameters.AddWithValue("name", typeof(T).Name);
            var value = command.ExecuteScalar() as string;
            return value == null ? null : JsonConvert.DeserializeObject<T>(value);
        }

        /// <summary>The stored settings, or new default settings when none are stored.</summary>
        public T GetOrDefault<T>() where T : class, ISettings, new()
        {
            return Get<T>() ?? new T();
        }

        /// <summary>Validates and stores the settings; returns them as stored.</summary>
        public T Save<T>(T settings) where T : class, ISettings
        {
            if (settings == null) throw new ArgumentNullException(nameof(settings));
            settings.Validate();
            using (var connection = Open())
            using (var command = new NpgsqlCommand("INSERT INTO Settings (Name, Value) VALUES (@name, @value) ON CONFLICT (Name) DO UPDATE SET Value = EXCLUDED.Value", connection))
            {
                command.Parameters.AddWithValue("name", typeof(T).Name);
                command.Parameters.AddWithValue("value", JsonConvert.SerializeObject(settings));
                command.ExecuteNonQuery();
            }
            return Get<T>();
        }

        /// <summary>Fills the values not given from the stored settings, then saves.</summary>
        public T SavePatch<T>(T settings) where T : class, ISettings
        {
            if (settings == null) throw new ArgumentNullException(nameof(settings));
            settings.PatchValues(Get<T>());
            return Save(settings);
        }
    }
}
