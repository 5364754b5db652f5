/*
 * A scheduled job whose Execute delegates to CleanupJobBase.Execute and returns that method's
 * result string.
 */
using ImageStoreNET.Scheduler;
using EPiServer.PlugIn;

namespace QuasaRo.EPiServer5.Scheduler
{
    [ScheduledPlugIn(LanguagePath = "/ImageStoreEPi/Scheduler/QuasaRo_CleanUpJob", DisplayName = "QuasaRo_CleanupJob", Description = "Clean up files in QuasaRo")]
    internal class CleanupJob
    {
        public static string Execute()
        {
            return CleanupJobBase.Execute();
        }
    }
}
