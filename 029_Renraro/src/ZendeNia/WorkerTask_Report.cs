/*
 * Runs a report job. It connects and loads the report by id, then sets PDF output options,
 * languages and streaming format on a ReportBuilder. It applies parameters, renders into memory
 * and returns the bytes as a file whose extension follows the streaming format. Top-level
 * languages become a Languages parameter unless the parameter XML already has a parameter with
 * input Renraro.LookUp.Languages. When no XML is supplied, that parameter is always added if any
 * languages are given. The injected parameter is applied before the XML sets.
 */
using Pims;
using Pims.Dal;
using Pims.Api.Import;
using Renraro.Api.Output;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Xml.Linq;
using System.Data;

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
using Renraro.Pdf;
using System.IO;
using Binary = Renraro.Lib.File.Binary;

namespace ZendeNia
{
    class WorkerTask_Report : IWorkerTask
    {
        public async Task<JobOutputBase> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
        {
            JobAction_Report reportAction = jobAction as JobAction_Report;

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_GettingConnectionStringFromConfigFile, "Getting Connection String", null);
            IRenraroConnectionStringSettings connStr = ConnectionHelper.GetConnectionString();

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_ConnectingToDatabase, "Connecting to Database", null);
            SesInfo sesInfo = new SesInfo();
            sesInfo.Connect(connStr);
            token.ThrowIfCancellationRequested();

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_CreatingRenraroApi, "Creating Renraro API", null);
            RenraroApi api = new RenraroApi(sesInfo);
            token.ThrowIfCancellationRequested();

            // Upper-cased copy, so 'en' becomes 'EN'; a null list stays null and skips every
            // language branch below.
            string[] languages = reportAction.Languages?.Select(lang => lang.ToUpper()).ToArray();
            List<int> contextItemIDs = reportAction.ContextItemIDs;
            // ReportId and StreamFormat are nullable, so .Value throws when the action leaves
            // either one unset.
            int reportId = reportAction.ReportId.Value;
            string reportName = reportAction.ReportName;
            PdfImageQuality? pdfImageQuality = reportAction.ImageQuality;
            float? customDPI = reportAction.CustomDPI;
            ExportStreamingFormat streamFormat = reportAction.StreamFormat.Value;
            XDocument parameters = reportAction.Parameters;

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_GettingReportFromDatabase, "Getting report from database", null);
            Report report = sesInfo.DAL.Reports.GetReportById(reportId);
            if (report == null)
                throw new Exception(String.Format("Report with id {0} was not found!", reportId));
            token.ThrowIfCancellationRequested();

            // A null or empty name from the action falls back to the stored report's name for the
            // output file.
            if (string.IsNullOrEmpty(reportName))
                reportName = report.Name;

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_CreatingReportBuilder, "Creating Report Builder", null);
            ReportBuilder builder = new ReportBuilder(api.Connection, Invoker.RENRARO_WCF, report);
            token.ThrowIfCancellationRequested();

            //Apply builder settings      
            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_CreatingOutputOptions, "Creating OutputOptions", null);
            // A new PdfOutputOptions replaces the builder's options; image quality and custom DPI
            // are copied only when the action sets them, otherwise the defaults of
            // PdfOutputOptions remain.
            builder.OutputOptions = new PdfOutputOptions();
            if (pdfImageQuality.HasValue)
                builder.OutputOptions.ImageQuality = pdfImageQuality.Value;
            if (customDPI.HasValue)
                builder.OutputOptions.CustomDPI = customDPI.Value;
            token.ThrowIfCancellationRequested();

            // Apply top-level languages
            builder.QuerySetLanguages(languages);
            // The format chosen here also decides the output file's extension at the end.
            builder.SetStreamedOutputFormat(streamFormat);
            token.ThrowIfCancellationRequested();

            // Apply parameters
            if (parameters != null)
            {
                // Parsed once and used both to look for an existing languages parameter and to
                // apply the parameter sets.
                PXmlOutputParamsContainerList containerList = new PXmlOutputParamsContainerList(parameters);

                // Language has been provided at the top level, so we apply it as we do to a
                // report that is exported through PCC.
                if (languages != null && languages.Count() > 0)
                {
                    // If the caller provides language, yet doesn't explicitly wire it up as a parameter
                    if (!containerList.Values.Any(
                        pl => pl.Parameters.Exists(
                            p => p.Input.Equals("Renraro.LookUp.Languages", StringComparison.InvariantCultureIgnoreCase))))
                    {
                        // use the input, not the id to declare language parameter
                        string langValues = string.Join("", languages.Select(l => "<Value>" + l + "</Value>"));

                        // For example, EN and DE give <Parameter id='Languages'
                        // input='Renraro.LookUp.Languages'> <Value>EN</Value><Value>DE</Value>
                        // </Parameter>, parsed with the shared load options.
                        PXmlOutputParameter newParam = new PXmlOutputParameter(
                            XElement.Parse("<Parameter id='Languages' input='Renraro.LookUp.Languages'> " + langValues + " </Parameter>",
                                Renraro.Statics.XDocumentLoadOptions));
                        builder.ApplyParameters(new List<PXmlOutputParameter>() { newParam });
                    }
                }

                // The XML sets are applied in container order, after any injected languages
                // parameter.
                foreach (PXmlOutputParameters paramList in containerList.Values)
                {
                    builder.ApplyParameters(paramList);
                }
            }
            // Language has been provided at the top level, so we apply it as we do in PCC.
            else if (languages != null && languages.Count() > 0)
            {
                // use input, not the id to declare language parameter
                string langValues = string.Join("", languages.Select(l => "<Value>" + l + "</Value>"));

                // Builds the same languages parameter as the branch above, used when no parameter
                // XML was supplied at all.
                PXmlOutputParameter newParam = new PXmlOutputParameter(
                    XElement.Parse("<Parameter id='Languages' input='Renraro.LookUp.Languages'> " + langValues + " </Parameter>",
                        Renraro.Statics.XDocumentLoadOptions));

                builder.ApplyParameters(new List<PXmlOutputParameter>() { newParam });
            }

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_GeneratingReport, "Generating report", null);
            
            using (MemoryStream stream = new MemoryStream())
            {
                // Neither output parameters nor the token are passed, so a cancellation is noticed
                // only after rendering finishes.
                await builder.WriteReportAsync(stream, contextItemIDs, reportAction.LeftFeatureId, reportAction.RightFeatureId, null, null);
                token.ThrowIfCancellationRequested();

                // Rendering problems arrive as ErrorInfo text rather than exceptions; any
                // non-empty text fails the job.
                if (builder.ErrorInfo.Length > 0)
                    throw new Exception(builder.ErrorInfo);

                
                // The extension comes from the streaming format, not from an output type, and is
                // appended to the resolved report name.
                return new JobOutput_File(reportName + streamFormat.GetExtentionFromExportFormat(), stream.ToArray());
            }
        }
    }
}
