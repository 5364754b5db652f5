/*
 * Runs a long-lived background loop that emails users who were mentioned in comments. Supplier
 * portal settings are fetched once when the loop starts. On each pass, after the delay, a
 * configured SMTP server id is looked up in the cache's remote connections, a client is built, and
 * every unprocessed mention is handled in turn. Each mention is given an email status, and sent
 * mails are rendered from a stored or default mention template. An error in one pass is logged and
 * the next pass tries again.
 */
using Renraro.Actions;
using Renraro.JobsUtil;
using Renraro.MailTemplateHandling;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Renraro.Jobs;
using Renraro.Lib.Exceptions;
using Renraro.MailTemplateHandling.Model;
using Renraro.Model;
using Renraro.Api;

namespace ZendeNia {
    public class NotificationMentionsTask {
        #region Declarations

        /// <summary>
        /// Log writes through the log proxy; Silenced drops the message. Every call in this class
        /// passes Log.
        /// </summary>
        private enum SilenceKind {
            Silenced,
            Log
        }

        private readonly JobLogProxy applicationServerLog;        
        /// <summary>
        /// Supplies users, features, remote connections and the supplier portal web client URL.
        /// </summary>
        private readonly ICache _cache;
        
        private readonly ITable _table;
        private readonly INotificationCommentsDb _notificationDb;
        private readonly INotificationMentionsDb _notificationMentionsDb;
        private readonly SupplierPortalDb _supplierPortalDb;
        private readonly SupplierPortalMailTemplateDb _mailTemplatesDb;

        private Task task;
        private CancellationTokenSource cancellationTokenSource;
        private CancellationToken token;

        #endregion
        #region public

        /// <summary>
        /// Only stores the collaborators and creates the cancellation source; nothing runs until
        /// Start.
        /// </summary>
        public NotificationMentionsTask(
                JobLogProxy applicationServerLog,
                FlushLogEntries flushLogEntries,
                INotificationCommentsDb notificationDb,
                INotificationMentionsDb notificationMentionsDb,
                SupplierPortalDb supplierPortalDb,
                ICache cache,
                ITable table,
                SupplierPortalMailTemplateDb mailTemplatesDb
            ) {

            _cache = cache;
            _table= table;
            _mailTemplatesDb = mailTemplatesDb;
            this.applicationServerLog = applicationServerLog;           
            _notificationDb = notificationDb;
            _notificationMentionsDb = notificationMentionsDb;
            _supplierPortalDb = supplierPortalDb;
            this.cancellationTokenSource = new CancellationTokenSource();
            this.token = cancellationTokenSource.Token;
        }

