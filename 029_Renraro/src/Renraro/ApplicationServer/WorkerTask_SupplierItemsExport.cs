/*
 * Exports supplier items for a job. It opens a session as the job's creator, as an organization
 * user when the ID looks like one, and resolves the requested culture. It then runs the job's XML
 * query and passes the resulting table to ExporterSupplierItems, which yields an Excel stream and
 * a zipped-assets stream. Depending on ExportKind, the result is the Excel file, the assets zip,
 * or a zip holding both. That result is copied into one JobOutput_File named FileName plus the
 * matching extension. The work is synchronous and returned through Task.FromResult.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Pims;
using Renraro.ExporterSupplierItems;
using Renraro.Jobs;
using Pims.Api;
using Pims.Api.Export;
using Pims.Api.Queries;
using Pims.Dal;
using Renraro.Model;
using Renraro.Formatters;

namespace Renraro.ApplicationServer
{
	public class WorkerTask_SupplierItemsExport : IWorkerTask
	{
		public Task<List<JobOutputBase>> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
		{
			List<JobOutputBase> result = new List<JobOutputBase>();
			JobAction_SupplierItemsExport supplierItemsAction = jobAction as JobAction_SupplierItemsExport;
			if (supplierItemsAction == null)
			{
				throw new Exception("JobAction is not an JobAction_SupplierItemsExport job.");
			}

			// Throw if cancel requested
			token.ThrowIfCancellationRequested();

			// Get connection string
			internalLog(LogLevel.Debug, LogMessageKind.GettingConnectionString, "Getting Connection String");
			var connectionStringSettings = ConnectionHelper.GetConnectionString();

			// Create session
			internalLog(LogLevel.Debug, LogMessageKind.ConnectingToDatabase, "Connecting to Database as '" + job.CreatedBy + "'");
			ISesInfo sesInfo;
			// IDs that could be organization user IDs get an organization-user session; all others
			// get a Standard-access user session.
			if (Renraro.Model.Util.CouldBeValidOrganizationUserId(job.CreatedBy))
			{
				sesInfo = SesInfoFactory.CreateSesInfoForOrganizationUser(connectionStringSettings, job.CreatedBy, null);
			}
			else
			{
				sesInfo = SesInfoFactory.CreateSesInfo(connectionStringSettings, job.CreatedBy, UserAccessType.Standard);
			}

			// Throw if cancel requested
			token.ThrowIfCancellationRequested();

			string cultureStr = supplierItemsAction.Culture;
			internalLog(LogLevel.Debug, LogMessageKind.GettingCultureByName, "Getting culture by name " + cultureStr);

			CultureInfo culture = gettingCultureInfo(cultureStr);

			// Throw if cancel requested
			token.ThrowIfCancellationRequested();

			internalLog(LogLevel.Debug, LogMessageKind.ExecutingQuery, "Executing query");

			// Send off query to get pTable
			IPTable pTable = executeQuery(sesInfo, supplierItemsAction.Query);

			// Throw if cancel requested
			token.ThrowIfCancellationRequested();

			ExportKind exportKind = supplierItemsAction.ExportKind;
			internalLog(LogLevel.Debug, LogMessageKind.DoingExport, $"Doing export for {nameof(ExportKind)} '{exportKind}')");
			// Both streams come back rewound to position 0; either may be null, which the
			// null-conditional seeks allow for.
			doExport(sesInfo, pTable, culture, exportKind, out Stream excelStream, out Stream zippedBinariesStream);

			// Throw if cancel requested
			token.ThrowIfCancellationRequested();

			internalLog(LogLevel.Debug, LogMessageKind.CreatingResultFileStream, "Creating result-file stream" + ( exportKind == ExportKind.All ? " (Zipping data- and assets-files into one)" : ""));
			getResultStreamAndFileExtension(exportKind, excelStream, zippedBinariesStream, out Stream resultStream, out string extension);

			// Throw if cancel requested
			token.ThrowIfCancellationRequested();

			internalLog(LogLevel.Debug, LogMessageKind.CreatingJobResultWithResultFile, "Creating Job Result with result-file");
			// For FileName "items" and ExportKind.OnlyData this gives "items.xlsx"; OnlyAssets and
			// All give "items.zip".
			string resultFileName = supplierItemsAction.FileName + "." + extension;
			byte[] resultFileBytes = toByteArray(resultStream);

			// feed the results
			result.Add(new JobOutput_File(resultFileName, resultFileBytes));

			// Throw if cancel requested
			token.ThrowIfCancellationRequested();

			return Task.FromResult(result);
		}

		/// <summary>
		/// CultureInfo.GetCultureInfo throws for unknown or null names; that error is rewrapped so
		/// the message names the culture string that failed.
		/// </summary>
		private static CultureInfo gettingCultureInfo(string culture)
		{
			try
			{
				return CultureInfo.GetCultureInfo(culture);
			}
			catch (Exception ex)
			{
				throw new Exception("Error finding a culture using culture name '" + culture + "'. Error message was " + ex.Message + ".");
			}
		}

		private IPTable executeQuery(ISesInfo sesInfo, string query)
		{
			PXmlQuery pXmlQuery = new PXmlQuery(query, InputType.Xml);
			IPTable pTable = sesInfo.DAL.Table.ExecuteQuery(pXmlQuery, SecurityHandling.NoSecurity);
			return pTable;
		}

		private void doExport(ISesInfo sesinfo, IPTable pTable, CultureInfo cultureInfo, ExportKind exportKind, out Stream excelStream, out Stream zippedBinariesStream)
		{
			ExporterSupplierItems.ExporterSupplierItems.ExportPTable(sesinfo, pTable, cultureInfo, exportKind, out excelStream, out zippedBinariesStream);
			excelStream?.Seek(0, SeekOrigin.Begin);
			zippedBinariesStream?.Seek(0, SeekOrigin.Begin);
		}

		/// <summary>
		/// Picks the result by kind: OnlyData returns the Excel stream as xlsx, OnlyAssets the
		/// assets zip, and All a new zip holding both under the ApplicationServerConstants file
		/// names. Both inputs are rewound first because the zip and the later byte copy read from
		/// the current position.
		/// </summary>
		private static void getResultStreamAndFileExtension(object exportKind, Stream excelStream, Stream zippedBinariesStream, out Stream resultStream, out string extension)
		{
			excelStream?.Seek(0, SeekOrigin.Begin);
			zippedBinariesStream?.Seek(0, SeekOrigin.Begin);

			if (exportKind is ExportKind)
			{
				switch ((ExportKind)exportKind)
				{
					case ExportKind.OnlyData: resultStream = excelStream;
						extension = "xlsx";
						return;
					case ExportKind.OnlyAssets: resultStream = zippedBinariesStream;
						extension = "zip";  
						return;
					case ExportKind.All: resultStream = createZipFile(new Dictionary<string, Stream>
					{
						{ ApplicationServerConstants.DataFileName, excelStream },
						{ ApplicationServerConstants.AssetsFileName, zippedBinariesStream }
					});
						resultStream.Seek(0, SeekOrigin.Begin);
						extension = "zip";
						return;
				}
			}
			// Reached for a non-ExportKind argument or an ExportKind value outside the three
			// handled cases.
			throw new Exception(string.Format("{0} '{1}' is unknown", nameof(ExportKind), exportKind.ToString()));
		}

		private static Stream createZipFile(Dictionary<string, Stream> fileNames)
			=> StreamZipper.ZipStream(fileNames);
		
		/// <summary>
		/// CopyTo reads from the source's current position, which is why the result stream is
		/// rewound before it gets here.
		/// </summary>
		private byte[] toByteArray(Stream sourceStream)
		{
			using (MemoryStream targetStream = new MemoryStream())
			{
				sourceStream.CopyTo(targetStream);
				return targetStream.ToArray();
			}
		}
	}
}
