/*
 * Sends multi-factor sign-in codes by email on a long-running background loop, but only if
 * multi-factor authentication is enabled for the client or the supplier portal. Each pass builds
 * an SMTP client from the settings and the cached remote connections. It then gives each pending
 * entry a code, emails the code in the entry's language, and stores the entry back with a sent or
 * send-failed status. The loop waits a fixed interval between passes. Start, Cancel and Wait
 * control it the same way as the main task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MimeKit;
using Renraro.Api;
using Renraro.Jobs;
using Renraro.JobsUtil;
using Renraro.Localization;
using Renraro.Logic;
using Renraro.MailAPI;
using Pims.Dal;
using Pims.Dal.Admin;
using Pims.Dal.MultiFactorAuthentications;

namespace Renraro.ApplicationServer
{
    public class MultiFactorAuthenticationTask
    {
        JobLogProxy _applicationServerLog;

        IMultiFactorAuthentications _multiFactorAuthentications;
        MultiFactorAuthenticationSettings _multiFactorAuthenticationSettings;
        ICache _cache;

        /// <summary>
        /// Assigned only in Start, so Wait depends on Start having run first.
        /// </summary>
        private Task task;

        private CancellationTokenSource cancellationTokenSource;
        private CancellationToken token;

        public MultiFactorAuthenticationTask(
            JobLogProxy applicationServerLog,
            FlushLogEntries flushLogEntries,
            IMultiFactorAuthentications multiFactorAuthentications,
            MultiFactorAuthenticationSettings multiFactorAuthenticationSettings,
            ICache cache)
        {
            _applicationServerLog = applicationServerLog;

            _multiFactorAuthentications = multiFactorAuthentications;
            _multiFactorAuthenticationSettings = multiFactorAuthenticationSettings;
            _cache = cache;

            cancellationTokenSource = new CancellationTokenSource();
            token = cancellationTokenSource.Token;
        }

        public void Start()
        {
            task = Task.Factory.StartNew(
                () => doWork(),
                token,
                TaskCreationOptions.LongRunning,
                TaskScheduler.Default
                ).Unwrap();
        }

        /// <summary>
        /// Any exception from signalling cancellation is ignored. The call does not wait for the
        /// loop to end; Wait does that.
        /// </summary>
        public void Cancel()
        {
            try
            {
                cancellationTokenSource.Cancel();
            }
            catch
            {

            }
        }

        public void Wait()
        {
            Task.WhenAny(task).GetAwaiter().GetResult();
        }

        private async Task doWork()
        {
            // With no settings, or both flags off, the task finishes at once without logging, and
            // Wait returns immediately.
            if (_multiFactorAuthenticationSettings == null
                || (!_multiFactorAuthenticationSettings.UseMultiFactorAuthenticationRenraroClient
                    && !_multiFactorAuthenticationSettings.UseMultiFactorAuthenticationSupplierPortal))
            {
                return;
            }

            try
            {
                doLog(LogLevel.Information, LogMessageKind.Maintenance_TaskStarted, "Maintenance Task started", silenceKind: SilenceKind.Log);

                while (true)
                {
                    // Checked at the top of each pass, so a cancellation during a batch is only
                    // seen after the whole batch has been sent.
                    token.ThrowIfCancellationRequested();

                    try
                    {
                        // The client is built anew on every pass. Any exception here, or one that
                        // escapes the batch, skips the rest of that pass and is logged as an SMTP
                        // settings error.
                        PSmtpClient smtpClient = new PSmtpClient(_multiFactorAuthenticationSettings.GetSmtpConnection(_cache.RemoteConnections));

                        foreach (MultiFactorAuthentication multiFactorAuthentication in _multiFactorAuthentications.GetAllToSend())
                        {
                            // The code is set before sending because the email body reads
                            // SignInCode.Value.
                            multiFactorAuthentication.SetSignInCode();

                            try
                            {
                                smtpClient.SendEmail(multiFactorAuthentication.UserEmail,
                                         LOC.TEXT(multiFactorAuthentication.Language, LOC.ID.MULTI_FACTOR_AUTHENTICATION__SIGN_IN_CODE__EMAIL__SUBJECT),
                                         LOC.TEXT(multiFactorAuthentication.Language, LOC.ID.MULTI_FACTOR_AUTHENTICATION__SIGN_IN_CODE__EMAIL__BODY, multiFactorAuthentication.SignInCode.Value));

                                multiFactorAuthentication.Status = MultiFactorAuthenticationStatus.Send;

                                doLog(LogLevel.Debug, LogMessageKind.Maintenance_MultiFactorAuthentication_Success, "Multifactor Authentication mail send successful", silenceKind: SilenceKind.Log);
                            }
                            catch (Exception ex)
                            {
                                multiFactorAuthentication.Status = MultiFactorAuthenticationStatus.SendFailed;

                                doLog(LogLevel.Error, LogMessageKind.Maintenance_MultiFactorAuthentication_Failed,
                                   "Multifactor Authentication mail send unsuccessful and ended with an exception: '" + ex.Message + "'",
                                   "Stack Trace: " + ex.StackTrace, silenceKind: SilenceKind.Log);
                            }
                            finally
                            {
                                // Saves the status whether or not the send succeeded. If this save
                                // throws, the rest of the batch is skipped until the next pass.
                                _multiFactorAuthentications.Update(multiFactorAuthentication);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        doLog(LogLevel.Error, LogMessageKind.Maintenance_MultiFactorAuthentication_Settings_Failed,
                              "Multifactor Authentication SMTP settings are incorrect or missing", "Stack Trace: " + ex.StackTrace, silenceKind: SilenceKind.Log);
                    }

                    // Cancellation during this wait throws TaskCanceledException, which the first
                    // catch below treats as a normal end.
                    await Task.Delay(ApplicationServerConstants.TimeBetweenMainTaskIteration, token);
                }
            }
            catch (Exception ex) when (ex is OperationCanceledException || ex is TaskCanceledException)
            {
                doLog(LogLevel.Information, LogMessageKind.Maintenance_TaskEnded, "Multifactor Authentication Task ended", silenceKind: SilenceKind.Log);
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Error, LogMessageKind.Maintenance_MultiFactorAuthentication_Settings_Failed,
                    "Multifactor Authentication Task ended with an exception: '" + ex.Message + "'",
                    "Stack Trace: " + ex.StackTrace, silenceKind: SilenceKind.Log);
            }
        }

        /// <summary>
        /// Silenced makes doLog drop the message. Every call in this class passes Log.
        /// </summary>
        private enum SilenceKind
        {
            Silenced,
            Log
        }

        private void doLog(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null, SilenceKind silenceKind = SilenceKind.Log)
        {
            if (silenceKind == SilenceKind.Log)
            {
                _applicationServerLog.LogFromMaintenanceTask(logLevel, logMessageKind, message, details);
            }
        }
    }
}
