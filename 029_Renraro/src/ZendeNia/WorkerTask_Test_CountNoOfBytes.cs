/*
 * A test task that connects to the database and loads a zipped binary by BinaryId, then unzips it.
 * It returns a message with the zip's file name, its compressed and unzipped lengths, and
 * UselessParameter's value. Because the method is synchronous, exceptions surface directly to the
 * caller rather than through the task.
 */
using Pims.Dal.JobsHelper;
using Renraro;
using Renraro.Jobs;
using Renraro.Model;
using System;
using System.IO.Compression;
using System.Threading;
using System.Threading.Tasks;

namespace ZendeNia
{
    class WorkerTask_Test_CountNoOfBytes : IWorkerTask
    {
        public Task<JobOutputBase> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
        {
            var ja = jobAction as JobAction_TestJob_CountNoOfBytes;

            internalLog(LogLevel.Debug, LogMessageKind.Upload_GettingConnectionString, "Getting Connection String");
            var cs = ConnectionHelper.GetConnectionString();

            internalLog(LogLevel.Debug, LogMessageKind.Upload_ConnectingToDatabase, "Connecting to Database");
            var si = new Pims.SesInfo();
            si.Connect(cs);

            token.ThrowIfCancellationRequested();


            // The check comes after the session is opened, so a missing BinaryId still connects
            // before throwing.
            if (!ja.BinaryId.HasValue)
            {
                throw new Exception("BinaryId was not supplied on JobAction.");
            }

            internalLog(LogLevel.Debug, LogMessageKind.Upload_GettingFile, $"Getting zipped file from Database");
            var zippedData = JobsBinaryHelper.GetBinary(si.DAL.Binaries, ja.BinaryId.Value);
            token.ThrowIfCancellationRequested();

            internalLog(LogLevel.Debug, LogMessageKind.Upload_UnzippingFile, "Unzipping file");

            // UnzipData also hands back the zip file name through its out parameter, which is used
            // in the message.
            var unzippedData = Renraro.Formatters.FolderZipper.UnzipData(zippedData, out var zipFileName);

            token.ThrowIfCancellationRequested();

            var zippedLength = zippedData.Length;
            var unzippedLength = unzippedData.Length;

            // With a 1000-byte zip unzipping to 4000 bytes and a null UselessParameter, the
            // message reads "...was 1000 which unzipped to 4000 bytes." followed by "'( null )'".
            return Task.FromResult((JobOutputBase)new JobOutput_Message(
                $"The size of zipped file '{zipFileName}' was {zippedLength} which unzipped to {unzippedLength} bytes.\r\n\r\n" +
                $"Value of useless parameter was '{ja.UselessParameter?.ToString() ?? "( null )"}'"
                ));
        }
    }
}
