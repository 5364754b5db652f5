/*
 * Registers a scheduled job whose Execute hands the work to FileListJobBase.Execute and returns
 * its string.
 */
using EPiServer.PlugIn;

namespace QuasaRo.EPiServer5.Scheduler {
  [ScheduledPlugIn(DisplayName = "QuasaRo_FileListJob", Description = "", LanguagePath = "/ImageStoreEPi/Scheduler/QuasaRo_FileListJob")]
  public class FileListJob {
    public static string Execute() {
      return ImageStoreNET.Scheduler.FileListJobBase.Execute();
    }
  }
}
