/*
 * Imports a document into a Document3 along one of two routes. A file that is already printable is
 * rendered directly; otherwise an external application first prints it to a temporary file, which
 * is then rendered. Import picks the route by file extension, reuses a cached printer for the
 * chosen application or locates the application's executable, and deletes the intermediate output
 * after rendering it. ImportThroughPrinter feeds the file to the native document through a sink,
 * whose callback answers native requests for the annotation types and synthetic boldness.
 * Per-application bits in flags select the print mode, and cached printers are dropped by
 * ResetFlag and on dispose.
 */
using System;
[System.ComponentModel.Category("Component")]
internal sealed partial class XpsImportOperation : EffectBase
{
    /// <summary>
    /// Sent to native code as an int when the sink receives request code 0.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private XpsImportOperation.AnnotationKind annotationTypes;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string password;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PrintApplicationKind printApplication;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string printApplicationFolder;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int documentNumber;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool enableMacros;
    /// <summary>
    /// Bitmask with one bit per PrintApplicationKind value, as computed by FlagBit. SetFlag only
    /// sets bits for Word, Excel and PowerPoint.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int flags;
    /// <summary>
    /// Maps an application's numeric value to a printer id and an output path, so later imports for
    /// the same application skip locating the executable.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PrinterCache printerCache = new PrinterCache();
    /// <summary>
    /// Defaults to 1 and is sent to native code as a double when the sink receives request code 1.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private double syntheticBoldness = 1d;
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("XpsImportOperation constructor.")]
    public XpsImportOperation()
    {
        printApplication = PrintApplicationKind.Default;
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The types of annotations to be added.")]
    public XpsImportOperation.AnnotationKind AnnotationTypes
    {
        get
        {
            return annotationTypes;
        }
        set
        {
            annotationTypes = value;
        }
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The percentage of boldness to apply when creating a synthetic bold style.")]
    public double SyntheticBoldness
    {
        get
        {
            return syntheticBoldness;
        }
        set
        {
            syntheticBoldness = value;
        }
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The password needed to read the source.")]
    public string Password
    {
        get
        {
            return password;
        }
        set
        {
            password = value;
        }
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The application that prints the document to XPS when ImportAny is called.")]
    public PrintApplicationKind PrintApplication
    {
        get
        {
            return printApplication;
        }
        set
        {
            printApplication = value;
        }
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The folder of the application for printing documents to XPS when using ImportAny.")]
    public string PrintApplicationFolder
    {
        get
        {
            return printApplicationFolder;
        }
        set
        {
            printApplicationFolder = value;
        }
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
    public bool EnableMacros
    {
        get
        {
            return enableMacros;
        }
        set
        {
            enableMacros = value;
        }
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The document number for ImportAny, e.g. the Excel Worksheet number.")]
    public int DocumentNumber
    {
        get
        {
            return documentNumber;
        }
        set
        {
            documentNumber = value;
        }
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("XpsImportOperation destructor.")]
    ~XpsImportOperation()
    {
        Dispose(false);
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Dispose of the Operation.")]
    protected override void Dispose(bool disposing)
    {
        // The cache is cleared on both the explicit path and the finalizer path, because the clear
        // does not depend on disposing.
        printerCache.Clear();
        base.Dispose(disposing);
    }
    [System.ComponentModel.Category("Settings")]
    public bool SetFlag(PrintApplicationKind application, bool value)
    {
        // Setting succeeds only for Word, Excel and PowerPoint and returns true even when the bit
        // was already set; other applications return false. Clearing drops the application's
        // cached printer first, then returns true only if the bit had been set.
        if (value)
        {
            if (application == PrintApplicationKind.Word || application == PrintApplicationKind.Excel || application == PrintApplicationKind.PowerPoint)
            {
                flags |= FlagBit(application);
                return true;
            }
        }
        else
        {
            ResetFlag(application);
            int bit = FlagBit(application);
            // Tests the single bit; for an application value of 2 the bit is 4.
            if ((flags & bit) == bit)
            {
                flags &= ~bit;
                return true;
            }
        }
        return false;
    }
    [System.ComponentModel.Category("Settings")]
    public bool IsFlagSet(PrintApplicationKind application)
    {
        int bit = FlagBit(application);
        return (flags & bit) == bit;
    }
    [System.ComponentModel.Category("Settings")]
    public bool IsSupported(PrintApplicationKind application)
    {
        // Reports whether a printer is cached for the application, not whether its flag bit is
        // set.
        return printerCache.Contains((int) application);
    }
    [System.ComponentModel.Category("Operation")]
    public bool ResetFlag(PrintApplicationKind application)
    {
        // Touches only the printer cache, leaving the flag bit as it is.
        return printerCache.Remove((int) application);
    }
    [System.ComponentModel.Category("Operation")]
    public void ImportThroughPrinter(Document3 document, string path)
    {
        // The path is normalized in place before it is registered with the renderer.
        PathUtil.NormalizeInPlace(ref path);
        XpsImportOperation.ImportOperationSink sink = new XpsImportOperation.ImportOperationSink(this, document.Resolver);
        // The sink accepts image and image-mask sources before rendering starts.
        sink.AddSource(OperationSource.Image);
        sink.AddSource(OperationSource.ImageMask);
        Renderer renderer = new Renderer(new ProcCallback(sink.HandleCallback));
        // The renderer routes native callbacks to sink.HandleCallback. The handle returned for the
        // path is what the native call receives.
        string handle = renderer.Register(path);
        string error = null;
        document.Native.Invoke(InternedIds.LookupId006, 0, 0, handle, out error);
        // Renderer release and sink finish run before the error check, so both happen even when
        // the native call reported an error.
        renderer.Release();
        sink.Finish();
        // Keeps the document reachable until the native call and the cleanup have finished.
        System.GC.KeepAlive(document);
        if (error != null)
        {
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(error);
        }
    }
    [System.ComponentModel.Category("Operation")]
    public void Import(Document3 document, string path)
    {
        // The default timeout of 15500 goes through the same checks as an explicit one.
        Import(document, path, 15500);
    }
    [System.ComponentModel.Category("Operation")]
    public void Import(Document3 document, string path, int timeout)
    {
        // Zero or negative timeouts are rejected before any file or printer is touched.
        if (timeout <= 0)
        {
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.Get(1990437440));
        }
        // Files with either of the two listed extensions are rendered directly, without printing.
        if (NumberParser.HasExtension(path, new string[] {StringTable.Get(1990498749), StringTable.Get(1990498752)}))
        {
            ImportThroughPrinter(document, path);
            return;
        }
        string application, error, outputPath, printerId;
        // A cached printer for the current application also supplies the output path from the
        // earlier print.
        string cachedPrinter = printerCache.Find((int) printApplication, out outputPath);
        if (cachedPrinter != null)
        {
            // The cached route passes an empty application path together with the cached printer
            // id. On error the cache entry is removed, so the next call locates the application
            // again.
            printerId = Diagnostics2.PrintToFile(document.Native, 2, timeout, path, outputPath, StringTable.Get(1990437472), string.Empty, password, cachedPrinter, documentNumber, enableMacros, out error);
            if (error != null)
            {
                printerCache.Remove((int) printApplication);
                throw WebAlvetor.ImageGlue.Internal.IGException.Create(error);
            }
        }
        else
        {
            // No known executable name gives an empty application path. With
            // PrintApplicationFolder set, the name is combined with that folder and the file must
            // exist. Otherwise the app-path lookup is tried first, then the install-path lookup,
            // and failure of both throws.
            application = OfficeLocator.GetExecutableName((OfficeProduct) printApplication);
            if (application == null)
            {
                application = string.Empty;
            }
            else if (printApplicationFolder != null)
            {
                application = System.IO.Path.Combine(printApplicationFolder, application);
                if (!FileUtilities.TryFileExists(application))
                {
                    throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.Get(1990437516));
                }
            }
            else if (OfficeLocator.FindAppPath(application, ref application) == null && OfficeLocator.FindInstallPath((OfficeProduct) printApplication, ref application) == null)
            {
                throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.Get(1990437590));
            }
            // The temporary file is disposed at once; only its path is kept as the print output
            // location. It comes from the same table entry as the first extension checked above.
            TempFile tempFile = new TempFile(StringTable.Get(1990498749));
            outputPath = tempFile.GetPath();
            tempFile.Dispose();
            // The mode argument depends on whether the application's flag bit is set, and no
            // cached printer id is passed.
            printerId = Diagnostics2.PrintToFile(document.Native, IsFlagSet(printApplication) ? 1 : 0, timeout, path, outputPath, StringTable.Get(1990437472), application, password, string.Empty, documentNumber, enableMacros, out error);
            // A non-empty printer id that comes back with an error is removed through the static
            // PrinterCache.Remove before throwing; without an error it is cached with its output
            // path. An empty id throws only when an error came back.
            if (!string.IsNullOrEmpty(printerId))
            {
                if (error != null)
                {
                    PrinterCache.Remove(printerId);
                    throw WebAlvetor.ImageGlue.Internal.IGException.Create(error);
                }
                printerCache.Store((int) printApplication, printerId, outputPath);
            }
            else if (error != null)
            {
                throw WebAlvetor.ImageGlue.Internal.IGException.Create(error);
            }
        }
        try
        {
            // The output file is deleted in the finally block whether rendering succeeds or fails;
            // a cached output path is then reused by the next print.
            ImportThroughPrinter(document, outputPath);
        }
        finally
        {
            TempFile.DeletePath(outputPath);
        }
    }
    [System.ComponentModel.Category("Operation")]
    public static string ResolveApplicationPath(PrintApplicationKind application)
    {
        string name = OfficeLocator.GetExecutableName((OfficeProduct) application);
        if (name == null)
        {
            return null;
        }
        string path = null;
        // Returns null when the product has no executable name. Otherwise it returns the app-path
        // result, falling back to the install-path result when that is null.
        return OfficeLocator.FindAppPath(name, ref path) ?? OfficeLocator.FindInstallPath((OfficeProduct) application, ref path);
    }
    private static int FlagBit(PrintApplicationKind application)
    {
        // Shifts 1 left by the enum value, so 3 gives 8. C# masks an int shift count to its low 5
        // bits.
        return 1 << (int) application;
    }
    private sealed class ImportOperationSink : EffectBase.RenderSession
    {
        public ImportOperationSink(XpsImportOperation operation, AtomResolver2 resolver) : base(operation, resolver)
        {
        }
        public override void HandleCallback(NativePointer pointer, nint data)
        {
            // A null pointer marks a settings query. The int at data is a request code, and the
            // answer is written right after it, at offset sizeof(int), which is 4.
            if (pointer.IsNull())
            {
                switch (NativeMemory.ReadInt32(data))
                {
                case 0:
                    // Code 0 gets the annotation types as an int, and code 1 gets the boldness as
                    // a double; any other code leaves the buffer unchanged.
                    NativeMemory.WriteInt32(data, System.Runtime.InteropServices.Marshal.SizeOf(typeof(int)), (int) ((XpsImportOperation) Operation).annotationTypes);
                    break;
                case 1:
                    NativeMemory.WriteDouble(data, System.Runtime.InteropServices.Marshal.SizeOf(typeof(int)), ((XpsImportOperation) Operation).syntheticBoldness);
                    break;
                }
            }
            else
            {
                // Non-null pointers are ordinary render callbacks, handled by the base session.
                base.HandleCallback(pointer, data);
            }
        }
    }
}
