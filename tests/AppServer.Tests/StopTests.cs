using System;
using Renraro;
using Renraro.ApplicationServer;
using Renraro.Jobs;
using Xunit;

namespace AppServer.Tests
{
    public class StopTests
    {
        [Fact]
        public void StopEndsTheServerAndCancelsItsRunningJob()
        {
            using var host = new ApplicationServerHost("renraro_test_appserver_stop");
            var job = host.Queue(new JobAction_TestJob_LogsEveryXSecondsInYSeconds { LogEveryXSeconds = 1, StopAfterYSecs = 60 });
            host.WaitFor(job.Id.Value, j => j.Status == JobStatus.Running);

            ApplicationServerStartStopHelper.Stop(host.Server);

            var stopped = host.Jobs.GetById(job.Id.Value);
            Assert.Equal(JobStatus.Failed, stopped.Status);
            Assert.Contains(host.JobLog.GetByJobId(job.Id.Value), e => e.LogMessageKind == LogMessageKind.AS_EndOfJobRun_Cancelled_ByApplicationServer);

            // Nothing picks up a job queued after the stop.
            var later = host.Queue(new JobAction_Ping());
            System.Threading.Thread.Sleep(2000);
            Assert.Equal(JobStatus.Waiting, host.Jobs.GetById(later.Id.Value).Status);
        }
    }
}
