using System;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Internal.Gecko;

internal sealed partial class NativeBridge
{
    private InvokeDelegate invoke;
    private IntPtr context;
    private PageQueryDelegate getPageInfo;
    private RenderPageDelegate renderPage;
    private GetHandleDelegate reset;
    private ReleaseDelegate getName;
    private LoadDelegate loadByName;
    private ReleaseDelegate getTitle;
    private LoadDelegate loadByTitle;
    private ReleaseDelegate getUrl;
    private LoadDelegate loadByUrl;
    private IsReadyDelegate isReady;

    /// <summary>
    /// The connection string has the form "instance size|proc|invoker|context": an instance and a
    /// size separated by a space before the first bar, a check number, the invoker pointer, then
    /// the context taking the rest of the string.
    /// </summary>
    public NativeBridge(string serviceName, ref ConnectionInfo connection)
    {
        if (serviceName == null) { throw new ArgumentNullException(cod.adwg(1990640439)); }

        int sep = serviceName.IndexOf('|');
        // The space is searched for only before the first bar; a bar at position zero or no bar at
        // all leaves sep2 at -1 and fails the parse below.
        int sep2 = sep <= 0 ? -1 : serviceName.IndexOf(' ', 0, sep);

        IntPtr serviceInstance;
        if (sep2 < 0 || !NumberParser.gee(serviceName, 0, sep2, out serviceInstance)) { throw new ArgumentException(cod.adwg(1990640442)); }
        if (serviceInstance == IntPtr.Zero) { throw new ArgumentNullException(cod.adwg(1990640469)); }

        if (!NumberParser.gdh(serviceName.Substring(sep2 + 1, sep - (sep2 + 1)), out connection.Size)) { throw new ArgumentException(cod.adwg(1990640479)); }
        // Sizes outside 64 to 32768 are rejected before the handle is stored, so connection.Handle
        // is written only once the size is known to be in range.
        if (connection.Size < 64 || connection.Size > 32768) { throw new ArgumentException(cod.adwg(1990640503)); }
        connection.Handle = serviceInstance;

        sep2 = serviceName.IndexOf('|', sep = sep + 1);
        int proc = 0;
        if (sep2 < 0 || !NumberParser.gdh(serviceName.Substring(sep, sep2 - sep), out proc)) { throw new ArgumentException(cod.adwg(1990640527)); }
        // The second field must equal 14003 exactly; any other value is reported in the message
        // alongside the expected 14003.
        if (proc != 14003) { throw new ArgumentException(cod.adwg(1990640560) + proc + cod.adwg(1990640598) + 14003 + cod.adwg(1990640608)); }

        // sep2 moves past the second bar and sep becomes the third bar; if there is no third bar,
        // sep is -1 and the length passed below is negative.
        sep = serviceName.IndexOf('|', sep2 = sep2 + 1);
        if (!NumberParser.gee(serviceName, sep2, sep - sep2, out serviceInstance)) { throw new ArgumentException(cod.adwg(1990640617)); }
        if (serviceInstance == IntPtr.Zero) { throw new ArgumentNullException(cod.adwg(1990640142)); }

        sep2 = sep + 1;
        // The context runs from after the third bar to the end of the string, so it may not
        // contain a further bar-delimited field.
        if (!NumberParser.gee(serviceName, sep2, serviceName.Length - sep2, out context)) { throw new ArgumentException(cod.adwg(1990640156)); }

        // The invoker must be bound before LoadFunction runs, because every function in the table
        // is fetched through it using the context parsed above.
        invoke = (InvokeDelegate)NativeMemory.ymq(serviceInstance, typeof(InvokeDelegate));
        // Table indices 2 to 11 are fixed slots; each field must receive the delegate type that
        // matches its slot, or calls will run with a mismatched signature.
        LoadFunction(out getPageInfo, 2);
        LoadFunction(out renderPage, 3);
        LoadFunction(out reset, 4);
        LoadFunction(out getName, 5);
        LoadFunction(out loadByName, 6);
        LoadFunction(out getTitle, 7);
        LoadFunction(out loadByTitle, 8);
        LoadFunction(out getUrl, 9);
        LoadFunction(out loadByUrl, 10);
        LoadFunction(out isReady, 11);
    }

    private WebAlvetor.ImageGlue.Internal.IGException.ErrorInfo NewErrorInfo()
    {
        return new WebAlvetor.ImageGlue.Internal.IGException.ErrorInfo { almp = true };
    }

    /// <summary>
    /// Asks the native side for function slot index and wraps it as a delegate of type T; a
    /// reported error takes priority over a null pointer.
    /// </summary>
    private void LoadFunction<T>(out T function, int index) where T : class
    {
        string error = null;
        IntPtr ret = invoke(context, CommandKind.GetFunction, index, null, IntPtr.Zero, out error);
        if (error != null) { throw NewErrorInfo().alms(error); }
        if (ret == IntPtr.Zero) { throw new ArgumentNullException(cod.adwg(1990640178)); }
        function = (T)(object)NativeMemory.ymq(ret, typeof(T));
    }

