/*
 * Sends multi-factor sign-in codes by mail on a long-running background task. It runs only when
 * settings are present and enabled for the client or the supplier portal. It then creates one SMTP
 * client from the settings and, every TimeBetweenMainTaskIteration, fetches the records waiting to
 * be sent. For each record it generates a code, mails it with a subject and body localized to the
 * record's language, and stores the record as Sent or FailedToSend. Start must precede Wait;
 * Cancel signals the token checked at each poll and during the delay.
 */
using System;
using Renraro.Jobs;
using Renraro.JobsUtil;
using System.Threading.Tasks;
using System.Threading;
using Pims.Dal;
using Pims.Dal.Admin;
using Renraro.MailAPI;
using Renraro.Localization;

namespace ZendeNia {

  public class MultiFactorAuthenticationTask {


    private JobLogProxy applicationServerLog;

    private IMultiFactorAuthentications multiFactorAuthentications;
    private MultiFactorAuthenticationSettings multiFactorAuthenticationSettings;

    private Task task = null;
    private CancellationTokenSource cancellationTokenSource = null;
    private CancellationToken token;


    public MultiFactorAuthenticationTask(
      JobLogProxy applicationServerLog,

      FlushLogEntries flushLogEntries,
      IMultiFactorAuthentications multiFactorAuthentications,
      MultiFactorAuthenticationSettings multiFactorAuthenticationSettings
    ) {

      this.applicationServerLog = applicationServerLog;
      this.multiFactorAuthentications = multiFactorAuthentications;
      this.multiFactorAuthenticationSettings = multiFactorAuthenticationSettings;

      this.cancellationTokenSource = new CancellationTokenSource();
      this.token = cancellationTokenSource.Token;
    }

    public void Start() {

      task = Task.Factory.StartNew(async () => { await doWork(); }, token, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();
    }

    /// <summary>
    /// Any exception from signalling is swallowed, so Cancel itself does not throw.
    /// </summary>
    public void Cancel() {

      try {
        cancellationTokenSource.Cancel();
      }
      catch {
      }


    }

    public void Wait() {

      task.Wait();
    }

    /// <summary>
    /// Silenced suppresses an entry in doLog; every call shown here uses the default, Log.
    /// </summary>
    private enum SilenceKind {

      Silenced,
      Log

    }



    private async Task doWork() {

			// With no settings or both flags off, doWork returns at once, so the task completes
			// immediately and Wait does not block.
			if (
					multiFactorAuthenticationSettings == null ||
					(
						!multiFactorAuthenticationSettings.UseMultiFactorAuthenticationRenraroClient &&
						!multiFactorAuthenticationSettings.UseMultiFactorAuthenticationSupplierPortal

					)
			) {
				return;
			}

			try {

				var start = DateTime.UtcNow;
        
        doLog(LogLevel.Info, LogMessageKind.MaintenanceTaskStarted, "Maintenance Task started");

				// One client is created per run and reused for every mail; an error here ends the
				// task through the outer catch.
				var mfaMailClient = new PSmtpClient(multiFactorAuthenticationSettings.SmtpConnectionString);


				var dateTimeNow = DateTime.UtcNow;
				int hourOfDay = JobHelper.GetCurrentUtcHourOfDay();

        while (true) {
					// Checked at the top of each poll, so cancellation ends the loop before
					// another batch is fetched.
					token.ThrowIfCancellationRequested();

					var multiFactorAuthentictions = multiFactorAuthentications.GetAllToSend();

					foreach (Pims.Dal.MultiFactorAuthentications.MultiFactorAuthentication multiFactorAuthentication in multiFactorAuthentictions) {
						// The code must be set before sending because the mail body reads
						// SignInCode.Value. An exception here is outside the inner try and ends
						// the whole task.
						multiFactorAuthentication.SetSignInCode();

						try {

							mfaMailClient.SendEmail(
                multiFactorAuthentication.UserEmail, 
                LOC.TEXT(multiFactorAuthentication.Language, LOC.ID.SupplierPortalMfaMail), 
                LOC.TEXT(multiFactorAuthentication.Language, LOC.ID.SupplierPortalMfaMailBody, multiFactorAuthentication.SignInCode.Value)
              );

							multiFactorAuthentication.Status = Pims.Dal.MultiFactorAuthentications.MultiFactorAuthenticationStatus.Sent;

              doLog(LogLevel.Debug, LogMessageKind.MultiFactorAuthenticationSendSuccess, "Multifactor Authentication mail send successful");

						} catch (Exception ex) {

							multiFactorAuthentication.Status = Pims.Dal.MultiFactorAuthentications.MultiFactorAuthenticationStatus.FailedToSend;
							doLog(
								LogLevel.Error,
								LogMessageKind.MultiFactorAuthenticationSendUNSuccess,
								"Multifactor Authentication mail send unsuccessful and ended with an exception: '" + ex.Message + "'",
								"Stack Trace: " + ex.StackTrace);

						} finally {
							// The record is stored whether or not sending succeeded, so a failed
							// send is not picked up again as pending. An exception thrown here
							// is logged and the loop carries on with the next request.
							try {
								multiFactorAuthentications.Update(multiFactorAuthentication);
							} catch (Exception updateEx) {
								doLog(
									LogLevel.Error,
									LogMessageKind.MultiFactorAuthenticationSendUNSuccess,
									"Multifactor Authentication status could not be stored: '" + updateEx.Message + "'",
									"Stack Trace: " + updateEx.StackTrace);
							}
						}		
					}

          // Fixed 500 ms pause between polls; the token makes it throw on cancellation, ending the
          // loop through the catch below.
          await Task.Delay(ApplicationServerConstants.TimeBetweenMainTaskIteration, token);

        }
      } 
			catch (Exception ex) when (ex is OperationCanceledException ||  ex is TaskCanceledException) {
        
        //we got a cancellation
        doLog(LogLevel.Info, LogMessageKind.MultiFactorAuthenticationCanceled, "Multifactor Authentication Task ended");

      } 
			catch (Exception ex) {
        // Any other exception, for example from GetAllToSend, ends the task for good after being
        // logged.
        doLog(
          LogLevel.Error,
          LogMessageKind.MultiFactorAuthenticationCancelEndedWithException,
          "Multifactor Authentication Task ended with an exception: '" + ex.Message + "'",
          "Stack Trace: " + ex.StackTrace);

      }

    }

    /// <summary>
    /// Entries go through the proxy's LogFromMaintenanceTask unless silenced.
    /// </summary>
    private void doLog(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null, SilenceKind silenceKind = SilenceKind.Log)
    {

      if(silenceKind == SilenceKind.Log)
      {
        applicationServerLog.LogFromMaintenanceTask(logLevel, logMessageKind, message, details);
      }
      
    }



  }
}
