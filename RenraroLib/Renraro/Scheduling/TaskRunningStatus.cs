using System;

namespace Renraro.Scheduling
{
	/// <summary>
	/// Whether a scheduler task is running now, as reported in the application-server status.
	/// </summary>
	public class TaskRunningStatus
	{
		public int TaskId { get; set; }
		public string TaskName { get; set; }
		public bool IsRunning { get; set; }
		public DateTime? StartedUtc { get; set; }
	}
}
