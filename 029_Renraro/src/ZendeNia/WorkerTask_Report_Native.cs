/*
 * Renders a report as images. It connects, loads the report by id, fixes the builder's streaming
 * format to IMAGE, applies any parameter XML as given and writes the report into memory. It adds
 * no languages, image quality or name override. The bytes come back in a JobOutput_Report_Native
 * labelled with the stored report name. Errors the builder collects in ErrorInfo fail the job.
 */
using Pims;
using Pims.Dal;
using Pims.Api.Import;
using Renraro.Api.Output;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Xml.Linq;

using Renraro;
using Renraro.Data;
using System;

using Renraro.Api;
using Renraro.Report;
using Renraro.Queries.Xml;
using Renraro.Logging;
using Renraro.Jobs;
using System.Collections.Generic;
using Renraro.Model;
using System.IO;
using Binary = Renraro.Lib.File.Binary;

namespace ZendeNia
{
    class WorkerTask_Report_Native : IWorkerTask
    {
        public async Task<JobOutputBase> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
        {
            JobAction_Report_Native reportAction = jobAction as JobAction_Report_Native;

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_GettingConnectionStringFromConfigFile, "Getting Connection String", null);
            IRenraroConnectionStringSettings connStr = ConnectionHelper.GetConnectionString();

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_ConnectingToDatabase, "Connecting to Database", null);
            SesInfo sesInfo = new SesInfo();
            sesInfo.Connect(connStr);
            token.ThrowIfCancellationRequested();

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_CreatingRenraroApi, "Creating Renraro API", null);
            // In this task the API object is used only for its Connection, which the builder's
            // constructor needs.
            RenraroApi api = new RenraroApi(sesInfo);
            token.ThrowIfCancellationRequested();

            List<int> contextItemIDs = reportAction.ContextItemIDs;
            // ReportId is nullable, so .Value throws when the action leaves it unset.
            int reportId = reportAction.ReportId.Value;
            XDocument parameters = reportAction.Parameters;
            
            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_GettingReportFromDatabase, "Getting report from database", null);
            Report report = sesInfo.DAL.Reports.GetReportById(reportId);
            // A missing report ends the job with an exception that names the id.
            if (report == null)
                throw new Exception(String.Format("Report with id {0} was not found!", reportId));
            token.ThrowIfCancellationRequested();

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_CreatingReportBuilder, "Creating Report Builder", null);
            ReportBuilder builder = new ReportBuilder(api.Connection, Invoker.RENRARO_WCF, report);
            token.ThrowIfCancellationRequested();

            //Apply builder settings      
            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_CreatingOutputOptions, "Setting options on report builder", null);
            token.ThrowIfCancellationRequested();
            // The format is fixed to IMAGE rather than read from the action.
            builder.SetStreamedOutputFormat(ExportStreamingFormat.IMAGE);
            token.ThrowIfCancellationRequested();

            // Apply parameters
            if (parameters != null)
            {
                // Parameter sets are applied exactly as supplied; no languages parameter is
                // injected.
                PXmlOutputParamsContainerList containerList = new PXmlOutputParamsContainerList(parameters);

                foreach (PXmlOutputParameters paramList in containerList.Values)
                {
                    builder.ApplyParameters(paramList);
                }
            }

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_GeneratingReport, "Generating report", null);
            using (MemoryStream stream = new MemoryStream())
            { 
                // Neither output parameters nor the token are passed, so a cancellation is checked
                // only after rendering ends.
                await builder.WriteReportAsync(stream, contextItemIDs, reportAction.LeftFeatureId, reportAction.RightFeatureId, null, null);
                token.ThrowIfCancellationRequested();

                // Any non-empty ErrorInfo text fails the job with that text as its message.
                if (builder.ErrorInfo.Length > 0)
                    throw new Exception(builder.ErrorInfo);


                // The stored report name is always used; no name is read from the action.
                return new JobOutput_Report_Native(report.Name, stream.ToArray());
            }
        }
    }
}
