/*
 * Starts a COM automation application, finds its main window by giving it a unique caption, and
 * registers the owning process ID through SetHandle. The nested loader opens documents through the
 * session's application object inside an impersonation scope tied to that window. Automation
 * security is forced to the disable level during construction, before any document opens, and
 * Reset lowers it.
 */
using System;
using WebAlvetor.ImageGlue.Internal;

sealed partial class WorkbookSession : OptionsHandle, ISettingsStore {
    ComObjectWrapper application;
    nint windowHandle;

    public WorkbookSession(ParserOptions options) : base(options) {
        NativeSecurity.EnsureAccess(ProductKind.Publisher);
        // The application must exist before CommitChanges runs, because that call sets a property
        // on it.
        application = new ComObjectWrapper(ManifestStrings.ResolveString(-42208751));
        CommitChanges();

        ComObjectWrapper window = application.GetChild(ManifestStrings.ResolveString(-42208643));
        window.SetProperty(ManifestStrings.ResolveString(-42187574), GetSource().IsVisible());

        // A fresh GUID caption makes the window unique, so FindWindowByCaption can locate it, and
        // a zero handle ends construction with an exception.
        string caption = Guid.NewGuid().ToString();
        window.SetProperty(ManifestStrings.ResolveString(-42019059), caption);

        windowHandle = NativeSecurity.FindWindowByCaption(caption);
        if (windowHandle == IntPtr.Zero) {
            throw IGException.Create(ManifestStrings.ResolveString(-42207067));
        }

        uint processId = 0;
        // A process ID of zero means the handle could not be mapped to a process.
        ExcelNativeMethods.GetWindowThreadProcessId(windowHandle, out processId);
        if (processId == 0) {
            throw IGException.Create(ManifestStrings.ResolveString(-42187416));
        }

        SetHandle((int)processId);

        // The window is hidden only when the source reports it should not be visible, matching the
        // flag written to the window above.
        if (!GetSource().IsVisible()) {
            ExcelNativeMethods.ShowWindow(windowHandle, ExcelNativeMethods.ShowWindowCommand.Hide);
        }

        NativeSecurity.EnsureAccess(ProductKind.Publisher);
    }

    public object GetState() {
        return this;
    }

    public void Reset() {
        application.SetProperty(ManifestStrings.ResolveString(-42187454), Office.AutomationSecurity.msoAutomationSecurityLow);
    }

    public void CommitChanges() {
        application.SetProperty(ManifestStrings.ResolveString(-42187454), Office.AutomationSecurity.msoAutomationSecurityForceDisable);
    }

    public IScopedSession OpenSession(string filename, string mimeType, int page) {
        return new WorkbookLoader(this, filename, page);
    }

    /// <summary>
    /// The null check and the reset to null make later calls do nothing.
    /// </summary>
    public void Shutdown() {
        if (application != null) {
            application.InvokeMethod(ManifestStrings.ResolveString(-42187349));
            application.Dispose();
            application = null;
        }
    }

    /// <summary>
    /// This always reports false.
    /// </summary>
    public bool IsCommitted() {
        return false;
    }

    NativeSecurity.SecurityGuard BeginImpersonation() {
        return CreateSession(ProductKind.Publisher, windowHandle);
    }

    public static bool MatchesName(string name) {
        return name.Equals(ManifestStrings.ResolveString(-42208704), StringComparison.OrdinalIgnoreCase);
    }

    sealed partial class WorkbookLoader : IScopedSession, IDisposable {
        ComObjectWrapper doc;
        readonly WorkbookSession driver;

        public WorkbookLoader(WorkbookSession driver, string filename, int page) {
            this.driver = driver;

            var unc = false;
            // Impersonation is bound to the session's window handle, and network access is granted
            // only for UNC paths.
            var impersonation = this.driver.BeginImpersonation();

            if (new Uri(filename).IsUnc) {
                impersonation.AllowNetworkAccess(true);
            }

            try {
                impersonation.Enter();
                // unc stays true only while the open call runs, so if it throws, the finally block
                // abandons the scope instead of disposing it.
                unc = true;
                doc = driver.application.InvokeMethodWrapped(ManifestStrings.ResolveString(-42017063), new object[] { filename, true, false, Office.SaveOptions.pbDoNotSaveChanges });
                unc = false;
            }
            catch {
                throw;
            } finally {
                if (unc) {
                    impersonation.Abandon();
                } else {
                    impersonation.Dispose();
                }
            }
        }

        public void Dispose() {
            if (doc != null) {
                doc.InvokeMethod(ManifestStrings.ResolveString(-42187646));
                doc.Dispose();
                doc = null;
            }
        }
    }
}
