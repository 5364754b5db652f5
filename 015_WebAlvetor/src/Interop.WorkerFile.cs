using System;

internal sealed class DocumentSession : ComponentBase, IDocumentSession
{
    private ComObjectWrapper application;
    private IntPtr windowHandle;

    /// <summary>
    /// The window is given a fresh GUID so that its native handle can be found by that value; the
    /// process id found from the handle is then recorded.
    /// </summary>
    public DocumentSession(bfm service) : base(service)
    {
        SecurityContext.aawi(OfficeProduct.Publisher);
        application = new ComObjectWrapper(cod.adwg(1990288191));

        // Macros are force-disabled before any document can be opened.
        SetSecurityForceDisable();
        ComObjectWrapper window = application.GetChild(cod.adwg(1990288211));
        window.SetProperty(cod.adwg(1990645220), psa().__n8c0a466d0ef6a9a6759a0e57());

        string uidDocument = Guid.NewGuid().ToString();
        window.SetProperty(cod.adwg(1990477347), (object)uidDocument);
        windowHandle = SecurityContext.aawl(uidDocument);
        if (windowHandle == IntPtr.Zero) { throw WebAlvetor.ImageGlue.Internal.IGException.Create(cod.adwg(1990289803)); }

        uint fetch = 0;
        NativeFileApi.amle(windowHandle, out fetch);
        if (fetch == 0) { throw WebAlvetor.ImageGlue.Internal.IGException.Create(cod.adwg(1990644806)); }
        psb((int)fetch);

        if (!psa().__n8c0a466d0ef6a9a6759a0e57())
        {
            NativeFileApi.amlb(windowHandle, NativeFileApi.NativeSessionMode.Hide);
        }

        SecurityContext.aawi(OfficeProduct.Publisher);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public object AsObject() { return this; }

    public void SetSecurityLow()
    {
        application.SetProperty(cod.adwg(1990644844), (object)BoolBox.AutomationSecurity.msoAutomationSecurityLow);
    }

    public void SetSecurityForceDisable()
    {
        application.SetProperty(cod.adwg(1990644844), (object)BoolBox.AutomationSecurity.msoAutomationSecurityForceDisable);
    }

    public ISessionFactory OpenDocument(string fileName, string password, int options)
    {
        return new DocumentScope(this, fileName, options);
    }

    public void CloseDocument()
    {
        if (application != null)
        {
            application.Invoke(cod.adwg(1990644869));
            application.Dispose();
            application = null;
        }
    }

    public bool AllowsRecovery()
    {
        return false;
    }

    private SecurityContext.SecurityToken CreateSecurityToken()
    {
        return psd(OfficeProduct.Publisher, windowHandle);
    }

    public static bool IsPathSupported(string clsid)
    {
        return clsid.Equals(cod.adwg(1990288238), StringComparison.OrdinalIgnoreCase);
    }

    private sealed class DocumentScope : ISessionFactory, IDisposable
    {
        private ComObjectWrapper document;
        private DocumentSession owner;

        public DocumentScope(DocumentSession session, string fileName, int options)
        {
            owner = session;
            bool keepToken = false;
            SecurityContext.SecurityToken token = owner.CreateSecurityToken();
            if (new Uri(fileName).IsUnc) { token.aaxb(true); }

            try
            {
                token.aaxd();
                keepToken = true;
                // The document is opened with pbDoNotSaveChanges, so changes are discarded when it
                // closes. The token stays active only if the open throws.
                document = session.application.InvokeWrapped(cod.adwg(1990479863), new object[] { fileName, true, false, BoolBox.SaveOption.pbDoNotSaveChanges });
                keepToken = false;
            }
            finally { if (keepToken) { token.aaxe(); } else { token.Dispose(); } }
        }

        public void Dispose()
        {
            if (document != null)
            {
                document.Invoke(cod.adwg(1990645164));
                document = null;
            }
        }
    }
}
