using System;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Data;
using Pims;

using LogLevel = Renraro.Scheduling.LogLevel;
using LogMessageKind = Renraro.Scheduling.LogMessageKind;

namespace ElnoDex.WorkerTasks
{
    /// <summary>
    /// Renews the licence; each failure kind is logged with its own message kind and then rethrown
    /// so the task counts as failed.
    /// </summary>
    internal class WorkerTask_System_UpdateLicense
    {
        public static async Task DoWorkAsync(CancellationToken cancellationToken, Action<LogLevel, 
		    LogMessageKind, string, string> doLog)
        {
            try
            {
                IRenraroConnectionStringSettings connectionString = ConnectionHelper.GetConnectionString();

                try
                {
                    doLog(LogLevel.Debug, LogMessageKind.LicenseUpdate, $"Connecting to database", null);
                    // Creating a session checks the licence, so failures other than expiry stop
                    // the renewal here.
                    SesInfoFactory.CreateSesInfo(connectionString);
                }
                catch (PLicenseIsExpiredException)
                {
                    // We catch LicenseExpiredException since a ses object with an expired license is exactly what we would expect.
                    // Exceptions such as SQLExceptions will not be handled and therefore cause this method stop
                    // LicenseExpiredException in the Scheduler is an excepted situation - it is ok to build without license - we want to download a new one
                }
                // Log output from the renewal goes through doLog under LicenseUpdateLog.
                var logger = new SchedulerLogger<WorkerTask_System_UpdateLicense>(LogMessageKind.LicenseUpdateLog, doLog);
                await LicenseValidationHelper.RenewLicense(connectionString, cancellationToken, logger);
            }
            catch (ArgumentException argException) // From DecodeLicense if license is corrupt
            {
                doLog(LogLevel.Warn, LogMessageKind.LicenseWarning, $"Could not update license - {argException.Message}", argException.ToString());
                throw;
            }
            catch (System.Net.Http.HttpRequestException rqException)
            {
                doLog(LogLevel.Warn, LogMessageKind.LicenseDownloadWarning, $"Could not download license - {rqException.Message}", rqException.ToString());
                throw;
            }
            catch (PLicenseException licException) // Other license validation errors
            {
                doLog(LogLevel.Warn, LogMessageKind.LicenseInvalidWarning, $"License is not valid - {licException.Message}", licException.ToString());
                throw;
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Error, LogMessageKind.LicenseError, $"Could not update license - {ex.Message}", ex.ToString());
                throw;
            }
        }
    }
}
