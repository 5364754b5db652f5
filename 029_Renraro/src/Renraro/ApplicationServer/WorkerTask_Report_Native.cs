/*
 * Renders a stored report in the fixed NATIVE_JSON_ZIP streamed format and returns it as a
 * JobOutput_Report_Native. It follows the same steps as the file-producing report task: open a
 * session and RenraroApi, load the report by id, configure a ReportBuilder, write into memory and
 * fail on a non-empty ErrorInfo. No output options or languages are set, and the output is named
 * after the stored report.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Api;
using Renraro.Api.Output;
using Renraro.Data;
using Renraro.Jobs;
using Renraro.Model;
using Renraro.Queries.Xml;
using Pims;
using Renraro.Report;
using Invoker = Renraro.Import.Invoker;

namespace Renraro.ApplicationServer;

internal class WorkerTask_Report_Native : IWorkerTask
{
    public async Task<List<JobOutputBase>> DoWorkAsync(
        Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
    {
        List<JobOutputBase> jobOutputs = new List<JobOutputBase>();

        var jobActionReport = jobAction as JobAction_Report_Native;

        token.ThrowIfCancellationRequested();

        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.Report_GettingConnectionString, "Getting Connection String");
        var connectionString = ConnectionHelper.GetConnectionString();

        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.Report_ConnectingToDatabase, "Connecting to Database");
        var sesInfo = SesInfoFactory.CreateSesInfo(connectionString);

        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.Report_CreatingApi, "Creating Renraro API");
        var renraroApi = new RenraroApi(sesInfo);

        token.ThrowIfCancellationRequested();

        var contextItemIDs = jobActionReport.ContextItemIDs;
       
        // Required: a null id throws InvalidOperationException before any database call.
        var reportId = jobActionReport.ReportId!.Value;
        var parameters = jobActionReport.Parameters;

        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.Report_GettingReport, "Getting report from database");
        var report = sesInfo.DAL.Reports.GetReportById(reportId);
        if (report == null)
        {
            throw new Exception($"Report with id {reportId} was not found!");
        }

        token.ThrowIfCancellationRequested();

        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.Report_CreatingReportBuilder, "Creating Report Builder");
        var builder = new ReportBuilder(renraroApi.Connection, Renraro.Import.Invoker.UI, report);

        token.ThrowIfCancellationRequested();

        // Despite the log text, the only builder setting made here is the fixed output format
        // below.
        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.Report_SettingOptions, "Setting options on report builder");
        token.ThrowIfCancellationRequested();

        builder.SetStreamedOutputFormat(ExportStreamingFormat.NATIVE_JSON_ZIP);

        token.ThrowIfCancellationRequested();
        if (parameters != null)
        {
            // Each parameter list is applied in container order; with no parameters, the report's
            // own defaults apply.
            foreach (var paramsItem in new PXmlOutputParamsContainerList(parameters).Values)
            {
                builder.ApplyParameters(paramsItem);
            }
        }

        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.Report_GeneratingReport, "Generating report");
        using (var stream = new MemoryStream())
        {
            await builder.WriteReportAsync(stream, contextItemIDs, jobActionReport.LeftFeatureId, jobActionReport.RightFeatureId);
            // The builder does not receive the token, so cancellation is only seen once writing
            // returns.
            token.ThrowIfCancellationRequested();

            // Errors come back as text in ErrorInfo; any non-empty text fails the job with that
            // message.
            if (builder.ErrorInfo.Length > 0)
            {
                throw new Exception(builder.ErrorInfo);
            }

            // Always uses the stored report name; nothing from the job action changes it.
            jobOutputs.Add(new JobOutput_Report_Native(report.Name, stream.ToArray()));

            return jobOutputs;
        }
    }
}
