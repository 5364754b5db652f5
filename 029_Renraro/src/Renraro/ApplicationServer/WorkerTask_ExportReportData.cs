/*
 * Produces a report file for a job. It loads the report by ID, configures a ReportBuilder with
 * languages, stream format and output parameters, and writes the report for the context items into
 * memory. Language and image-resolution parameters from the job's own fields are added only when
 * the job's XML parameters do not already name them. The XML parameters are then applied on top. A
 * non-empty ErrorInfo after writing becomes an exception; otherwise one JobOutput_File is
 * returned, named after the report and the output type or given a .zip extension.
 */
using Pims;
using Pims.Api.Queries;
using Pims.Logging;
using Renraro.Api.Output;
using Renraro.Formatters;
using Renraro.Formatters.Word;
using Renraro.Pdf;
using Renraro.Report;
using Renraro.Queries;
using Renraro.Queries.Xml;
using Renraro.Api.Standard.Output;
using Renraro.Model;
using Serilog.Context;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using DataSets = Pims.Dal.FolderStructure.DataSets;
using DAL = Pims.Dal.FolderStructure;
using Pims.Dal;
using Renraro.Jobs;

namespace Renraro.ApplicationServer
{
	internal class WorkerTask_ExportReportData : IWorkerTask
	{
		public async Task<List<JobOutputBase>> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
		{
			// Read JObAction
			JobAction_ExportReportData exportReportDataJobAction = jobAction as JobAction_ExportReportData;

			// Throw if cancel requested
			token.ThrowIfCancellationRequested();

			// Get connection string
			internalLog(LogLevel.Debug, LogMessageKind.GettingConnectionString, "Getting Connection String");
			var connectionStringSettings = ConnectionHelper.GetConnectionString();

			// Create session
			internalLog(LogLevel.Debug, LogMessageKind.ConnectingToDatabase, "Connecting to Database");
			ISesInfo sesInfo = Pims.SesInfoFactory.CreateSesInfo(connectionStringSettings);

			// Create Renraro API
			internalLog(LogLevel.Debug, LogMessageKind.CreatingRenraroApi, "Creating Renraro API");
			Renraro.Api.RenraroApi renraroApi = new Renraro.Api.RenraroApi(sesInfo);

			// Throw if cancel requested
			token.ThrowIfCancellationRequested();

			// get languages
			string[] languages = exportReportDataJobAction.Languages?.Select(lang => lang.ToUpper()).ToArray();

			// Get htem arguments
			List<Int32> itemIDs = exportReportDataJobAction.ContextItemIDs;
			// ReportId and StreamFormat must be set, since Nullable.Value throws
			// InvalidOperationException when they are empty.
			int reportId = exportReportDataJobAction.ReportId.Value;
			string reportName = exportReportDataJobAction.ReportName;
			PdfImageQuality? pdfImageQuality = exportReportDataJobAction.ImageQuality;
			Pims.ExportStreamingFormat outputFormat = exportReportDataJobAction.StreamFormat.Value;
			XDocument xmlOutputParam = exportReportDataJobAction.Parameters;
			ExportReportDataOutputParams outputParams = exportReportDataJobAction.OutputParams;

			// Get report
			internalLog(LogLevel.Debug, LogMessageKind.GettingReportFromDatabase, "Getting report from database");
			// An unknown ID yields null here and is reported as "Report with id N was not found!".
			Renraro.Report.Report report = sesInfo.DAL.Reports.GetReportById(reportId);
			if (report == null)
			{
				throw new Exception(string.Format("Report with id {0} was not found!", reportId));
			}
			token.ThrowIfCancellationRequested();

			// Set report name
			if (string.IsNullOrEmpty(reportName))
			{
				reportName = report.Name;
			}

			// Create Report Builder
			internalLog(LogLevel.Debug, LogMessageKind.CreatingReportBuilder, "Creating Report Builder");
			ReportBuilder reportBuilder = new ReportBuilder(renraroApi.Connection, Invoker.ApplicationServer, report);
			token.ThrowIfCancellationRequested();

			// Set output options
			internalLog(LogLevel.Debug, LogMessageKind.CreatingOutputOptions, "Creating OutputOptions");
			token.ThrowIfCancellationRequested();
			reportBuilder.QuerySetLanguages(languages);
			reportBuilder.SetStreamedOutputFormat(outputFormat);
			token.ThrowIfCancellationRequested();

			PXmlOutputParamsContainerList xmlOutParams = (xmlOutputParam == null) ? null : new PXmlOutputParamsContainerList(xmlOutputParam);
			// The job-level languages are skipped when any XML parameter list already has an id
			// equal to "Languages", ignoring case.
			if (languages != null && languages.Any() && !doesParameterExist(xmlOutParams, "Languages"))
			{
				addLanguagesToBuilder(reportBuilder, languages);
			}

			if (pdfImageQuality.HasValue && !doesParameterExist(xmlOutParams, "ImageResolution"))
			{
				addImageResolutionToBuilder(reportBuilder, pdfImageQuality.Value);
			}

			// Applied after the defaults above, so every XML parameter list reaches the builder in
			// its own ApplyParameters call.
			if (xmlOutParams != null)
			{
				foreach (PXmlOutputParameters p in xmlOutParams.Values)
				{
					reportBuilder.ApplyParameters(p);
				}
			}

			// Generate Report
			internalLog(LogLevel.Debug, LogMessageKind.GeneratingReport, "Generating report");
			using (MemoryStream memoryStream = new MemoryStream())
			{
				// No value is passed for the fourth argument; the left and right feature IDs come
				// straight from the job action.
				await reportBuilder.WriteReportAsync(memoryStream, itemIDs, exportReportDataJobAction.LeftFeatureId, exportReportDataJobAction.RightFeatureId, null, outputParams);

				// Throw if cancel requested
				token.ThrowIfCancellationRequested();


				// Any text in ErrorInfo fails the job with that text as the exception message,
				// even though the stream may already hold output.
				if (reportBuilder.ErrorInfo.Length > 0)
				{
					throw new Exception(reportBuilder.ErrorInfo);
				}
				// A zipped result for report "Sales" is named "Sales.zip"; otherwise the name gets
				// the extension that ExportStreamingFormatHelper returns for
				// outputParams.OutputType.
				string outputFilename = reportBuilder.ExportOutputContentIsZipped
					? $"{reportName}.zip"
					: reportName + ExportStreamingFormatHelper.GetExtentionFromOutputType(outputParams.OutputType);

				// Create result
				List<JobOutputBase> outputFiles = new List<JobOutputBase>();
				outputFiles.Add(new JobOutput_File(outputFilename, memoryStream.ToArray()));

				return outputFiles;
			}
		}

