/*
 * Renders a stored report into one file output. A session and RenraroApi are opened from the
 * configured connection string, and the report is loaded by id. The task then configures a
 * ReportBuilder with PDF output options, languages, the streamed format and any supplied parameter
 * lists. Finally it writes into memory and turns a non-empty ErrorInfo into an exception. When
 * languages are given, they are also applied as a Languages lookup parameter, unless a supplied
 * parameter already targets that lookup input. The token is checked between steps but is not
 * passed to the builder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Api;
using Renraro.Api.Output;
using Renraro.Data;
using Renraro.Jobs;
using Renraro.Model;
using Renraro.Pdf;
using Pims;
using Renraro.Queries.Xml;
using Renraro.Report;
using Invoker = Renraro.Import.Invoker;

namespace Renraro.ApplicationServer;

internal class WorkerTask_Report : IWorkerTask
{
    public async Task<List<JobOutputBase>> DoWorkAsync(
        Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
    {
        List<JobOutputBase> jobOutputs = new List<JobOutputBase>();

        var jobActionReport = jobAction as JobAction_Report;

        token.ThrowIfCancellationRequested();

        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.Report_GettingConnectionString, "Getting Connection String");
        var connectionString = ConnectionHelper.GetConnectionString();

        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.Report_ConnectingToDatabase, "Connecting to Database");
        var sesInfo = SesInfoFactory.CreateSesInfo(connectionString);

        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.Report_CreatingApi, "Creating Renraro API");
        var renraroApi = new RenraroApi(sesInfo);

        token.ThrowIfCancellationRequested();

        // Stays null when no languages are given; otherwise, for example, ["en","de"] becomes
        // ["EN","DE"].
        var languages = jobActionReport.Languages?.Select(lang => lang.ToUpper()).ToArray();
        
        var contextItemIDs = jobActionReport.ContextItemIDs;
       
        // Report id and stream format are required; a null value throws InvalidOperationException
        // here.
        var reportId = jobActionReport.ReportId!.Value;
        var reportName = jobActionReport.ReportName;
        var imageQuality = jobActionReport.ImageQuality;
        var customDPI = jobActionReport.CustomDPI;
        var streamFormat = jobActionReport.StreamFormat!.Value;
        var parameters = jobActionReport.Parameters;

        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.Report_GettingReport, "Getting report from database");
        var report = sesInfo.DAL.Reports.GetReportById(reportId);
        if (report == null)
        {
            throw new Exception($"Report with id {reportId} was not found!");
        }

        token.ThrowIfCancellationRequested();

        // A job-supplied name wins; otherwise the stored report name is used for the file.
        if (string.IsNullOrEmpty(reportName))
        {
            reportName = report.Name;
        }

        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.Report_CreatingReportBuilder, "Creating Report Builder");
        var builder = new ReportBuilder(renraroApi.Connection, Invoker.UI, report);

        token.ThrowIfCancellationRequested();

        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.Report_SettingOptions, "Creating OutputOptions");
        // Fresh options replace whatever the builder had, so quality and DPI keep the
        // PdfOutputOptions defaults unless the job supplies them.
        builder.OutputOptions = new PdfOutputOptions();
        if (imageQuality != null)
        {
            builder.OutputOptions.ImageQuality = imageQuality.Value;
        }

        if (customDPI != null)
        {
            builder.OutputOptions.CustomDPI = customDPI.Value;
        }

        token.ThrowIfCancellationRequested();
        // Passed on even when null, which is the case when the job gives no languages.
        builder.QuerySetLanguages(languages);

        builder.SetStreamedOutputFormat(streamFormat);

        token.ThrowIfCancellationRequested();
        if (parameters != null)
        {
            var container = new PXmlOutputParamsContainerList(parameters);
            if (languages != null && languages.Count() > 0)
            {
                // Checks every parameter list in the container, ignoring case. If any of them
                // already targets the languages lookup, the job's languages are not injected, so
                // the caller's explicit parameter wins.
                if (!container.Values.Any(pl=> pl.Parameters.Exists(p => p.Input.Equals("Renraro.LookUp.Languages", StringComparison.InvariantCultureIgnoreCase))))
                {
                    // For ["EN","DE"] this yields "<Value>EN</Value><Value>DE</Value>" inside a
                    // Parameter element with id Languages.
                    var langvalues = string.Join("", languages.Select(l => "<Value>" + l + "</Value>"));
                    var outputParam = new PXmlOutputParameter(System.Xml.Linq.XElement.Parse(@"<Parameter id='Languages' input='Renraro.LookUp.Languages'> " + langvalues + " </Parameter>", Statics.XDocumentLoadOptions));
                    builder.ApplyParameters(new List<PXmlOutputParameter>(new PXmlOutputParameter[] { outputParam }));
                }
            }

            // Lists are applied in container order, after any injected languages parameter.
            foreach (var paramsItem in container.Values)
            {
                builder.ApplyParameters(paramsItem);
            }
        }
        else
        {
            // Without supplied parameters, the languages parameter is the only one applied, and
            // only when at least one language exists.
            if (languages != null && languages.Count() > 0)
            {
                var langvalues = string.Join("", languages.Select(l => "<Value>" + l + "</Value>"));

                var outputParam = new PXmlOutputParameter(System.Xml.Linq.XElement.Parse(@"<Parameter id='Languages' input='Renraro.LookUp.Languages'> " + langvalues + " </Parameter>", Statics.XDocumentLoadOptions));
                builder.ApplyParameters(new List<PXmlOutputParameter>(new PXmlOutputParameter[] { outputParam }));
            }
        }

        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.Report_GeneratingReport, "Generating report");
        using (var stream = new MemoryStream())
        {
            await builder.WriteReportAsync(stream, contextItemIDs, jobActionReport.LeftFeatureId, jobActionReport.RightFeatureId);
            // The builder does not receive the token, so cancellation is checked again once
            // writing returns.
            token.ThrowIfCancellationRequested();

            // The builder reports problems as text rather than by throwing; any non-empty text
            // fails the job with that text as the message.
            if (builder.ErrorInfo.Length > 0)
            {
                throw new Exception(builder.ErrorInfo);
            }

            // The helper's result is appended directly to the name with no separator added here.
            var filename = $"{reportName}{ExportStreamingFormatHelper.GetExtentionFromExportFormat(streamFormat)}";

            jobOutputs.Add(new JobOutput_File(filename, stream.ToArray()));

            return jobOutputs;
        }
    }
}
