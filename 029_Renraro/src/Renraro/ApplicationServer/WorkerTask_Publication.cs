/*
 * Generates a publication and returns it as one file output. A static semaphore with a count of
 * one lets only one publication run at a time in this process, across every instance of the class.
 * While holding it, the task opens a session and loads the publication by id, or builds an empty
 * one when only settings are supplied. Supplied settings replace the stored ones. It then writes
 * the output into memory through PublicationBL, with a LongJobInformer reporting progress. The
 * slot is released in finally, so a failed or cancelled run does not block later publications.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Renraro.API;
using Renraro.Data;
using Renraro.Jobs;
using Renraro.Pdf;
using Renraro.Publication;
using Pims;
using Pims.Api.Reporting;
using Pims.Api.Reporting.Publications;

namespace Renraro.ApplicationServer;

internal class WorkerTask_Publication : IWorkerTask
{
    /// <summary>
    /// Static, so every WorkerTask_Publication shares it; initial and maximum count are both 1,
    /// which makes it a process-wide mutex.
    /// </summary>
    private static SemaphoreSlim _semaphoreSlim = new(1, 1);

    public async Task<List<JobOutputBase>> DoWorkAsync(
        Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
    {
        List<JobOutputBase> jobOutputs = new List<JobOutputBase>();

        var jobActionPublication = jobAction as JobAction_Publication;

        internalLog.Invoke(LogLevel.Info, LogMessageKind.Publication_WaitingOnOtherPublications, "Waiting on other publication(s) to finish");
        // If the token is cancelled while waiting, this throws before the try block, so the
        // finally never releases a slot that was not taken.
        await _semaphoreSlim.WaitAsync(token);
        try
        {
            token.ThrowIfCancellationRequested();
            internalLog.Invoke(LogLevel.Verbose, LogMessageKind.Publication_GettingConnectionString, "Getting Connection String");
            var connectionString = ConnectionHelper.GetConnectionString();

            internalLog.Invoke(LogLevel.Verbose, LogMessageKind.Publication_ConnectingToDatabase, "Connecting to Database");
            var sesInfo = SesInfoFactory.CreateSesInfo(connectionString);

            var publicationId = jobActionPublication.PublicationId;
            // These three ids are required: calling Value on a null nullable throws
            // InvalidOperationException and fails the job.
            var catalogItemID = jobActionPublication.CatalogItemId!.Value;
            var catalogBaseTypeID = jobActionPublication.CatalogBaseTypeId!.Value;
            var dataBaseTypeId = jobActionPublication.DataBaseTypeId!.Value;
            var publicationName = jobActionPublication.PublicationName;
            var settings = jobActionPublication.Settings;

            token.ThrowIfCancellationRequested();
           
            // At least one of id or settings must be present. With an id only, the stored settings
            // are used; with settings only, an uninitialized publication carries them; with both,
            // the stored publication is loaded and its settings are replaced.
            if (!publicationId.HasValue && settings == null)
            {
                throw new Exception("Publication Id or Settings must be supplied!");
            }

            internalLog.Invoke(LogLevel.Verbose, LogMessageKind.Publication_GettingPublication, "Getting publication from database");
            Publication.Publication? publication;
            if (publicationId.HasValue)
            {
                publication = sesInfo.DAL.Publications.GetPublicationById(publicationId.Value);
                if (publication == null)
                {
                    throw new Exception($"Publication with id {publicationId} was not found!");
                }
            }
            else
            {
                // Only reached when settings is non-null, because of the check above, so Settings
                // is assigned before anything reads it.
                publication = Publication.Publication.CreatePublicationUninitialized();
            }

            token.ThrowIfCancellationRequested();
            if (settings != null)
            {
                publication.Settings = settings;
            }

            // An empty or null job-supplied name falls back to the stored publication's name.
            var name = string.IsNullOrEmpty(publicationName) ? publication.Name : publicationName;

            internalLog.Invoke(LogLevel.Verbose, LogMessageKind.Publication_CreatingDependencyObjects, "Creating dependency objects");
            var superQueryLibrary = new StructuredPXmlSuperQueryFinder(sesInfo, catalogBaseTypeID, dataBaseTypeId);
            var context = new PublicationContext(catalogItemID, dataBaseTypeId, sesInfo, superQueryLibrary, publication.Settings);
            var pubblicationBL = new PublicationBL(sesInfo);

            internalLog.Invoke(LogLevel.Verbose, LogMessageKind.Publication_GeneratingPublication, "Generating publication");
            using (var stream = new MemoryStream())
            {
                // The informer is disposed as soon as publishing finishes, before the file name is
                // built.
                using (var informer = new LongJobInformer(job, token, internalWorkerProgress, internalLog))
                {
                    await pubblicationBL.PublishToStreamAsync(stream, context, publication.Settings, parameterDataSet: null, longJobInformer: informer);
                }

                // For example, with name "Catalog" and a null OutputFormat the file is
                // "Catalog.pdf".
                var filename = $"{name}.{publication.Settings.Parameters.OutputFormat ?? "pdf"}";

                // ToArray copies the whole buffer whatever the stream position is after writing.
                jobOutputs.Add(new JobOutput_File(filename, stream.ToArray()));
            }

            return jobOutputs;
        }
        finally
        {
            _semaphoreSlim.Release();
        }
    }
}
