using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Pims.Dal.JobsHelper;
using Renraro;
using Renraro.Jobs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AppServer.Tests
{
    /// <summary>
    /// Jobs queued as a client queues them, picked up and run by one Application Server.
    /// </summary>
    public class JobsTests : IClassFixture<JobsTests.Host>
    {
        public class Host : ApplicationServerHost
        {
            public Host() : base("renraro_test_appserver") { }
        }

        readonly Host host;

        public JobsTests(Host host)
        {
            this.host = host;
        }

        [Fact]
        public void PingJobSucceedsAndLogsPing()
        {
            var job = host.Queue(new JobAction_Ping());

            var done = host.WaitUntilDone(job.Id.Value);

            Assert.Equal(JobStatus.Succeed, done.Status);
            Assert.Equal(nameof(JobOutput_NoOutput), done.Result.Outputs.Single().OutputType);
            Assert.Contains(host.WaitForLog(job.Id.Value, LogMessageKind.WorkerTask_Ping_Ping), e => e.Message == "Ping!");
            Assert.Empty(host.JobOperations.GetPending());
        }

        [Fact]
        public void LogEverySecondJobLogsLinesAndReportsItsProgress()
        {
            var job = host.Queue(new JobAction_TestJob_LogsEveryXSecondsInYSeconds { LogEveryXSeconds = 1, StopAfterYSecs = 2 });

            var done = host.WaitUntilDone(job.Id.Value);

            Assert.Equal(JobStatus.Succeed, done.Status);
            Assert.Equal("Succes: Done logging for 2 seconds!", done.Result.Outputs.Single().Message);
            var log = host.WaitForLog(job.Id.Value, LogMessageKind.AS_EndOfJobRun_Success);
            Assert.Contains(log, e => e.LogMessageKind == LogMessageKind.TEST_LogLine && e.Message == "Logged line (1 sec)");
            Assert.NotNull(done.Progress);
        }

        [Fact]
        public void FailingJobIsRetriedAndSucceedsInItsSecondAttempt()
        {
            var job = host.Queue(new JobAction_TestJob_FailsAfterXSec { FailsAfterXSeconds = 1, OnlyFailFirstYAttempts = 1 },
                new JobSettings { RetryAttemptsIfFailed = 1, RetryAfterXSeconds = 0 });

            var done = host.WaitUntilDone(job.Id.Value);

            Assert.Equal(JobStatus.Succeed, done.Status);
            Assert.Equal("Did it in 2 attempt(s)!", done.Result.Outputs.Single().Message);
            Assert.Contains(host.WaitForLog(job.Id.Value, LogMessageKind.AS_Retry_Exception), e => e.LogMessageKind == LogMessageKind.AS_Retry_Exception);
        }

        [Fact]
        public void ARetriedJobReportsOnlyTheOutputsOfItsSucceedingAttempt()
        {
            var job = new Job { Name = "retried", CreatedBy = "tester", Settings = new JobSettings { RetryAttemptsIfFailed = 1, RetryAfterXSeconds = 0 },
                ActionList = { new JobAction_TestJob_ByteArray { SizeOfByteArray = 10 }, new JobAction_TestJob_FailsAfterXSec { FailsAfterXSeconds = 0, OnlyFailFirstYAttempts = 1 } } };
            JobsDALClientHelper.CreateAndPersistJob(host.Jobs, job);
            JobsDALClientHelper.CreateAndPersistJobOperation(host.JobOperations, JobOperationType.Job_Start, job.Id, "tester");

            var done = host.WaitUntilDone(job.Id.Value);

            Assert.Equal(JobStatus.Succeed, done.Status);
            Assert.Equal(new[] { nameof(JobOutput_File), nameof(JobOutput_Message) }, done.Result.Outputs.Select(o => o.OutputType));
        }

        [Fact]
        public void JobThatFailsInItsLastAttemptEndsFailedWithTheError()
        {
            var job = host.Queue(new JobAction_TestJob_FailsAfterXSec { FailsAfterXSeconds = 0 });

            var done = host.WaitUntilDone(job.Id.Value);

            Assert.Equal(JobStatus.Failed, done.Status);
            Assert.Equal("Test intentionally excepted with this exception!", done.ErrorMessage);
            Assert.Null(done.Result);
            Assert.Contains(host.WaitForLog(job.Id.Value, LogMessageKind.AS_EndOfJobRun_Failed), e => e.LogLevel == LogLevel.Error);
        }

        [Fact]
        public void ByteArrayJobStoresItsFileAsABinary()
        {
            var job = host.Queue(new JobAction_TestJob_ByteArray { SizeOfByteArray = 1000 });

            var done = host.WaitUntilDone(job.Id.Value);

            Assert.Equal(JobStatus.Succeed, done.Status);
            var output = done.Result.Outputs.Single();
            Assert.Equal("RandomBytes.bin", output.FileName);
            var binary = host.Binaries.GetBinaryData(output.BinaryId.Value);
            Assert.Equal(1000, binary.FileSize);
        }

        [Fact]
        public void CountNoOfBytesJobIsRefusedASessionWithoutALicence()
        {
            var zipped = new MemoryStream();
            using (var archive = new ZipArchive(zipped, ZipArchiveMode.Create, true))
            using (var entry = archive.CreateEntry("data.txt").Open())
            {
                entry.Write(new byte[5000]);
            }
            var binaryId = Guid.NewGuid();
            host.Binaries.SaveBinaryData(binaryId, "data.zip", zipped.ToArray());

            var job = host.Queue(new JobAction_TestJob_CountNoOfBytes { BinaryId = binaryId, UselessParameter = 7 });
            var done = host.WaitUntilDone(job.Id.Value);

            Assert.Equal(JobStatus.Failed, done.Status);
            Assert.Contains("No license is installed", done.ErrorMessage);
        }

        [Fact]
        public void StopOperationStopsARunningJob()
        {
            var job = host.Queue(new JobAction_TestJob_LogsEveryXSecondsInYSeconds { LogEveryXSeconds = 1, StopAfterYSecs = 60 });
            Assert.Equal(JobStatus.Running, host.WaitFor(job.Id.Value, j => j.Status == JobStatus.Running).Status);

            Pims.Dal.JobsHelper.JobsDALClientHelper.CreateAndPersistJobOperation(host.JobOperations, JobOperationType.Job_Stop, job.Id, "tester");
            var done = host.WaitUntilDone(job.Id.Value);

            Assert.Equal(JobStatus.Failed, done.Status);
            Assert.True(done.Duration < TimeSpan.FromSeconds(30));
            Assert.Contains(host.WaitForLog(job.Id.Value, LogMessageKind.AS_EndOfJobRun_Cancelled_ByUser), e => e.LogMessageKind == LogMessageKind.AS_EndOfJobRun_Cancelled_ByUser);
        }
    }
}
