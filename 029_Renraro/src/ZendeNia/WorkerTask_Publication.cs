/*
 * Runs a publication job, with a static semaphore letting only one publication run at a time
 * across all instances in the process. It connects, loads the stored publication by id or creates
 * an uninitialized one, and lays any settings supplied with the job over it. It then builds a
 * query finder and publication context for the catalog item and publishes into memory while a
 * LongJobInformer reports progress. The result is a file named after the publication, with the
 * output format from its settings as extension and pdf when that format is null.
 */
using Renraro;
using Renraro.API;
using Renraro.ApplicationServer;
using Renraro.Data;
using Renraro.Jobs;
using Renraro.Logging;
using Renraro.Model;
using Renraro.Publication;
using Pims;
using Pims.Api.Reporting;
using Pims.Api.Reporting.Publications;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace ZendeNia
{
    class WorkerTask_Publication : IWorkerTask
    {
        /// <summary>
        /// A count of 1 with a maximum of 1 makes this a lock shared by every instance; waiting
        /// jobs queue on it.
        /// </summary>
        static SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1,1);

        public async Task<JobOutputBase> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
        {
            JobAction_Publication jobAction_Publication = jobAction as JobAction_Publication;

            internalLog.Invoke(LogLevel.Debug, LogMessageKind.TR_Jobs_AS_Waiting_On_Other_Publication, "Waiting on other publication(s) to finish", null);
            // If the token fires while waiting, WaitAsync throws before the try is entered, so
            // Release is never called for a slot that was not acquired.
            await _semaphoreSlim.WaitAsync(token);

            try
            {
                #pragma warning disable CA2000 // Dispose objects before losing scope
                internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_Publication_GettingConnectionStringFromConfigFile, "Getting Connection String", null);

                IRenraroConnectionStringSettings connStr = ConnectionHelper.GetConnectionString();

                internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_Publication_ConnectingToDatabase, "Connecting to Database", null);
                SesInfo sesInfo = new SesInfo();
                sesInfo.Connect(connStr);
                token.ThrowIfCancellationRequested();

                int? publicationId = jobAction_Publication.PublicationId;
                // The catalog item, base type and database type ids are required, and .Value
                // throws if any is null; only PublicationId may be absent.
                int catalogItemId = jobAction_Publication.CatalogItemId.Value;
                int catalogBaseTypeId = jobAction_Publication.CatalogBaseTypeId.Value;
                int databaseTypeId = jobAction_Publication.DataBaseTypeId.Value;
                string publicationName = jobAction_Publication.PublicationName;
                Renraro.Queries.Xml.PXmlPublication publicationSettings = jobAction_Publication.Settings;
                token.ThrowIfCancellationRequested();

                // At least one source is needed: an id loads a stored publication, and settings
                // alone build one from an uninitialized instance.
                if (!publicationId.HasValue && publicationSettings == null)
                    throw new Exception("Publication Id or Settings must be supplied!");

                internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_Getting_Publication, "Getting publication from database", null);
                Publication publication;
                if (publicationId.HasValue) //We have an ID
                {
                    publication = sesInfo.DAL.Publications.GetPublicationById(publicationId.Value);
                    if (publication == null)
                        throw new Exception(String.Format("Publication with id {0} was not found!", publicationId));
                }
                else
                    publication = Publication.CreatePublicationUninitialized();

                token.ThrowIfCancellationRequested();

                // Add settings
                if (publicationSettings != null)
                    publication.Settings = publicationSettings;

                // A non-empty name from the job overrides the publication's own name for the
                // output file.
                string publName = (string.IsNullOrEmpty(publicationName) ? publication.Name : publicationName);

                internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_CreatingDependencyObjects, "Creating dependency objects", null);
                StructuredPXmlSuperQueryFinder superQueryFinder = new StructuredPXmlSuperQueryFinder(sesInfo, catalogBaseTypeId, databaseTypeId);
                // The context and the publish call both read publication.Settings, which by now
                // holds the job's settings whenever they were supplied.
                PublicationContext publicationContext = new PublicationContext(catalogItemId, databaseTypeId, sesInfo, superQueryFinder, publication.Settings);

                PublicationBL publicationBL = new PublicationBL(sesInfo);


                internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_GeneratingPublication, "Generating publication", null);
                using (MemoryStream stream = new MemoryStream())
                {
                    // The informer carries the job, token and progress callbacks into publishing
                    // and is disposed as soon as publishing returns.
                    using (LongJobInformer informer = new LongJobInformer(job, token, internalWorkerProgress, internalLog))
                    {
                        await publicationBL.PublishToStreamAsync(stream, publicationContext, publication.Settings, null, informer);
                    }
                    // For example, the name 'Catalog' with a null OutputFormat gives
                    // 'Catalog.pdf', and with 'docx' it gives 'Catalog.docx'.
                    return new JobOutput_File(publName + "." + (publication.Settings.Parameters.OutputFormat ?? "pdf"), stream.ToArray());
                }
                #pragma warning restore CA2000 // Dispose objects before losing scope
            }
            finally
            {
                // Releasing in finally means a failure while publishing cannot leave the semaphore
                // held and block every later publication.
                _ = _semaphoreSlim.Release();
            }
        }
    }
}
