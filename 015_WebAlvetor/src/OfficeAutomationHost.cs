/*
 * Starts an Office Word application through a COM wrapper, sets several properties on it and
 * forces automation security to disabled. It then reads the application's window handle and
 * records the process id found from it. OpenDocument returns a DocumentHandle that opens a file
 * under a security token built from that window handle, and disposing the handle closes the
 * document. Close invokes a method on the application and releases the wrapper; HasOpenDocuments
 * and OpenDocument must not be called after that.
 */
using System;
using System.Runtime.CompilerServices;
using WebAlvetor.ImageGlue.Internal;

internal sealed class OfficeAutomationHost : ComponentBase, IDocumentSession
{
    private ComObjectWrapper application;
    private IntPtr windowHandle;
    static OfficeAutomationHost() { dft.aiuj(); }
    public OfficeAutomationHost(bfm nativeObj) : base(nativeObj)
    {
        // Builds the application wrapper from the Word install information; the property sets that
        // follow run before the window handle is read.
        application = new bnn(StringTable.adwg(1990645168), OfficeProduct.Word, OfficeLocator.GetInstallInfo(OfficeProduct.Word).aanq(), nativeObj).vzk();
        application.SetProperty(StringTable.adwg(1990645192), false);
        application.SetProperty(StringTable.adwg(1990645220), psa().__n8c0a466d0ef6a9a6759a0e57());
        application.SetProperty(StringTable.adwg(1990645226), true);
        application.SetProperty(StringTable.adwg(1990644743), false);
        application.SetProperty(StringTable.adwg(1990644772), false);
        ForceDisableSecurity();
        object hWnd;
        long int64;
        hWnd = application.GetValue(StringTable.adwg(1990644787));
        // The handle may arrive boxed as a long or as an int, and an int is widened to long; any
        // other boxed type throws InvalidCastException.
        int64 = hWnd as long? ?? (int)hWnd;
        windowHandle = new IntPtr(int64);
        uint pid;
        // Gets the process id for the window; a result of 0 makes construction fail with an
        // IGException.
        NativeFileApi.amle(windowHandle, out pid);
        if (pid == 0) { throw IGException.Create(StringTable.adwg(1990644806)); }
        psb((int)pid);
        SecurityContext.aawi(OfficeProduct.Word);
    }
    [SpecialName]
    public object AsHost()
    {
        return this;
    }
    public void EnableLowSecurity()
    {
        // EnableLowSecurity and ForceDisableSecurity set the same property to different
        // MsoAutomationSecurity values; the constructor applies force-disable.
        application.SetProperty(StringTable.adwg(1990644844), (object)BoolBox.AutomationSecurity.msoAutomationSecurityLow);
    }
    public void ForceDisableSecurity()
    {
        application.SetProperty(StringTable.adwg(1990644844), (object)BoolBox.AutomationSecurity.msoAutomationSecurityForceDisable);
    }
    public ISessionFactory OpenDocument(string command, string arguments, int timeOut)
    {
        return new DocumentHandle(this, command, arguments, timeOut);
    }
    public void Close()
    {
        // Clears the field after disposing, so a second Close does nothing.
        if (application != null) { application.Invoke(StringTable.adwg(1990644869)); application.Dispose(); application = null; }
    }
    public bool HasOpenDocuments()
    {
        // Counts the same child collection that DocumentHandle opens files through.
        return application.GetChild(StringTable.adwg(1990645383)).GetCount() > 0;
    }
    private SecurityContext.SecurityToken GetSecurityToken()
    {
        return psd(OfficeProduct.Word, windowHandle);
    }

    private sealed class DocumentHandle : ISessionFactory, IDisposable
    {
        private ComObjectWrapper document;
        private OfficeAutomationHost host;
        public DocumentHandle(OfficeAutomationHost owner, string path, string arguments, int timeOut)
        {
            host = owner;
            ComObjectWrapper documents = null;
            bool pending = false;
            SecurityContext.SecurityToken token = host.GetSecurityToken();
            // new Uri throws UriFormatException for a relative path, so callers must pass an
            // absolute path; a UNC path sets a flag on the token before it is used.
            if (new Uri(path).IsUnc)
            {
                token.aaxb(true);
            }
            try
            {
                token.aaxd();
                // pending is true from the moment aaxd succeeds until the open finishes; if the
                // open throws, finally calls aaxe, otherwise it disposes the token.
                pending = true;
                documents = host.application.GetChild(StringTable.adwg(1990645383));
                if (documents == null) { throw IGException.Create(StringTable.adwg(1990645399)); }
                // Passes fifteen positional arguments; a null arguments value is replaced by a
                // fixed string.
                document = documents.InvokeWrapped(StringTable.adwg(1990479863), new object[] { path, BoolBox.sgv, BoolBox.sgv, BoolBox.sgx(), arguments ?? StringTable.adwg(1990645439), BoolBox.sgx(), BoolBox.sgv, BoolBox.sgx(), BoolBox.sgx(), BoolBox.sgw, BoolBox.sgw, BoolBox.sgx(), BoolBox.sgw, BoolBox.sgw, BoolBox.sgx() });
                pending = false;
            }
            finally
            {
                if (pending)
                {
                    token.aaxe();
                }
                else
                {
                    token.Dispose();
                }
                // The collection wrapper is released whether or not the open succeeds; the opened
                // document is held in its own wrapper.
                if (documents != null)
                {
                    documents.Dispose();
                }
            }
        }
        public void Dispose()
        {
            // Invokes a method on the document with false as its first argument, then clears the
            // reference so a second Dispose does nothing.
            if (document != null) { document.Invoke(StringTable.adwg(1990645164), new object[] { false, BoolBox.sgx(), BoolBox.sgx() }); document = null; }
        }
    }
    public static bool IsSupportedFormat(string s)
    {
        // Matches the string against eight fixed values, ignoring case; s must not be null.
        return s.Equals(StringTable.adwg(1990644872), StringComparison.OrdinalIgnoreCase) || s.Equals(StringTable.adwg(1990644892), StringComparison.OrdinalIgnoreCase) || s.Equals(StringTable.adwg(1990644896), StringComparison.OrdinalIgnoreCase) || s.Equals(StringTable.adwg(1990644916), StringComparison.OrdinalIgnoreCase) || s.Equals(StringTable.adwg(1990644920), StringComparison.OrdinalIgnoreCase) || s.Equals(StringTable.adwg(1990644940), StringComparison.OrdinalIgnoreCase) || s.Equals(StringTable.adwg(1990644951), StringComparison.OrdinalIgnoreCase) || s.Equals(StringTable.adwg(1990644954), StringComparison.OrdinalIgnoreCase);
    }
}