		/// <summary>
		/// False for a null list; otherwise true when any parameter in any list has the given id,
		/// compared culture-invariant and ignoring case.
		/// </summary>
		private static bool doesParameterExist(PXmlOutputParamsContainerList outputParams, string namedParameter)
		{
			return outputParams != null && outputParams.Values.Any(pl => pl.Parameters.Exists(p => p.Id.Equals(namedParameter, StringComparison.InvariantCultureIgnoreCase)));
		}

		private static void addLanguagesToBuilder(ReportBuilder builder, string[] languages)
		{
			// Each language becomes its own Value element, so ["EN", "DE"] gives two Value
			// children under one Languages parameter.
			IEnumerable<XElement> associatedLanguages = languages.Select(l => new XElement("Value", l));
			addNamedParameter(builder, "Languages", associatedLanguages);
		}

		private static void addImageResolutionToBuilder(ReportBuilder builder, PdfImageQuality pdfImageQuality)
		{
			// The enum member name of the quality is written as the parameter value.
			addNamedParameter(builder, "ImageResolution", new XElement("Value", pdfImageQuality.ToString()));
		}

		private static void addNamedParameter(ReportBuilder builder, string namedParameter, object value)
		{
			// Builds a Parameter element with id and input attributes. Because XElement flattens
			// an IEnumerable of XElement content, either a single Value or a sequence of Values
			// can be passed as value.
			PXmlOutputParameter parameter = new PXmlOutputParameter(new XElement("Parameter",
														new XAttribute("id", namedParameter),
														new XAttribute("input", PARAMETERINPUT.FromId(namedParameter, string.Empty)),
														value));
			builder.ApplyParameters(new List<PXmlOutputParameter> { parameter });
		}
	}
}
