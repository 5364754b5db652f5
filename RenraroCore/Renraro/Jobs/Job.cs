using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Jobs
{
    /// <summary>
    /// A queued piece of work for the Application Server: one or more actions run in order, with
    /// retry settings, its status and, once done, its result.
    /// </summary>
    public class Job
    {
        public int? Id { get; set; }

        public string Name { get; set; }

        /// <summary>The user id the job runs as.</summary>
        public string CreatedBy { get; set; }

        public DateTime? Created { get; set; }

        public JobStatus Status { get; set; } = JobStatus.Waiting;

        public byte? Progress { get; set; }

        public DateTime? Started { get; set; }

        public DateTime? Completed { get; set; }

        public TimeSpan? Duration { get; set; }

        public string ErrorMessage { get; set; }

        public JobSettings Settings { get; set; } = new JobSettings();

        public List<JobAction_Base> ActionList { get; set; } = new List<JobAction_Base>();

        public JobResult Result { get; set; }

        public string ToDisplayName()
        {
            return string.IsNullOrEmpty(Name) ? string.Join(", ", ActionList.Select(a => a.ActionType.ToString())) : Name;
        }

        public string ToDisplayNameWithId()
        {
            return $"'{ToDisplayName()}' (id: {(Id.HasValue ? Id.Value.ToString() : "(null)")})";
        }

        /// <summary>
        /// A deep copy: actions and settings are copied through their stored form.
        /// </summary>
        public Job CloneJob()
        {
            var clone = (Job)MemberwiseClone();
            clone.Settings = Settings?.CloneJobSettings();
            clone.ActionList = JobSerializer.DeserializeActionList(JobSerializer.SerializeActionList(ActionList));
            return clone;
        }
    }
}