    /// <summary>
    /// Index -1 returns the number of names; each index from 0 up to that count is then requested
    /// in turn and delivered through the capture callback.
    /// </summary>
    public string[] GetNameList()
    {
        string error = null;
        string[] names;
        GeckoWorker.StringCapture capture;

        IntPtr count = invoke(context, CommandKind.ListNames, -1, null, IntPtr.Zero, out error);
        names = null;
        if (error == null)
        {
            capture = new GeckoWorker.StringCapture();
            names = new string[count.ToInt32()];
            for (int i = 0; i < names.Length; i++)
            {
                count = invoke(context, CommandKind.ListNames, i, capture.GetCaptureCallback(), IntPtr.Zero, out error);
                // On an error the loop stops and the throw after it reports that error, so a
                // partly filled array is never returned.
                if (error != null) { break; }
                if (capture.allu == null) { throw new ArgumentNullException(cod.adwg(1990640197)); }
                names[i] = capture.allu;
            }
        }

        // This single check covers both the count request and any per-name request that failed.
        if (error != null) { throw NewErrorInfo().alms(error); }

        return names;
    }

    public GeckoErrorCode GetPageInfo(out int rectWidth, out int rectHeight, out int metadataChunksCount, out int metadataProfileSize, out string error)
    {
        // The collector gathers any error text the native call reports through the callback; error
        // is null when none is reported.
        GeckoWorker.OutputCollector collector = new GeckoWorker.OutputCollector();
        GeckoErrorCode status = getPageInfo(out rectWidth, out rectHeight, out metadataChunksCount, out metadataProfileSize, collector.CreateCallback(), IntPtr.Zero);
        error = collector.allr;
        return status;
    }

    public GeckoErrorCode RenderPage(string fileName, double resolutionX, double resolutionY, byte[] specs, GeckoWorker.ResultCallback pageCode, IntPtr pageWatcher, out string error)
    {
        GeckoWorker.OutputCollector collector = new GeckoWorker.OutputCollector();
        // specs must not be null, since its length is passed alongside it as a separate count.
        GeckoErrorCode status = renderPage(fileName, resolutionX, resolutionY, specs, (uint)specs.Length, pageCode, pageWatcher, collector.CreateCallback(), IntPtr.Zero);
        error = collector.allr;
        return status;
    }

    public GeckoErrorCode Reset()
    {
        return reset();
    }

    public string GetName()
    {
        GeckoWorker.StringCapture capture = new GeckoWorker.StringCapture();
        getName(capture.GetCaptureCallback(), IntPtr.Zero);
        return capture.allu;
    }

    public GeckoErrorCode LoadByName(string fileName)
    {
        return loadByName(fileName);
    }

    public string GetTitle()
    {
        GeckoWorker.StringCapture capture = new GeckoWorker.StringCapture();
        getTitle(capture.GetCaptureCallback(), IntPtr.Zero);
        return capture.allu;
    }

    public GeckoErrorCode LoadByTitle(string fileName)
    {
        return loadByTitle(fileName);
    }

    public string GetUrl()
    {
        GeckoWorker.StringCapture capture = new GeckoWorker.StringCapture();
        getUrl(capture.GetCaptureCallback(), IntPtr.Zero);
        return capture.allu;
    }

    public GeckoErrorCode LoadByUrl(string fileName)
    {
        return loadByUrl(fileName);
    }

    public bool IsReady()
    {
        return isReady();
    }

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    private delegate IntPtr InvokeDelegate(IntPtr context, CommandKind command, int index, GeckoWorker.CaptureCallback callback, IntPtr callbackParams, [MarshalAs(UnmanagedType.BStr)] out string error);
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    private delegate GeckoErrorCode RenderPageDelegate([MarshalAs(UnmanagedType.LPWStr)] string fileName, double resolutionX, double resolutionY, byte[] specs, uint specsLength, GeckoWorker.ResultCallback pageCode, IntPtr pageWatcher, GeckoWorker.TextCallback errorCallback, IntPtr callbackParams);
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    private delegate void ReleaseDelegate(GeckoWorker.CaptureCallback callback, IntPtr callbackParams);
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    private delegate GeckoErrorCode LoadDelegate([MarshalAs(UnmanagedType.LPWStr)] string fileName);
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    private delegate GeckoErrorCode PageQueryDelegate(out int rectWidth, out int rectHeight, out int metadataChunksCount, out int metadataProfileSize, GeckoWorker.TextCallback errorCallback, IntPtr callbackParams);
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    private delegate GeckoErrorCode GetHandleDelegate();
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    [return: MarshalAs(UnmanagedType.U1)]
    private delegate bool IsReadyDelegate();

    internal struct ConnectionInfo
    {
        public IntPtr Handle;
        public int Size;
    }
}
