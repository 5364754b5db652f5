/*
 * Registers and runs a daily scheduled task that cleans up product versions. Install first checks
 * IsInstalled, then saves a Task row whose Assembly is this class's full name, which is the value
 * IsInstalled looks up. If that save makes it the first active task, Install starts the Windows
 * scheduler using credentials from the Credentials property. Run performs the cleanup under a
 * static lock and turns any exception into a false result.
 */
using System;
using Norrovia.Data;
using Norrovia.Ecommerce;
using Norrovia.Extensibility.AddIns;
using Norrovia.Scheduling;
using Norrovia.Security;

namespace Norrovia.Scheduling.Providers.ProductVersionsCleanupAddIn
{
    [AddInName("Extensibility.ScheduledTaskAddins.ProductVersionsCleanupAddIn")]
    [AddInLabel("Product version cleanup")]
    [AddInDescription("The scheduled task used for cleanup product versions")]
    [AddInIgnore(false)]
    public class ProductVersionsCleanupAddIn : BaseScheduledTaskAddIn
    {
        /// <summary>
        /// Scheduled task name
        /// </summary>
        public const string TaskName = "Product version cleanup";

        /// <summary>
        /// The mutex object
        /// </summary>
        static readonly object objMutex = new object();

        /// <summary>
        /// Check if add-in is installed
        /// </summary>
        public static bool IsInstalled()
        {
            // Installed means at least one ScheduledTask row has TaskAssembly equal to this
            // class's full type name.
            object objRes = Database.ExecuteScalar(string.Format("SELECT COUNT(TaskID) AS resCount FROM ScheduledTask WHERE TaskAssembly = '{0}'", typeof(ProductVersionsCleanupAddIn).FullName));
            // A null scalar counts as not installed; the unboxing cast needs the scalar to be a
            // boxed int.
            return (objRes != null) && (((int)objRes) > 0);
        }
        /// <summary>
        /// Gets the credentials.
        /// </summary>
        /// <value>
        /// The credentials.
        /// </value>
        private static ImpersonationCredentials Credentials
        {
            get
            {
                ImpersonationCredentials credentials = null;
                // Hosting impersonation credentials win; session credentials are used only when
                // hosting returns null, otherwise the result is null.
                if (Impersonation.HostingImpersonateCredentials() != null)
                {
                    credentials = Impersonation.HostingImpersonateCredentials();
                }
                else if ((Context.Current != null) && (Context.Current.Session != null) && (Context.Current.Session["ScheduledTasksManagement.Impersonation.Credentials"] != null))
                {
                    credentials = (ImpersonationCredentials)Context.Current.Session["ScheduledTasksManagement.Impersonation.Credentials"];
                }

                return credentials;
            }
        }
        /// <summary>
        /// Starts the windows scheduler.
        /// </summary>
        private static bool StartWindowsScheduler()
        {
            try
            {
                string name = null;
                string password = null;
                string domain = null;
                // Each read of Credentials runs the getter again; when it is null the scheduler
                // gets null name, password and domain.
                if (Credentials != null)
                {
                    name = Credentials.UserName;
                    password = Credentials.Password;
                    domain = Credentials.Domain;
                }
                WindowsScheduler.EnsureSchedulerIsRunning(name, password, domain);
                return true;
            }
            catch
            {
                // Any failure to start the scheduler becomes false, and Install ignores that
                // result.
                return false;
            }
        }

        /// <summary>
        /// Install add-in
        /// </summary>
        public static void Install()
        {
            if (!IsInstalled())
            {
                // Counting before the save lets the later count show whether this task is the
                // first active one.
                int nProcsBefore = Scheduling.Task.GetActiveTasksCount();

                Task Task = new Task();
                Task.Name = TaskName;
                Task.Target = string.Empty;
                // 1440 minutes is 24 hours, consistent with the Daily activation.
                Task.Minute = 1440;
                Task.Begin = DateTime.Now;
                Task.Assembly = typeof(ProductVersionsCleanupAddIn).FullName;
                Task.Activation = ActivationVariant.Daily;
                Task.AddInSettings = string.Empty;
                Task.End = Consts.MaxDate;
                Task.Save();

                int nProcsAfter = Task.GetActiveTasksCount();

                //Task saved and it is a first running task?
                if ((nProcsBefore == 0) && (nProcsAfter == 1))
                {
                    StartWindowsScheduler();
                }
            }
        }

        /// <summary>
        /// Run add-in task
        /// </summary>
        public override bool Run()
        {
            bool bRes = true;
            // The static lock makes overlapping Run calls in one process clean up one at a time.
            lock (objMutex)
            {
                try
                {
                    Services.Products.CleanUpProductVersions();
                }
                catch (System.Exception)
                {
                    bRes = false;
                }

                return bRes;
            }
        }
    }
}
