using System;
using System.Collections.Generic;

namespace Renraro.Scheduling
{
    /// <summary>
    /// The scheduler's global settings (table TaskGlobalSettings, one row per setting). A setting
    /// not stored reads as its default.
    /// </summary>
    public class TaskGlobalSetting
    {
        static readonly Dictionary<TaskGlobalSettingType, object> defaults = new Dictionary<TaskGlobalSettingType, object>
        {
            { TaskGlobalSettingType.LogLevel, LogLevel.Info20 },
            { TaskGlobalSettingType.SleepDurationInMillisecondsForSchedulerTask, 1000 },
            { TaskGlobalSettingType.LogFlushInterval, 1000 },
            { TaskGlobalSettingType.MaxDaysKeepLog, 30 },
        };

        readonly Dictionary<TaskGlobalSettingType, object> values = new Dictionary<TaskGlobalSettingType, object>();
        readonly object locker = new object();

        public static TaskGlobalSetting CreateTaskGlobalSettingWithDefaults()
        {
            var setting = new TaskGlobalSetting();
            foreach (var pair in defaults)
            {
                setting.values[pair.Key] = pair.Value;
            }
            return setting;
        }

        /// <summary>
        /// The value of a setting in its own type (LogLevel for the log level, int otherwise).
        /// </summary>
        public object GetSettingValueProtected(TaskGlobalSettingType settingType)
        {
            lock (locker)
            {
                return values.TryGetValue(settingType, out var value) ? value : defaults[settingType];
            }
        }

        public void SetSettingValue(TaskGlobalSettingType settingType, object value)
        {
            lock (locker)
            {
                values[settingType] = settingType == TaskGlobalSettingType.LogLevel
                    ? (LogLevel)Convert.ToInt32(value)
                    : Convert.ToInt32(value);
            }
        }

        public IReadOnlyDictionary<TaskGlobalSettingType, object> Values
        {
            get { lock (locker) { return new Dictionary<TaskGlobalSettingType, object>(values); } }
        }

        public TaskGlobalSetting CloneTaskGlobalSetting()
        {
            var clone = new TaskGlobalSetting();
            lock (locker)
            {
                foreach (var pair in values)
                {
                    clone.values[pair.Key] = pair.Value;
                }
            }
            return clone;
        }
    }
}
