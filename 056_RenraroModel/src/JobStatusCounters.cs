/*
 * Immutable job run counters plus the status of the last completed job; Completed is derived, so 3
 * successes and 2 failures give 5, with running jobs not counted.
 */
using System;
namespace Renraro.Model
{
	public class JobStatusCounters : IEquatable<JobStatusCounters>, ICloneable
	{
		public readonly int Succes;
		public readonly int Failed;
		public readonly int Running;
		public readonly JobStatus LastCompletedStatus;
		public int Completed { get { return Succes + Failed; } }
		public JobStatusCounters(int succes, int failed, int running, JobStatus lastJobStatus)
		{
			Succes = succes;
			Failed = failed;
			Running = running;
			LastCompletedStatus = lastJobStatus;
		}
		public object Clone()
		{
			return new JobStatusCounters(this.Succes, this.Failed, this.Running, this.LastCompletedStatus);
		}
		public JobStatusCounters CloneJobStatusCounters()
		{
			return this.Clone() as JobStatusCounters;
		}
		/// <summary>
		/// Only the three counters are compared, so instances differing only in LastCompletedStatus
		/// are equal; a null other gives false.
		/// </summary>
		public bool Equals(JobStatusCounters other)
		{
			return (other != null) && (this.Succes == other.Succes && this.Failed == other.Failed && this.Running == other.Running);
		}
		public override string ToString()
		{
			return string.Format("Succes: {0} - Failed: {1} - Running: {2}", Succes, Failed, Running);
		}
	}
}
