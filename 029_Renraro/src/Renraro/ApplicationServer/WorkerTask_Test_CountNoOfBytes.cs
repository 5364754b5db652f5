/*
 * Test task that downloads a stored zip by BinaryId, unzips it and reports as a message output the
 * zipped and unzipped sizes, the zip's file name and the UselessParameter value. Cancellation is
 * checked before connecting, after the download and after unzipping.
 */
using Renraro.Formatters;
using Renraro.Jobs;
using Renraro.Lib;
using Pims;
using Pims.Dal.JobsHelper;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.ApplicationServer {
    class WorkerTask_Test_CountNoOfBytes : IWorkerTask {

        public Task<List<JobOutputBase>> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog) {

            List<JobOutputBase> jobOutputs = new();

            JobAction_TestJob_CountNoOfBytes jobActionTyped = jobAction as JobAction_TestJob_CountNoOfBytes;

            token.ThrowIfCancellationRequested();
            internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_Test_CountNoOfBytes_EstablishSesInfo_GetConnectionString, "Getting Connection String");
            var connectionString = ConnectionHelper.GetConnectionString();

            internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_Test_CountNoOfBytes_EstablishSesInfo, "Connecting to Database");
            ISesInfo sesInfo = SesInfoFactory.CreateSesInfo(connectionString);

            // This check comes only after the session is created, so a missing BinaryId still
            // creates the session before failing.
            if (!jobActionTyped.BinaryId.HasValue) {
                throw new System.Exception("BinaryId was not supplied on JobAction.");
            }

            internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_Test_CountNoOfBytes_DownloadZipFromDatabase, "Getting zipped file from Database");
            var zippedBytes = JobsBinaryHelper.GetBinary(sesInfo.DAL.Binaries, jobActionTyped.BinaryId.Value);

            token.ThrowIfCancellationRequested();
            internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_Test_CountNoOfBytes_UnzipZip, "Unzipping file");
            // UnzipData returns the unpacked bytes and reports the archive's file name through the
            // out parameter, which the message below uses.
            var unzippedBytes = FolderZipper.UnzipData(zippedBytes, out var zipFileName);

            token.ThrowIfCancellationRequested();

            int noOfZippedBytes = zippedBytes.Length;
            int noOfUnzippedBytes = unzippedBytes.Length;

            // Example: a 1000-byte zip holding 4000 bytes gives 'was 1000 which unzipped to 4000
            // bytes'; a null UselessParameter prints as '( null )'.
            jobOutputs.Add(new JobOutput_Message($"The size of zipped file '{zipFileName}' was {noOfZippedBytes} which unzipped to {noOfUnzippedBytes} bytes.\r\n\r\n" +
                $"Value of useless parameter was '{(jobActionTyped.UselessParameter==null?"( null )":jobActionTyped.UselessParameter.ToString())}'"));

            return Task.FromResult(jobOutputs);
        }


    }
}