        /// <summary>
        /// StartNew with an async lambda returns a Task&lt;Task&gt;; it is unwrapped so the stored
        /// task completes when the loop ends.
        /// </summary>
        public void Start() {
            task = Task.Factory.StartNew(
                async () => await doWork(),
            token, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();
        }

        /// <summary>
        /// Swallows any exception from Cancel; the loop stops at its next token check or during its
        /// delay.
        /// </summary>
        public void Cancel() {
            try {
                cancellationTokenSource.Cancel();
            } catch {
                // ignored
            }
        }

   

        /// <summary>
        /// Blocks until the loop has ended. doWork catches exceptions from its work, so Wait throws
        /// only if the task was canceled before doWork began.
        /// </summary>
        public void Wait() {
            task.Wait();
        }

        #endregion
        #region private

        private async Task doWork() {
            try {
                var started = DateTime.UtcNow;
                doLog(LogLevel.Information, LogMessageKind.ApplicationServer_MaintenanceTask_Started, "Maintenance Task started", silenceKind: SilenceKind.Log);

                // Called only once, before the loop; every pass reads SmtpServerId from this same
                // object.
                var supperPortalDb = _supplierPortalDb.GetOrCreate(featureProvider: _cache.Features,creator: "");

                DateTime lastIterationUtc = DateTime.UtcNow;

                var currentHour = JobHelper.GetCurrentUtcHourOfDay();

                while (true) {
                    token.ThrowIfCancellationRequested();
                  
                    // The delay comes before the work, so the first mails go out one
                    // TimeBetweenMainTaskIteration after Start. It sits outside the inner try, so
                    // its cancellation exception ends the loop instead of being logged as an
                    // error.
                    await Task.Delay(ApplicationServerConstants.TimeBetweenMainTaskIteration, token);

                    try {                        
                        // With no SMTP server id the pass does nothing, and no mention's status is
                        // touched.
                        if (supperPortalDb.SmtpServerId.HasValue)
                        {
                            ICRemoteConnection remoteConnection;

                            if (!_cache.RemoteConnections.TryGetValue(supperPortalDb.SmtpServerId.Value, out remoteConnection))
                                throw new InvalidConfigurationException($"The remote connection '{supperPortalDb.SmtpServerId.Value}' cannot be found.");

                            var mailClient = new ActSmtpClient(remoteConnection.ConnectionInfo);

                            // The web client URL is read from the cache on every pass and goes
                            // into each mail's template model.
                            processMentions(mailClient,_cache.SupplierPortal.Get().WebClientUrl);
                        }
                        
                    } catch (Exception exception) {
                        doLog(LogLevel.Error, LogMessageKind.ApplicationServer_NotificationMentionMailTask_FailedWithError, $"Notification Mention Task ended with an exception: '{exception.Message}'", "Stack Trace: " + exception.StackTrace, SilenceKind.Log);
                    }
                }
            } catch (Exception exception) when ((exception is OperationCanceledException || exception is TaskCanceledException)) {
                doLog(LogLevel.Information, LogMessageKind.ApplicationServer_NotificationMentionMailTask_Stopped, "Notification Mention Authentication Task ended", silenceKind: SilenceKind.Log);
            } catch (Exception exception) {
                doLog(LogLevel.Error, LogMessageKind.ApplicationServer_NotificationMentionMailTask_FailedWithError, $"Notification Mention Task ended with an exception: '{exception.Message}'", "Stack Trace: " + exception.StackTrace, SilenceKind.Log);
            }
        }

        /// <summary>
        /// Handles each mention on its own. A user missing from the cache gets NonExistinUser, and
        /// a user whose client settings turn off email notifications gets
        /// UserNotificationSettingDoesNotAllowNotificationMail. Otherwise the mail is sent and the
        /// status set to Processed. Any exception for one mention sets FailedWithSystemError and
        /// moves on.
        /// </summary>
        private void processMentions(ActSmtpClient mailClient, string webClientUrl) {
          
            var unprocessedItemMentions = _notificationMentionsDb.GetAllUnprocessedItemMentions();
            foreach (var unprocessedItemMention in unprocessedItemMentions)
            {
                try
                {
                    var user = _cache.Users.Get(unprocessedItemMention.UserId);
                    if (user != null) {
                        if (user.ClientSettings.GeneralClientSettings.SendEmailNotification) {
                            processMention(unprocessedItemMention, mailClient, user,webClientUrl);
                            // Set only after processMention returns, so a failed send falls to the
                            // catch and is recorded as FailedWithSystemError instead.
                            _notificationMentionsDb.UpdateEmailStatus(
                                unprocessedItemMention.Id.Value,
                                NotificationMentionEmailStatus.Processed
                            );
                            doLog(LogLevel.Debug, LogMessageKind.ApplicationServer_NotificationMentionMailTask_MentionMailSendSuccessfull, "Notification Mention mail sent successful", silenceKind: SilenceKind.Log);
                        } else {
                            _notificationMentionsDb.UpdateEmailStatus(
                                unprocessedItemMention.Id.Value,
                                 NotificationMentionEmailStatus.UserNotificationSettingDoesNotAllowNotificationMail
                            );
                            doLog(LogLevel.Debug, LogMessageKind.ApplicationServer_NotificationMentionMailTask_MentionMailSendSuccessfull, "Notification Mention mail not sent - UserId " + unprocessedItemMention.UserId + " are not set to receive emails.", silenceKind: SilenceKind.Log);
                        }
                    } else {
                        _notificationMentionsDb.UpdateEmailStatus(
                                unprocessedItemMention.Id.Value,
                                NotificationMentionEmailStatus.NonExistinUser
                            );
                        doLog(LogLevel.Debug, LogMessageKind.ApplicationServer_NotificationMentionMailTask_MentionMailSendSuccessfull, "Notification Mention mail not sent - UserId " + unprocessedItemMention.UserId + " does not exist.", silenceKind: SilenceKind.Log);
                    }
                }
                catch (Exception exception)
                {                    
                    // If this update itself throws, the exception leaves processMentions. The
                    // remaining mentions are not handled in this pass, and doWork's inner catch
                    // logs the error.
                    _notificationMentionsDb.UpdateEmailStatus(
                                unprocessedItemMention.Id.Value,
                                NotificationMentionEmailStatus.FailedWithSystemError
                    );
                    doLog(LogLevel.Error, LogMessageKind.ApplicationServer_NotificationMentionMailTask_MentionMailSendFailedWithError, $"Notification Mention mail send unsuccessful and ended with an exception: '{exception.Message}'", "Stack Trace: " + exception.StackTrace, SilenceKind.Log);
                }

            }
        }

        /// <summary>
        /// Builds and sends one HTML mail to the mentioned user. The template is looked up for the
        /// comment author's interface culture and falls back to the default when none is stored;
        /// captions and the item name use the recipient's languages. If Get returns null for the
        /// author, the dereference below throws, which processMentions records as
        /// FailedWithSystemError.
        /// </summary>
        private void processMention(NotificationMention unprocessedItemMention, ActSmtpClient mailClient, UserExtended user, string webClientUrl) {
            var authorUser = _cache.Users.Get(unprocessedItemMention.CommentUserId);

            var mailTemplate = _mailTemplatesDb.GetMailTemplateByMailTemplateKindAndLanguage(MailTemplateKind.MentionNotification, authorUser.InterfaceLanguage.Culture)?.MailTemplate ??
                MailTemplateDefaults.GetDefaultMailTemplate(MailTemplateKind.MentionNotification, authorUser.InterfaceLanguage.Culture);

            string featureCaption = "";
            string itemName = "";
            if (unprocessedItemMention.BaseFeatureId.HasValue) {
                // Falls back to the literal caption "Item" when the feature id is not in the
                // cache.
                featureCaption = _cache.Features.GetByID(unprocessedItemMention.BaseFeatureId.Value)?.GetCaptionOrFeatureName(user.InterfaceLanguage.Culture, user.DataLanguage) ?? "Item";
                itemName = getItemName(unprocessedItemMention, user);
            }

            var mailTemplateModel = new MentionMailTemplateModel(
                unprocessedItemMention.Id.Value,
                unprocessedItemMention.BaseFeatureId.Value,
                featureCaption,
                unprocessedItemMention.ItemId.Value,
                itemName,
                user.Name,
                authorUser.Name,
                unprocessedItemMention.CommentText,
                webClientUrl
            );           

            string subject, body;
            MailTemplateUtil.RenderTemplate(mailTemplate, mailTemplateModel, out subject, out body);

            mailClient.Client.SendEmail(user.Email, subject, body, isBodyHtml:true);
        }

        /// <summary>
        /// Finds the item's display caption with a one-item XML query, run through ExecuteQuery
        /// with SecurityHandling.Disable. The query selects the mention's feature in the user's
        /// data language, uses a From id of "*", and filters with a clause where id equals the item
        /// id.
        /// </summary>
        private string getItemName(NotificationMention unprocessedItemMention, UserExtended user) {
            var extendQuery = new XDocument(
                new XElement("Query",
                    new XElement("Select",
                        new XAttribute("languages", user.DataLanguage),
                        new XElement("Feature", new XAttribute("id", unprocessedItemMention.BaseFeatureId.Value))),
                    new XElement("From", new XAttribute("id", "*")),
                    new XElement("Where",
                        new XElement("Clause",
                            new XAttribute("id", "id"),
                            new XAttribute("operator", "="),
                            new XAttribute("value", unprocessedItemMention.ItemId.Value)))));

            var table = _table.ExecuteQuery(new PXmlQuery(extendQuery), SecurityHandling.Disable);
            // Default caption is the item id as text: item 42 yields "42" when the query returns
            // no columns or no row in focus.
            string itemCaption = unprocessedItemMention.ItemId.Value.ToString();
            PRow currentRow = table.Rows.FirstOrDefault(r => r.InFocus);
            if (table.Columns.Any() && currentRow != null)
            {
                // Otherwise the display value of the in-focus row's first column, in the user's
                // data language, is used.
                itemCaption = currentRow.GetDisplayValue(table.Columns.First(), user.DataLanguage).ToString();
            }

            return itemCaption;
        }

        private void doLog(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null, SilenceKind silenceKind = SilenceKind.Log) {
            if (silenceKind == SilenceKind.Log)
                applicationServerLog.LogFromMaintenanceTask(logLevel, logMessageKind, message, details);
        }
        #endregion
    }
}
