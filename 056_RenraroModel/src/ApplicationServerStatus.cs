/*
 * Snapshot of an application server's health and job counters; the constructor sets only IsAlive
 * and StatusCounters, so NotificationMentionStatus and TasksStatus stay null until assigned.
 */
using System.Collections.Generic;
using Renraro.Scheduling;
namespace Renraro.Model
{
	public class ApplicationServerStatus
	{
		public bool IsAlive { get; set; }

		public JobStatusCounters StatusCounters { get; set; }

		public NotificationStatus NotificationMentionStatus { get; set; }
		public List<TaskRunningStatus> TasksStatus { get; set; }
		public ApplicationServerStatus(bool isAlive, JobStatusCounters statusCounters)
		{
			IsAlive = isAlive;
			StatusCounters = statusCounters;
		}
	}
}
