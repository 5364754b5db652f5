using System;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Threading;
using WebAlvetor.TaskGarden.Core;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;

namespace WebAlvetor.ABCpdf8.Internal.MSOfficeDetails
{
    /// <summary>
    /// Boots a single instance of an MSOffice application.
    /// </summary>
    internal static class ApplicationBootstrapper
    {
        /// <summary>
        /// Object encapsulating additional allowable user options when
        /// bootstrapping MSOffice. These options are orthogonal to the some
        /// classes of bootstrapping failures, and are enabled only when needed.
        /// </summary>
        public sealed class Options
        {
            /// <summary>
            /// This is the timeout in milliseconds for the running-object-table launch, and only
            /// BootUsingRot uses it. It must not be negative, because WaitUntil throws on a
            /// negative timeout.
            /// </summary>
            public int Timeout = 5000;
            /// <summary>
            /// When true, this chooses the DCOM launch even in session zero with a loaded user
            /// profile. Settings.ForceRotLaunching still overrides it.
            /// </summary>
            public bool PreferDcomLaunch;
        }

        /// <summary>
        /// Bootstraps an MSOffice application and returns it as a
        /// <see cref="DispatcherObject"/>.
        /// </summary>
        /// <remarks>
        /// This handles marginal heuristics required to reliably do the job
        /// within the OOP environment. <paramref name="bootOptions"/> will be
        /// used if bootstrap fails with "expected" reasons.
        /// </remarks>
        public static DispatcherObject Bootstrap(string progId, string appName, string exeLocation, Options bootOptions)
        {
            try
            {
                return ClassicAspLiberator.Run(delegate
                {
                    // The running-object-table launch is chosen only in session zero with a loaded
                    // user profile, unless DCOM is preferred. ForceRotLaunching selects it
                    // regardless of the environment.
                    bool useRotMethod = EnvironmentDiagnostics.IsInSessionZero && EnvironmentDiagnostics.HasLoadUserProfile && !bootOptions.PreferDcomLaunch;
                    if (Settings.ForceRotLaunching)
                        useRotMethod = true;
                    return useRotMethod
                        ? BootUsingRot(exeLocation, appName, bootOptions.Timeout)
                        : BootUsingDcomLaunch(progId);
                });
            }
            catch (Exception e)
            {
                // Session zero without a loaded user profile gets a hint wrapped around the
                // original exception. Every other failure is rethrown unchanged.
                if (EnvironmentDiagnostics.IsInSessionZero && !EnvironmentDiagnostics.HasLoadUserProfile)
                    throw new Exception("Failed to bootstrap MSOffice application. Please try enabling Load User Profile.", e);

                throw;
            }
        }

        const int RPC_E_SERVERCALL_RETRYLATER = unchecked((int) 0x8001010a);
        const int S_OK = 0;

