/*
 * Registers a scheduled EPiServer job whose static Execute calls
 * UserAndGroupSynchronizerJobBase.Execute and returns its string result unchanged.
 */
using EPiServer.PlugIn;
using ImageStoreNET.Scheduler;
namespace QuasaRo.EPiServer5.Scheduler {
    [ScheduledPlugIn(
        DisplayName = "QuasaRo_UserGroupSynchronization", 
        Description = "Checks the QuasaRo system for referenses to users that has been removed",
        LanguagePath = "/ImageStoreEPi/Scheduler/QuasaRo_UserGroupSynchronization")]
    class UserAndGroupSynchronizerJob {
        public static string Execute() {
            return UserAndGroupSynchronizerJobBase.Execute();
        }
    }
}
