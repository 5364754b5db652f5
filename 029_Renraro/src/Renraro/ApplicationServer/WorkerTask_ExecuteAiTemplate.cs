/*
 * Generates values with a stored AI template for a set of items and writes them into one feature.
 * It first checks that feature and template ids are present and opens a session as the job's
 * creator. Items come from an explicit id list, which is turned into an IN query, or else from a
 * supplied XML query. Each item gets a generated value, which is written back with an XML update
 * query. String values longer than 255 characters are truncated and still stored. The ids of those
 * items are collected, and the job fails with HasTooLongStringException only after every item has
 * been processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Renraro.Ai.OpenAi.Services;
using Renraro.Data;
using Renraro.Jobs;
using Renraro.Lib.Exceptions;
using Renraro.Localization;
using Renraro.Logic.AiIntegration;
using Renraro.Model;
using Renraro.Utils;
using Pims;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using Serilog;

namespace Renraro.ApplicationServer
{
    internal class WorkerTask_ExecuteAiTemplate : IWorkerTask
    {
        private readonly ILogger _logger;

        public WorkerTask_ExecuteAiTemplate(JobLogProxy applicationServerLog)
        {
            // Messages go to the application server job log under a fixed message kind; the
            // InternalDoLog delegate passed to DoWorkAsync is discarded.
            _logger = new JobLogProxyLogger<BinaryMigrationTask>(applicationServerLog, LogMessageKind.BackgroundTaskBlobAndSchemaUpdateMessage);
        }

        public async Task<List<JobOutputBase>> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog _)
        {
            var jobAction_ExecuteAction = jobAction as JobAction_ExecuteAiTemplate;

            if (!jobAction_ExecuteAction.FeatureId.HasValue)
            {
                throw new ArgumentException("FeatureId is required.");
            }

            if (!jobAction_ExecuteAction.TemplateId.HasValue)
            {
                throw new ArgumentException("TemplateId is required.");
            }

            _logger.Debug("Getting Connection String");

            IRenraroConnectionStringSettings connectionStringSettings = ConnectionHelper.GetConnectionString();

            _logger.Debug("Connecting to Database");

            ISesInfo sesInfo = SesInfoFactory.CreateSesInfo(connectionStringSettings, job.CreatedBy, UserAccessType.Default);

            token.ThrowIfCancellationRequested();

            _logger.Debug("Get feature from cache");
            // The cached feature supplies the DataType and Name that updateSpec needs for the
            // length check and the update element.
            ICFeature feature = sesInfo.Cache.Features.GetByID(jobAction_ExecuteAction.FeatureId.Value);

            _logger.Debug("Get ItemIds to execute Ai Template");
            // Only rows the query marks as InFocus are used. With no ids and no query the list is
            // empty and the job returns without writing anything.
            IEnumerable<int> itemIds = getItems(jobAction_ExecuteAction.InputItemIds, jobAction_ExecuteAction.InputItemIdsFromQuery, sesInfo);

            token.ThrowIfCancellationRequested();

            _logger.Debug("Get Template");
            AiValueGenerationTemplate template = sesInfo.DAL.AiValueGenerationTemplates.Get(jobAction_ExecuteAction.TemplateId.Value);
            // A missing template stops the job before any item is touched.
            if (template == null)
            {
                throw new ArgumentException($"TemplateId {jobAction_ExecuteAction.TemplateId} dos not exist.");
            }

            token.ThrowIfCancellationRequested();

            _logger.Debug("Get Ai Integration Settings");

            AiIntegrationSettings aiSettings = sesInfo.Cache.Settings.Get<AiIntegrationSettings>();
            var openAiService = new OpenAiService(aiSettings?.OpenAi);

            token.ThrowIfCancellationRequested();

            _logger.Debug("Update items with Ai value");

            var itemIdsWithTooLongString = new List<int>();
            // Items run one at a time. Cancellation is checked after each generation, before the
            // write, and again after the write.
            foreach (int itemId in itemIds)
            {
                AiIntegrationValueGeneration valueGeneration = new AiIntegrationValueGeneration
                {
                    FeatureId = jobAction_ExecuteAction.FeatureId.Value,
                    ItemId = itemId,
                    PromptFormula = template.PromptFormula,
                    Language = jobAction_ExecuteAction.Language
                };

                AiIntegrationValueGenerationResult result = await AiValueGenerationLogic.ValueGeneration(sesInfo, openAiService, valueGeneration);

                token.ThrowIfCancellationRequested();

                // A true result means the value was truncated to 255 characters before it was
                // stored.
                if (updateSpec(itemId, feature, result.Value, jobAction_ExecuteAction.Language, sesInfo))
                {
                    itemIdsWithTooLongString.Add(itemId);
                }

                token.ThrowIfCancellationRequested();
            }

            if (itemIdsWithTooLongString.Any())
            {
                // The message lists the affected ids joined by commas, for example "12,40". The
                // truncated values have already been written.
                throw new HasTooLongStringException(LOC.TEXT(LOC.Error.TooLongFeatureValue, string.Join(",", itemIdsWithTooLongString)));
            }

            return new List<JobOutputBase>();
        }

        /// <summary>
        /// A non-empty id list replaces any supplied query with one that selects all languages
        /// where id IN the given values. A null query, or one without a root, yields an empty list.
        /// </summary>
        private IEnumerable<int> getItems(IEnumerable<int> itemIds, XDocument query, ISesInfo sesInfo)
        {
            if (itemIds != null && itemIds.Any())
            {
                query = new XDocument(
                    new XElement("Query",
                        new XElement("Select", new XAttribute("languages", "*")),
                        new XElement("From", new XAttribute("id", "*")),
                        new XElement("Where",
                            new XElement("Clause",
                                new XAttribute("id", "id"),
                                new XAttribute("operator", "IN"),
                                itemIds.Select(id => new XElement("Value", id))))));
            }

            if (query?.Root != null)
            {
                return sesInfo.DAL.Table.ExecuteQuery(new PXmlQuery(query))
                     .Rows
                     .Where(r => r.InFocus)
                     .Select(r => r.ItemID);
            }

            return new List<int>();
        }

        /// <summary>
        /// Line endings are normalized before the length is measured. A 300-character value for a
        /// String feature is cut to its first 255 characters and the method returns true; other
        /// data types are never truncated.
        /// </summary>
        private bool updateSpec(int itemId, ICFeature feature, string value, string language, ISesInfo sesInfo)
        {
            bool tooLongString = false;

            value = StringHelper.NormalizeLineEndings(value);

            if (feature.DataType == DataType.String && value.Length > 255)
            {
                _logger.Warning($"The feature {feature.Name} van only have a value length of {255}. The value length is {value.Length}");
                value = value.Substring(0, 255);
                tooLongString = true;
            }

            // Sets the feature element, tagged with the job's language, to the value for the
            // single item whose id equals itemId.
            var spec = new XDocument(
                new XElement("Query",
                    new XElement("Update",
                        new XElement("Item",
                            new XElement(feature.Name,
                                new XAttribute("language", language),
                                value))),
                    new XElement("From", new XAttribute("id", "*")),
                    new XElement("Where",
                        new XElement("Clause",
                            new XAttribute("id", "id"),
                            new XAttribute("operator", "="),
                            new XAttribute("value", itemId)))));

            sesInfo.DAL.Table.ExecuteQuery(new PXmlQuery(spec));

            return tooLongString;
        }
    }

    /// <summary>
    /// Carries the localized list of items whose values were truncated, so the job fails with that
    /// message.
    /// </summary>
    public class HasTooLongStringException : PException
    {
        public HasTooLongStringException(string message) : base(message) { }
    }
}
