using System.Resources;
using System.Web;
using System.Web.UI;
using EPiServer.Configuration;
using EPiServer.Core;
using EPiServer.PlugIn;
using EPiServer.Security;
using EPiServer.Web.WebControls;

namespace QuasaRo.EPiServer5.Scheduler
{
    /// <summary>
    /// A scheduled EPiServer job to be run by the EPiServer Scheduler
    /// 
    /// Process open and unprocessed orders
    /// </summary>
    [EPiServer.PlugIn.ScheduledPlugIn(DisplayName = "QuasaRo_ShoppingJob", Description = "Process orders made in the shopping part of Quasaro", LanguagePath = "/ImageStoreEPi/Scheduler/QuasaRo_ShoppingJob")]
    public class ShoppingJob
    {
        /// <summary>
        /// The scheduler calls this static method. The returned string is the job result, and all
        /// of the work happens in ShoppingJobBase.
        /// </summary>
        public static string Execute()
        {
            return ImageStoreNET.Scheduler.ShoppingJobBase.Execute();           
        }
    }
}
