/*
 * Delegate signatures for callbacks that carry a job's optional progress value, a job start, and
 * binary data named by file and Guid.
 */
using Renraro.Jobs;
using System;

namespace Renraro.ApplicationServer
{
    public delegate void WorkerProgress(Job job, byte? progress);

    public delegate void WorkerStarted(Job job);

    public delegate void WorkerPersistBinary(string fileName, Guid guid, Byte[] data);
}
