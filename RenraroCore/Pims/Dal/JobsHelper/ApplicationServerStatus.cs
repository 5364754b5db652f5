using System;

namespace Pims.Dal.JobsHelper
{
    /// <summary>Whether an Application Server is running: it marked itself alive lately.</summary>
    public class ApplicationServerStatus
    {
        /// <summary>An Application Server that has not marked itself alive for this long counts as stopped.</summary>
        public static readonly TimeSpan AliveTimeout = TimeSpan.FromMinutes(1);

        public bool IsAlive { get; set; }
        public Guid? InstanceId { get; set; }
        public DateTime? LastAliveUtc { get; set; }
    }
}
