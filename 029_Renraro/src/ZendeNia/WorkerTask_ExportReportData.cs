/*
 * Runs an export-report job. It connects to the database through the configured connection string
 * and loads the report with the action's id. It then sets languages, streaming format and
 * parameters on a ReportBuilder, renders the report into memory and returns the bytes as a file.
 * Top-level languages and image quality become named parameters only when no supplied parameter
 * set already has a parameter with that id. These injected parameters are applied before the XML
 * parameter sets. The token is checked between steps, but it is not given to the report writer
 * itself.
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
using System.Collections;
using System.IO;
using Binary = Renraro.Lib.File.Binary;

namespace ZendeNia
{
    /// <summary>
    /// Holds no state; each call creates its own session, API object and builder.
    /// </summary>
    class WorkerTask_ExportReportData : IWorkerTask
    {
        public async Task<JobOutputBase> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
        {
            JobAction_ExportReportData reportAction = jobAction as JobAction_ExportReportData;

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_GettingConnectionStringFromConfigFile, "Getting Connection String", null);
            IRenraroConnectionStringSettings connStr = ConnectionHelper.GetConnectionString();

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_ConnectingToDatabase, "Connecting to Database", null);
            SesInfo sesInfo = new SesInfo();
            // The session must be connected before RenraroApi wraps it and before its DAL is asked
            // for the report.
            sesInfo.Connect(connStr);
            token.ThrowIfCancellationRequested();

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_CreatingRenraroApi, "Creating Renraro API", null);
            RenraroApi api = new RenraroApi(sesInfo);
            token.ThrowIfCancellationRequested();


            // Upper-cases each language code, so ["en", "de"] becomes ["EN", "DE"]; a null list
            // stays null rather than becoming empty.
            string[] languages = reportAction.Languages?.Select(lang => lang.ToUpper()).ToArray();
            List<int> contextItemIDs = reportAction.ContextItemIDs;
            // ReportId and StreamFormat are nullable, so .Value throws InvalidOperationException
            // when the action leaves either one unset.
            int reportId = reportAction.ReportId.Value;
            string reportName = reportAction.ReportName;
            PdfImageQuality? pdfImageQuality = reportAction.ImageQuality;
            ExportStreamingFormat streamFormat = reportAction.StreamFormat.Value;
            XDocument parameters = reportAction.Parameters;
            // Passed to WriteReportAsync and also read afterwards to choose the output file's
            // extension.
            ExportReportDataOutputParams outputParams = reportAction.OutputParams;

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_GettingReportFromDatabase, "Getting report from database", null);
            Report report = sesInfo.DAL.Reports.GetReportById(reportId);
            if (report == null)
                throw new Exception(String.Format("Report with id {0} was not found!", reportId));
            token.ThrowIfCancellationRequested();

            // A null or empty name from the action falls back to the stored report's name, which
            // becomes the file's base name.
            if (string.IsNullOrEmpty(reportName))
                reportName = report.Name;

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_CreatingReportBuilder, "Creating Report Builder", null);
            ReportBuilder builder = new ReportBuilder(api.Connection, Invoker.RENRARO_WCF, report);
            token.ThrowIfCancellationRequested();

            //Apply builder settings      
            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_CreatingOutputOptions, "Creating OutputOptions", null);
            token.ThrowIfCancellationRequested();

            // Apply top-level languages
            builder.QuerySetLanguages(languages);
            builder.SetStreamedOutputFormat(streamFormat);
            token.ThrowIfCancellationRequested();

            // Apply parameters
            PXmlOutputParamsContainerList containerList = parameters == null ? null : new PXmlOutputParamsContainerList(parameters);

            // Language has been provided at the top level, so we apply it as we do to a
            // report that is exported through PCC.
            if (languages != null && languages.Any() && !doesParameterExist(containerList, "Languages"))
            {
                // Reached only when at least one language was given and no parameter set has a
                // parameter with id 'Languages' (case-insensitive), so an explicit XML parameter
                // wins over the top-level list.
                addLanguagesToBuilder(builder, languages);
            }
            // Same with image resolution.
            if (pdfImageQuality != null && !doesParameterExist(containerList, "ImageResolution"))
            {
                // Same rule for image quality: the enum member's name becomes the value of an
                // 'ImageResolution' parameter unless the XML already defines one.
                addImageResolutionToBuilder(builder, pdfImageQuality.Value);
            }
            if (containerList != null)
            {
                // Each XML parameter set is applied in turn, after any injected Languages or
                // ImageResolution parameter.
                foreach (PXmlOutputParameters paramList in containerList.Values)
                {
                    builder.ApplyParameters(paramList);
                }
            }

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_GeneratingReport, "Generating report", null);

            // The whole report is buffered in memory; ToArray copies the bytes out before the
            // using block disposes the stream.
            using (MemoryStream stream = new MemoryStream())
            {
                // The token is not passed here, so a cancellation is noticed only after writing
                // has finished.
                await builder.WriteReportAsync(stream, contextItemIDs, reportAction.LeftFeatureId, reportAction.RightFeatureId, null, outputParams);
                token.ThrowIfCancellationRequested();

                // Rendering problems are gathered in ErrorInfo instead of being thrown; any
                // non-empty text fails the job with that text as its message.
                if (builder.ErrorInfo.Length > 0)
                    throw new Exception(builder.ErrorInfo);

                // For example, reportName 'Sales' gives 'Sales.zip' when the builder reports
                // zipped content, and otherwise 'Sales' plus the extension for the requested
                // output type.
                return new JobOutput_File((builder.ExportOutputContentIsZipped ? reportName + ".zip" : reportName + outputParams.OutputType.GetExtentionFromOutputType()), stream.ToArray());
            }
        }

        /// <summary>
        /// True when any parameter set holds a parameter whose Id equals the name, ignoring case; a
        /// null list counts as no match, so the top-level value gets injected.
        /// </summary>
        private static bool doesParameterExist(PXmlOutputParamsContainerList outputParams, string namedParameter)
            => outputParams != null
            && outputParams.Values.Any(
                pl => pl.Parameters.Exists(p => p.Id.Equals(namedParameter, StringComparison.InvariantCultureIgnoreCase)));

        private static void addLanguagesToBuilder(ReportBuilder builder, string[] languages)
        {
            // Each language becomes its own element, so EN and DE give
            // <Value>EN</Value><Value>DE</Value> inside a single Languages parameter.
            IEnumerable<XElement> langValues = languages.Select(l => new XElement("Value", l));
            addNamedParameter(builder, "Languages", langValues); 
        }

        private static void addImageResolutionToBuilder(ReportBuilder builder, PdfImageQuality pdfImageQuality)
        {
            addNamedParameter(builder, "ImageResolution", new XElement("Value", pdfImageQuality.ToString()));
        }

        /// <summary>
        /// Builds &lt;Parameter id=… input=…&gt; around the given content and applies it alone as a
        /// one-item list; the input attribute comes from PARAMETERINPUT.FromId for the same id.
        /// </summary>
        private static void addNamedParameter(ReportBuilder builder, string namedParameter, object value)
        {
            // XElement takes either one element or a sequence as content, so the single
            // ImageResolution value and the list of language values can share this helper.
            var newOutputParameterNode = new XElement(
                "Parameter",
                new XAttribute("id", namedParameter),
                new XAttribute("input", Renraro.PARAMETERINPUT.FromId(namedParameter)),
                value
                );

            PXmlOutputParameter newParam = new PXmlOutputParameter(newOutputParameterNode);
            builder.ApplyParameters(new List<PXmlOutputParameter>() { newParam });   
        }
    }
}
