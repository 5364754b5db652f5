/*
 * A test task that fills a byte array of SizeOfByteArray bytes from System.Random. It returns the
 * array as a file output named RandomBytes.bin, checking cancellation between steps.
 */
using Renraro.Jobs;
using Renraro.Model;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZendeNia
{
    class WorkerTask_Test_ByteArray : IWorkerTask
    {
        public Task<JobOutputBase> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
        {
            var ja = jobAction as JobAction_TestJob_ByteArray;

            var noOfBytes = ja.SizeOfByteArray.Value;

            token.ThrowIfCancellationRequested();
            internalLog(LogLevel.Debug, LogMessageKind.Test_ByteArrayInitialized, $"Initializing byte array with to size of {noOfBytes} bytes");
            var random = new Random();

            // A size of 0 gives an empty file; a negative size makes the allocation throw
            // OverflowException.
            var bytes = new byte[noOfBytes];

            token.ThrowIfCancellationRequested();
            internalLog(LogLevel.Debug, LogMessageKind.Test_ByteArrayFilled, $"Filling array with random bytes");
            random.NextBytes(bytes);
            token.ThrowIfCancellationRequested();

            return Task.FromResult((JobOutputBase)new JobOutput_File("RandomBytes.bin", bytes));
        }
    }
}
