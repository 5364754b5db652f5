/*
 * Imports supplier items from a zip file stored as a binary. The task opens a session as the job's
 * creator, using an organization-user session when the creator id could belong to one. It then
 * resolves the base feature and builds import settings, including a culture from the job action.
 * Next it downloads the zip, unzips it into a container that exposes an Excel stream and an asset
 * stream, and passes both to the supplier-items importer. No output is produced; an empty list is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Renraro.ApplicationServer.WorkerTasks;
using Renraro.Data;
using Renraro.Formatters;
using Renraro.Import;
using Renraro.ImporterSupplierItems;
using Renraro.Jobs;
using Renraro.Model;
using Renraro.Model.ImporterSupplierItems;
using Renraro.Model.SupplierPortal;
using Pims;
using Pims.Dal.JobsHelper;
using Invoker = Renraro.Import.Invoker;

namespace Renraro.ApplicationServer;

public class WorkerTask_SupplierItemsImport : IWorkerTask
{
    public async Task<List<JobOutputBase>> DoWorkAsync(
        Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
    {
        // Pattern match: a wrong action type fails here with a clear message instead of a later
        // null dereference.
        if (jobAction is not JobAction_SupplierItemsImport jobActionTestSupplierItemsImport)
        {
            throw new Exception("JobAction is not an JobAction_SupplierItemsImport job.");
        }

        token.ThrowIfCancellationRequested();

        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.SupplierItemsImport_GettingConnectionString, "Getting Connection String");
        IRenraroConnectionStringSettings connectionString = ConnectionHelper.GetConnectionString();

        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.SupplierItemsImport_ConnectingToDatabase, "Connecting to Database as " + job.CreatedBy);
        // The creator id picks the session kind, so the import runs with that creator's identity
        // and permissions.
        ISesInfo sesInfo = Util.CouldBeValidOrganizationUserId(job.CreatedBy)
                              ? SesInfoFactory.CreateSesInfoForOrganizationUser(connectionString, job.CreatedBy)
                              : SesInfoFactory.CreateSesInfo(connectionString, job.CreatedBy);

        token.ThrowIfCancellationRequested();

        // An unknown base feature id fails the job before anything is downloaded.
        var cachedBaseFeature = sesInfo.Cache.Features.GetByID(jobActionTestSupplierItemsImport.BeseFeatureId) ??
                                throw new Exception($"The BaseFeatureId {jobActionTestSupplierItemsImport.BeseFeatureId} is not a valid Feature.");

        // The feature is passed by name; the command timeout is the importer default, and the
        // other handling options come straight from the job action.
        var settings = new ImportSupplierItemsSettings(cachedBaseFeature.Name,
                                                       SupplierItemsImportDefaults.CommandTimeout,
                                                       jobActionTestSupplierItemsImport.WantedNewItemStatus,
                                                       jobActionTestSupplierItemsImport.MandatoryValuesHandling,
                                                       jobActionTestSupplierItemsImport.LockedItemHandling,
                                                       gettingCultureInfo(jobActionTestSupplierItemsImport));

        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.SupplierItemsImport_DownloadingZipFile, "Downloading Zip-file from Database");
        var zipBytes = downloadZipFileFromBinaryId(sesInfo, jobActionTestSupplierItemsImport.BinaryId);

        token.ThrowIfCancellationRequested();

        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.SupplierItemsImport_UnzippingFiles, "Unzipping Zipped files");
        // The second result of UnzipData is discarded; only the unzipped data feeds the container.
        var container = new ImportUnzipContainer(FolderZipper.UnzipData(zipBytes, out _));
        var excelStream = container.GetExcelStream();
        var imageStream = container.GetAssetStream();

        token.ThrowIfCancellationRequested();

        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.SupplierItemsImport_ImportingData, "Importing data");
        // Awaited, so the done log and the empty result follow only after the import completes.
        await Renraro.ImporterSupplierItems.ImporterSupplierItems.ImportFromExcelFileWithBinaries(sesInfo, excelStream, imageStream, settings, Invoker.UI);
        internalLog.Invoke(LogLevel.Verbose, LogMessageKind.SupplierItemsImport_DoneImporting, "Done importing");

        return new List<JobOutputBase>();
    }

    /// <summary>
    /// GetCultureInfo accepts names such as "de-DE". An unknown or null name throws, and that error
    /// is rewrapped with the culture name in the message. No shown path returns null.
    /// </summary>
    private static CultureInfo? gettingCultureInfo(JobAction_SupplierItemsImport jobAction_SupplierItemsImport)
    {
        try
        {
            return CultureInfo.GetCultureInfo(jobAction_SupplierItemsImport.Culture);
        }
        catch (Exception e)
        {
            throw new Exception($"Error finding a culture using culture name '{jobAction_SupplierItemsImport.Culture}'. Error message was {e.Message}.");
        }
    }

    /// <summary>
    /// A missing binary id throws before any database access; otherwise the raw zip bytes are
    /// returned.
    /// </summary>
    private static byte[] downloadZipFileFromBinaryId(ISesInfo sesInfo, Guid? binaryId)
    {
        if (!binaryId.HasValue)
        {
            throw new Exception("BinaryId was not supplied on JobAction.");
        }

        return JobsBinaryHelper.GetBinary(sesInfo.DAL.Binaries, binaryId.Value);
    }
}
