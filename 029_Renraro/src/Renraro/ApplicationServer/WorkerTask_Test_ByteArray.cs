/*
 * Test task that produces a file output named RandomBytes.bin, of the requested size and filled
 * with random bytes.
 */
using Renraro.Jobs;
using Renraro.Lib;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.ApplicationServer {
    class WorkerTask_Test_ByteArray : IWorkerTask {

        public Task<List<JobOutputBase>> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog) {

            List<JobOutputBase> jobOutputs = new ();

            JobAction_TestJob_ByteArray jobActionTyped = jobAction as JobAction_TestJob_ByteArray;

            // A size of 0 yields an empty file; a negative size makes the array creation throw
            // OverflowException.
            int sizeOfByteArray = jobActionTyped.SizeOfByteArray!.Value;


            token.ThrowIfCancellationRequested();
            internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_Test_ByteArray_CreatingArray, $"Initializing byte array with to size of {sizeOfByteArray} bytes");
            var random = new Random();
            // The whole array is held in memory and then handed to the output.
            var byteArray = new byte[sizeOfByteArray];

            token.ThrowIfCancellationRequested();
            internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_Test_ByteArray_FillingArray, "Filling array with random bytes");

            // Random.NextBytes fills every element, so the content differs on each run.
            random.NextBytes(byteArray);
            token.ThrowIfCancellationRequested();

            jobOutputs.Add(new JobOutput_File("RandomBytes.bin", byteArray));

            return Task.FromResult(jobOutputs);
        }
    }
}