        #region Aggregated Unmanaged methods
        [DllImport("ole32.dll")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int CreateBindCtx(uint reserved, out IBindCtx ppbc);
        #endregion

        #region Invariant/pred loop control

        /// <summary>
        /// Wait for an arbitrary bool conditions to turn true.
        /// <param name="timeoutMillisecs">The expected time delay
        ///    after which this function should return.</param>
        /// <param name="invariant">An abstract condition which must
        ///    hold invariantly for this function call to be valid.</param>
        /// <param name="check">The condition to wait for.</param>
        /// <returns>
        ///     True if <paramref name="check"/> turned true whilst infact
        ///     <paramref name="timeoutMillisecs"/> dint elapse AND <paramref name="invariant"/>
        ///     remained true.
        /// </returns>
        /// <remarks>
        /// This function will sleep in-between iterations, and like described above, end-quits on farthest
        /// of either the pred turns true,  invariant turns false or the delay elapses, witout regard
        /// to which of those conditions were actually the reason the wait was over.
        /// </remarks>
        /// </summary>
        private static bool WaitUntil(int timeoutMillisecs, MyPred invariant, MyPred check)
        {
            // Polls every 100 ms. check runs before invariant and before any sleep, so a condition
            // that is already true returns true even with a timeout of 0. Only sleep time counts
            // toward the timeout, so time spent inside check makes the real wait longer.
            if (timeoutMillisecs < 0) throw new ArgumentException();
            int delay_filled = 0;
            while (!check())
            {
                if (!invariant())
                    return false;

                Thread.Sleep(100);
                delay_filled += 100;

                if (delay_filled > timeoutMillisecs)
                    return false;
            }
            return true;
        }

        private delegate bool MyPred();

        #endregion

        #region Tiny helper methods
        private static string NormalizePath(string p)
        {
            return new FileInfo(p).FullName;
        }

        /// <summary>
        /// No throw
        /// </summary>
        private static void SilentlyKill(Process p)
        {
            try { p.Kill(); }
            catch (Exception) { }
        }

        /// <summary>
        /// No throw
        /// </summary>
        private static void SilentlyDelete(string filename)
        {
            try { File.Delete(filename); }
            catch (Exception) { }
        }
        #endregion

        #region MSOffice ROT guest-registration workaround

        private static string StartProcessWithNewTempFile(Process p, string appName)
        {
            var tempFile = Path.Combine(Path.GetTempPath(), Path.ChangeExtension(Path.GetRandomFileName(), ".txt"));
            // The temp file path is passed as the document to open. The started instance is later
            // found by looking for a running-object-table moniker whose display name is this path.
            p.StartInfo.Arguments = "/Automation" + " -Embedding" + " " + '"' + tempFile + '"';
            // The file must exist before the start, because BootUsingRotImpl only accepts a
            // display name that names an existing file.
            File.WriteAllText(tempFile, "NTT - Nice Temporary Text");

            Helpers.PurgeDisabledItems(appName);
            p.Start();
            return tempFile;
        }

        private static DispatcherObject BootUsingRot(string exeLocation, string appName, int timeoutMillisecs)
        {
            using (var myapp = new Process())
            {
                myapp.StartInfo.FileName = exeLocation;
                DispatcherObject exescoped_disp_object = null;
                var tf = StartProcessWithNewTempFile(myapp, appName);

                // Keep prodding until RegisterActiveObject is over, or we run out of patience.
                var booted = WaitUntil( timeoutMillisecs, delegate { return !myapp.HasExited; }, delegate
                {
                    try
                    {
                        exescoped_disp_object = BootUsingRotImpl(tf);
                        bool got_disp_object =  exescoped_disp_object != null;
                        return got_disp_object;
                    }
                    catch (COMException e)
                    {
                        // For retry-later only, the process is killed and the temp file deleted
                        // before the error is turned into a message about the building-blocks
                        // folder.
                        if (e.ErrorCode == RPC_E_SERVERCALL_RETRYLATER)
                        {
                            SilentlyKill(myapp);
                            SilentlyDelete(tf);
                            var msg = "Please mark all files in \"%AppData%\\Microsoft\\Document Building Blocks\" as read-only.";
                            try
                            {
                                // Read access to AppData is asserted so the variable can expand.
                                // If that fails, the message keeps the literal %AppData% text.
                                new System.Security.Permissions.EnvironmentPermission(System.Security.Permissions.EnvironmentPermissionAccess.Read, "AppData").Assert();
                                msg = Environment.ExpandEnvironmentVariables(msg);
                            }
                            catch { }
                            throw new Exception(msg, e);
                        }
                        else throw;
                    }
                    catch (Exception)
                    {
                        SilentlyKill(myapp);
                        throw;
                    }
                });

                // False covers both the timeout and the process exiting before the object
                // appeared, and both are reported as a timeout.
                if (!booted)
                {
                    SilentlyKill(myapp);
                    SilentlyDelete(tf);
                    string msg = string.Format(CultureInfo.InvariantCulture, "Failed to start MSOffice application within timeout ({0} milliseconds).", timeoutMillisecs);
                    throw new TimeoutException(msg);
                }
                else
                {
                    SilentlyDelete(tf);
                    return exescoped_disp_object;
                }
            }
        }

        private static DispatcherObject BootUsingRotImpl(string tempFilePath)
        {
            IBindCtx ctx; IRunningObjectTable t; IEnumMoniker e;
            CreateBindCtx(0, out ctx);
            ctx.GetRunningObjectTable(out t);

            t.EnumRunning(out e);
            var arr = new IMoniker[1]; IMoniker m;
            // Reads one moniker at a time and stops at the end of the table or on a null moniker.
            // Returning null makes WaitUntil poll again.
            while (e.Next(1, arr, IntPtr.Zero) == S_OK && (m = arr[0]) != null)
            {
                string disp_name;
                m.GetDisplayName(ctx, null, out disp_name);
                // Both paths are compared in full form, so a relative spelling of the same path
                // still matches. The comparison is case-sensitive.
                if (File.Exists(disp_name) && NormalizePath(disp_name) == NormalizePath(tempFilePath))
                {
                    object session0_appdisp;
                    t.GetObject(m, out session0_appdisp);
                    var proxy = new DispatcherObject(session0_appdisp);
                    // Parent is read and returned before the found object is closed with False as
                    // its first argument.
                    var grand_parent = proxy.GetProp("Parent");
                    proxy.Call("Close", MSOfficeValues.False, MSOfficeValues.Missing, MSOfficeValues.Missing);
                    return grand_parent;
                }
            }
            return null;
        }

        #endregion

        #region Regular working Boot method for COM-based MSOffice applications
        private static DispatcherObject BootUsingDcomLaunch(string progId)
        {
            return new DispatcherObject(progId);
        }
        #endregion

    }


}
