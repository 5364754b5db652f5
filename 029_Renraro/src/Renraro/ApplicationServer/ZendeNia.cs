/*
 * Starts and stops the server's three parts from static methods and routes the application
 * server's log entries to Serilog. Start logs the version and renews the license if it has expired
 * before anything else starts. It then starts the application server with HandleOnLogEntry as its
 * callback, followed by the scheduler and the actions queue. Stop shuts them down in the same
 * order, using the instances kept in the static properties.
 */
using Serilog;
using Renraro.Jobs;
using Renraro.JobsUtil;
using Renraro.Logging;
using System.Diagnostics;
using Renraro.Api;
using Pims.Dal;
using Renraro.Actions;
using Renraro.Actions.Logging;
using Renraro.ActionsQueue;
using Renraro.Model;
using System.ComponentModel.Design;
using Renraro.Assets;
using DevExpress.Data.Filtering;
using ElnoDex;

namespace Renraro.ApplicationServer
{
    public class ZendeNia
    {
        static ILogger _logger = LoggerFactory.Instance.CreateLogger<ZendeNia>();

        public static ApplicationServer ApplicationServer { get; private set; }
        
        public static ElnoDex.Scheduler Scheduler { get; private set; }
        
        public static ActionsQueue.ActionsQueue ActionsQueue { get; private set; }
        
        public static void Start()
        {
            _logger.Information($"Renraro Application Server v. {Pims.APP.NamedVersion}");

            _logger.Information("Verifying license");
            ApplicationServerStartStopHelper.RenewLicenseIfExpired();
            _logger.Information("License successfully verified");
            
            ApplicationServer = ApplicationServerStartStopHelper.Start(HandleOnLogEntry);
            Scheduler = ElnoDexStartStop.Start();
            ActionsQueue = ActionsQueueStartStopHelper.Start();
        }

        public static void Stop()
        {
            ApplicationServerStartStopHelper.Stop(ApplicationServer);
            ElnoDexStartStop.Stop(Scheduler);
            ActionsQueueStartStopHelper.Stop(ActionsQueue);
        }
        
        /// <summary>
        /// Chooses the Serilog level from the entry's own LogLevel, not the logLevel parameter;
        /// Info and any unlisted level go to Information. An entry with message "Log Flush
        /// completed", kind BCKG_LogFlushEnded and null details becomes "Log Flush completed (kind:
        /// BCKG_LogFlushEnded). ", since null interpolates as empty.
        /// </summary>
        static void HandleOnLogEntry(JobLogEntry jobLogEntry, LogLevel logLevel)
        {
            var message = $"{jobLogEntry.Message} (kind: {jobLogEntry.LogMessageKind}). {jobLogEntry.Details}";

            switch (jobLogEntry.LogLevel)
            {
                case LogLevel.Debug:
                    _logger.Debug(message);
                    break;
                case LogLevel.Warning:
                    _logger.Warning(message);
                    break;
                case LogLevel.Error:
                    _logger.Error(message);
                    break;
                default:
                    _logger.Information(message);
                    break;
            }
        }
    }
}
