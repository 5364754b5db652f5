/*
 * Runs a background loop that emails users about unprocessed mentions and records a status for
 * each mention in the mentions store. Start, Cancel and Wait follow the same pattern as the
 * maintenance task: one token, created in the constructor, is shared by the loop check and every
 * delay. Each pass reads the notification settings from the cache. The async processMentions
 * resolves the SMTP connection and web client URL, and the synchronous overload handles each
 * mention on its own. processMention then renders a template and sends the mail, using getItemName
 * for the item's display text.
 */
using Renraro.Actions;
using Renraro.Api;
using Renraro.Api.Filtering;
using Renraro.Api.Queries;
using Renraro.Jobs;
using Renraro.JobsUtil;
using Renraro.MailTemplateHandling;
using Renraro.MailTemplateHandling.Model;
using Renraro.Model;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Renraro.ApplicationServer
{
    public class NotificationMentionsTask
    {
        readonly IJobLogProxy applicationServerLog;
        readonly INotificationMentionsDb _notificationMentionsDb;
        readonly IUsersDB _usersDb;
        readonly ICache _cache;
        readonly ITable _table;
        readonly ISupplierPortalMailTemplateDb _mailTemplatesDb;
        Task task;
        CancellationTokenSource cancellationTokenSource;
        CancellationToken token;
        private enum SilenceKind
        {
            Silenced,
            Log
        }

        public NotificationMentionsTask(IJobLogProxy applicationServerLog, INotificationMentionsDb notificationMentionsDb, IUsersDB usersDb, ICache cache, ITable table, ISupplierPortalMailTemplateDb mailTemplatesDb)
        {
            _cache = cache;
            _table = table;
            _mailTemplatesDb = mailTemplatesDb;
            this.applicationServerLog = applicationServerLog;
            _notificationMentionsDb = notificationMentionsDb;
            _usersDb = usersDb;
            cancellationTokenSource = new CancellationTokenSource();
            token = cancellationTokenSource.Token;
        }

        public void Start()
        {
            // Unwrap yields a task that ends only with the whole doWork loop; if the token is
            // already cancelled, the delegate never runs.
            task = Task.Factory.StartNew(() => doWork(), token, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();
        }

        public void Cancel()
        {
            // Any exception raised by Cancel is swallowed.
            try
            {
                cancellationTokenSource.Cancel();
            }
            catch
            {
                // Do nothing...
            }
        }

        public void Wait()
        {
            // Completes once the task ends in any state, so Wait never rethrows the loop's fault
            // or cancellation.
            Task.WhenAny(task).GetAwaiter().GetResult();
        }

        async Task doWork()
        {
            try
            {
                doLog(LogLevel.Info, LogMessageKind.BCKG_NotificationMentionsTaskStarted, "Notification Task started");

                while (true)
                {
                    // Settings are read again on every pass, before the cancellation check, so
                    // changes in the cache apply from the next pass on.
                    var notificationSettings = _cache.Settings.Get<NotificationSettings>();
                    token.ThrowIfCancellationRequested();
                    await processMentions(notificationSettings);
                    await Task.Delay(ApplicationServerConstants.TimeBetweenMainTaskIteration, token);
                }
            }
            catch (Exception ex) when (ex is OperationCanceledException || ex is TaskCanceledException)
            {
                doLog(LogLevel.Info, LogMessageKind.BCKG_NotificationMentionsTaskEnded, "Notification Mention Task ended");
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Error, LogMessageKind.BCKG_NotificationMentionsTaskEndedWithError, "Notification Mention Task ended with an exception: '" + ex.Message + "'", "Stack Trace: " + ex.StackTrace);
            }
        }

        async Task processMentions(NotificationSettings notificationSettings)
        {
            try
            {
                var unprocessedItemMentions = _notificationMentionsDb.GetAllUnprocessedItemMentions();
                // Settings and the SMTP connection are checked only when at least one unprocessed
                // mention exists.
                if (unprocessedItemMentions.Any())
                {
                    if (notificationSettings?.SmtpServerId == null)
                    {
                        doLog(LogLevel.Error, LogMessageKind.BCKG_NotificationMentionsTaskEndedWithError, "SMTP server connection is invalid. Remote connection is not configured.");
                        // No mention status is written on this path, and this wait adds to the
                        // main delay in doWork, so such a pass takes TimeBetweenSettingsRefresh
                        // plus TimeBetweenMainTaskIteration. A Cancel during this wait raises
                        // TaskCanceledException, which the catch below logs as an error before
                        // doWork ends at its next delay.
                        await Task.Delay(ApplicationServerConstants.TimeBetweenSettingsRefresh, token);
                        return;
                    }

                    if (!_cache.RemoteConnections.TryGetValue(notificationSettings.SmtpServerId.Value, out var smtpConnection))
                    {
                        doLog(LogLevel.Error, LogMessageKind.BCKG_NotificationMentionsTaskEndedWithError, string.Format("SMTP server connection is invalid. The remote connection '{0}' cannot be found.", notificationSettings.SmtpServerId.Value));
                        await Task.Delay(ApplicationServerConstants.TimeBetweenSettingsRefresh, token);
                        return;
                    }

                    var mailClient = new ActSmtpClient(smtpConnection.ConnectionInfo);

                    // Calls the synchronous overload, which runs to completion before this method
                    // returns; the link base for the mail is the supplier portal's web client URL
                    // from the cache.
                    processMentions(unprocessedItemMentions, mailClient, _cache.SupplierPortal.Get().WebClientUrl);
                }
            }
            catch (Exception ex)
            {
                // Failures while fetching mentions or resolving the connection land here, and the
                // loop goes on with its next pass.
                doLog(LogLevel.Error, LogMessageKind.BCKG_NotificationMentionsTaskEndedWithError, "Notification Mention Task ended with an exception: '" + ex.Message + "'", "Stack Trace: " + ex.StackTrace);
            }
        }

        internal void processMentions(IEnumerable<NotificationMention> unprocessedItemMentions, IActSmtpClient mailClient, string webClientUrl)
        {
            // Statuses per mention: NoUser when the user lookup returns null,
            // DisabledInUserSettings when the user has email notification turned off, Sent after a
            // send, and Failed when any step throws. A failure affects only that mention and the
            // loop moves on.
            foreach (var unprocessedItemMention in unprocessedItemMentions)
            {
                try
                {
                    var user = _usersDb.GetUser(unprocessedItemMention.UserId);
                    if (user != null)
                    {
                        if (user.ClientSettings.GeneralClientSettings.SendEmailNotification)
                        {
                            processMention(unprocessedItemMention, mailClient, user, webClientUrl);

                            // Written only after the send returns; if this update throws, the
                            // catch marks the already sent mention Failed.
                            _notificationMentionsDb.UpdateEmailStatus(unprocessedItemMention.Id.Value, NotificationMentionEmailStatus.Sent);

                            doLog(LogLevel.Debug, LogMessageKind.BCKG_NotificationMentionsTaskMailSuccessful, "Notification Mention mail sent successful");
                        }
                        else
                        {
                            _notificationMentionsDb.UpdateEmailStatus(unprocessedItemMention.Id.Value, NotificationMentionEmailStatus.DisabledInUserSettings);

                            doLog(LogLevel.Debug, LogMessageKind.BCKG_NotificationMentionsTaskMailSuccessful, "Notification Mention mail not sent - UserId " + unprocessedItemMention.UserId + " are not set to receive emails.");
                        }
                    }
                    else
                    {
                        _notificationMentionsDb.UpdateEmailStatus(unprocessedItemMention.Id.Value, NotificationMentionEmailStatus.NoUser);

                        doLog(LogLevel.Debug, LogMessageKind.BCKG_NotificationMentionsTaskMailSuccessful, "Notification Mention mail not sent - UserId " + unprocessedItemMention.UserId + " does not exist.");
                    }
                }
                catch (Exception ex)
                {
                    _notificationMentionsDb.UpdateEmailStatus(unprocessedItemMention.Id.Value, NotificationMentionEmailStatus.Failed);

                    doLog(LogLevel.Error, LogMessageKind.BCKG_NotificationMentionsTaskMailErrored, "Notification Mention mail send unsuccessful and ended with an exception: '" + ex.Message + "'", "Stack Trace: " + ex.StackTrace);
                }
            }
        }

        private void processMention(NotificationMention unprocessedItemMention, IActSmtpClient mailClient, UserExtended user, string webClientUrl)
        {
            // The template language follows the sender's interface culture, not the recipient's; a
            // null sender throws here and the caller marks the mention Failed.
            var senderUser = _usersDb.GetUser(unprocessedItemMention.CommentUserId);
            var mailTemplateFromDb = _mailTemplatesDb.GetMailTemplateByMailTemplateKindAndLanguage(MailTemplateKind.Notification_NewMention, senderUser.InterfaceLanguage.Culture);
            MailTemplate mailTemplate;
            if (mailTemplateFromDb != null)
            {
                mailTemplate = mailTemplateFromDb.MailTemplate;
            }
            else
            {
                // With no stored template for that kind and culture, the built-in default is used
                // with FallbackKind.None.
                mailTemplate = MailTemplateDefaults.GetDefaultMailTemplate(MailTemplateKind.Notification_NewMention, senderUser.InterfaceLanguage.Culture, FallbackKind.None);
            }

            var featureName = "";
            var itemName = "";

            if (unprocessedItemMention.BaseFeatureId.HasValue)
            {
                // The feature caption is taken in the recipient's data language and falls back to
                // "Item" when the feature is not found in the cache.
                featureName = _cache.Features.GetByID(unprocessedItemMention.BaseFeatureId.Value)?.GetCaptionOrFeatureName(user.DataLanguage) ?? "Item";
                itemName = getItemName(unprocessedItemMention, user);
            }

            var mentionMailTemplateModel = new MentionMailTemplateModel(unprocessedItemMention.Id.Value, unprocessedItemMention.BaseFeatureId.Value, featureName, unprocessedItemMention.ItemId.Value, itemName, user.Name, senderUser.Name, unprocessedItemMention.CommentText, webClientUrl);

            // Rendering fills the HTML body and subject from the model, and both are then sent to
            // the recipient's address.
            MailTemplateUtil.RenderTemplate(mailTemplate, mentionMailTemplateModel, out var bodyHTML, out var subject);

            mailClient.Client.SendEmail(user.Email, bodyHTML, subject, true);
        }

        private string getItemName(NotificationMention unprocessedItemMention, UserExtended user)
        {
            // Builds an XML query that selects the mention's feature in the recipient's data
            // language from "*", filtered on id equal to the mention's ItemId.
            var xDocument = new XDocument(
                new XElement("Query",
                    new XElement("Select",
                        new XAttribute("languages", user.DataLanguage),
                        new XElement("Feature", new XAttribute("id", unprocessedItemMention.BaseFeatureId.Value))
                    ),
                    new XElement("From", new XAttribute("id", "*")),
                    new XElement("Where",
                        new XElement("Clause",
                            new XAttribute("id", "id"),
                            new XAttribute("operator", "="),
                            new XAttribute("value", unprocessedItemMention.ItemId.Value)

                        )
                    )
                )
            );

            var ptable = _table.ExecuteQuery(new PXmlQuery(xDocument));
            // The ItemId text is the fallback: for ItemId 42 the name stays "42" unless the query
            // returns a table with at least one column and a row marked InFocus, in which case
            // that row's display value for the first column, in the recipient's data language, is
            // used.
            var itemName = unprocessedItemMention.ItemId.Value.ToString();
            var row = ptable?.Rows.FirstOrDefault(r => r.InFocus);

            if (ptable != null && ptable.Columns.Any() && row != null)
            {
                itemName = row.GetDisplayValue(ptable.Columns.First(), user.DataLanguage).ToString();
            }

            return itemName;
        }

        void doLog(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null, SilenceKind silenceKind = SilenceKind.Log)
        {
            if (silenceKind == SilenceKind.Log)
            {
                // Writes through the same LogFromMaintenanceTask entry point as the maintenance
                // task unless the message is silenced.
                applicationServerLog.LogFromMaintenanceTask(logLevel, logMessageKind, message, details);
            }
        }
    }
}
