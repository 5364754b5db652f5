using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Renraro.Scheduling
{
    /// <summary>
    /// A scheduled task (table Tasks): its actions, its triggers, retry settings and the result of
    /// its last run.
    /// </summary>
    public class Task
    {
        /// <summary>How many coming run times <see cref="NextDates"/> lists.</summary>
        public const int NextDatesCount = 5;

        public int? Id { get; set; }
        public int? FolderId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; }
        public TaskTriggerList Triggers { get; set; } = TaskTriggerList.CreateEmptyTaskTriggerList();
        public TaskActionList ActionList { get; set; } = TaskActionList.CreateEmptyTaskActionList();
        public TaskSettings Settings { get; set; } = TaskSettings.CreateSettings(0, 0);
        public bool IsRunning { get; set; }
        public DateTime? StartedUtc { get; set; }
        public TaskLastRunResult LastResult { get; set; }
        public DateTime? LastRunTime { get; set; }
        public TimeSpan? LastRunDuration { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public string ModifiedBy { get; set; }

        [JsonIgnore]
        public string DisplayName => string.IsNullOrEmpty(Name) ? $"Task {Id}" : Name;

        /// <summary>
        /// The coming run times of the enabled triggers, earliest first, from the start of the
        /// previous second on (so the scheduler's current time slot still sees a run time that is
        /// due now).
        /// </summary>
        [JsonIgnore]
        public List<DateTime> NextDates
        {
            get
            {
                var from = TaskHelper.GetUtcNow();
                from = new DateTime(from.Ticks - from.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc).AddSeconds(-1);
                return (Triggers ?? new TaskTriggerList())
                    .Where(t => t.Enabled && t.Schedule != null)
                    .SelectMany(t => t.Schedule.GetNextDates(from, NextDatesCount))
                    .Distinct()
                    .OrderBy(d => d)
                    .Take(NextDatesCount)
                    .ToList();
            }
        }

        /// <summary>Running or idle, from <see cref="IsRunning"/>.</summary>
        [JsonIgnore]
        public TaskStatus Status
        {
            get => IsRunning ? TaskStatus.Running : TaskStatus.Idle;
            set => IsRunning = value == TaskStatus.Running;
        }

        public static Task CreateTask(int? id, int? folderId, bool enabled, string name, string description, TaskTriggerList triggers,
            TaskStatus status, TaskActionList actionList, TaskSettings settings, TaskLastRunResult lastResult, DateTimeOffset? lastRunTime,
            TimeSpan? lastRunDuration, DateTime? createdDate, string createdBy, DateTime? modifiedDate, string modifiedBy)
        {
            return new Task
            {
                Id = id,
                FolderId = folderId,
                Enabled = enabled,
                Name = name,
                Description = description,
                Triggers = triggers,
                Status = status,
                ActionList = actionList,
                Settings = settings,
                LastResult = lastResult,
                LastRunTime = lastRunTime?.UtcDateTime,
                LastRunDuration = lastRunDuration,
                CreatedDate = createdDate,
                CreatedBy = createdBy,
                ModifiedDate = modifiedDate,
                ModifiedBy = modifiedBy
            };
        }

        public Task CloneTask()
        {
            return JsonConvert.DeserializeObject<Task>(JsonConvert.SerializeObject(this));
        }
    }
}
