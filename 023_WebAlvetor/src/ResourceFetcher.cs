/*
 * Fetches a URL or file through a native loader and answers that loader's network requests from
 * managed code. Fetch gives NativeLoader.aluq an optional output stream, an optional native
 * callback and a FetchCallback; when called, the delegate runs a WebRequest, writes the status
 * code and a response-stream handle into the native result buffer, then passes content type and
 * final URI to NativeLoader.alsg. Caught exceptions go to lastException and the loader's message
 * to errorMessage, which GetException combines. A static ServiceHolder, read under a lock on its
 * own type, owns a task cache whose WriteCacheWorker reruns a fetch into a file.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Net.Cache;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using WebAlvetor.TaskGarden;
using WebAlvetor.ImageGlue.Internal;

internal sealed partial class ResourceFetcher
{
    /// <summary>
    /// Builds a temporary directory, task options pointing at it, a launcher whose path lies inside
    /// it, and a task cache of IFileWriter backed by WriteCacheWorker.
    /// </summary>
    private sealed class ServiceHolder
    {
        /// <summary>
        /// Static, so one SharedHost is created by the first construction and reused by later ones.
        /// </summary>
        private static SharedHost sharedHost;

        private TempDirectory tempDirectory;

        private TaskCache<ResourceFetcher.IFileWriter> taskCache;

        public ServiceHolder(TaskQueue queue)
        {
            this.tempDirectory = new TempDirectory(StringTable.aibn(1038488617));
            this.tempDirectory.ahuk(true);
            TaskOptions options = new TaskOptions();
            options.dxh(default(TaskState));
            options.dxv(Bootstrap.nov());
            options.dxx(this.tempDirectory.ahul());
            options.dxz(TerminationDeleteMethod.CommandLineDelay);
            // Options reach the queue only when one is given; the task cache is still passed to
            // TaskQueue.yss when queue is null.
            if (queue != null)
            {
                queue.ysr(options);
            }
            TaskLauncher launcher = new TaskLauncher(Path.Combine(this.tempDirectory.ahul(), StringTable.aibn(1038488636)), default(RunMode), default(CacheMode), (LogLevel)1);
            if (sharedHost == null)
            {
                SharedHost.ute(ref sharedHost);
            }
            this.taskCache = TaskCache<ResourceFetcher.IFileWriter>.akca<ResourceFetcher.WriteCacheWorker>(sharedHost, options, launcher, true, 1);
            TaskQueue.yss<ResourceFetcher.IFileWriter>(queue, this.taskCache);
        }

        public TaskCache<ResourceFetcher.IFileWriter> GetTaskCache()
        {
            return this.taskCache;
        }
    }

    public ResourceFetcher(NativeLoader loader, TaskQueue queue, bool firstFlag, int level, bool secondFlag)
    {
        this.loader = loader;
        this.options = new FetchOptions(this.loader);
        this.queue = queue;
        this.firstFlag = firstFlag;
        this.level = level;
        this.secondFlag = secondFlag;
    }

    /// <summary>
    /// Uses the same lock as IsInitialized and GetActiveCount; with no holder it reports 1, where
    /// GetActiveCount reports 0.
    /// </summary>
    public static int GetWorkerCount()
    {
        object obj;
        Monitor.Enter(obj = typeof(ResourceFetcher.ServiceHolder));
        int result;
        try
        {
            result = ((sharedHolder == null) ? 1 : sharedHolder.GetTaskCache().akcd());
        }
        finally
        {
            Monitor.Exit(obj);
        }
        return result;
    }

    /// <summary>
    /// Throws on every call, with an IGException built from a StringTable message.
    /// </summary>
    public static void ThrowNotSupported(int value)
    {
        throw IGException.Create(StringTable.aibn(1038488585));
    }

    public static bool IsInitialized()
    {
        object obj;
        Monitor.Enter(obj = typeof(ResourceFetcher.ServiceHolder));
        bool result;
        try
        {
            result = (sharedHolder != null);
        }
        finally
        {
            Monitor.Exit(obj);
        }
        return result;
    }

    public static int GetActiveCount()
    {
        object obj;
        Monitor.Enter(obj = typeof(ResourceFetcher.ServiceHolder));
        int result;
        try
        {
            result = ((sharedHolder == null) ? 0 : sharedHolder.GetTaskCache().akcp());
        }
        finally
        {
            Monitor.Exit(obj);
        }
        return result;
    }

    public string GetErrorMessage()
    {
        return this.errorMessage;
    }

    /// <summary>
    /// Null when the last Fetch left no message; otherwise a new IGException built from that
    /// message and lastException.
    /// </summary>
    public Exception GetException()
    {
        if (this.errorMessage == null)
        {
            return null;
        }
        return IGException.Create(this.errorMessage, this.lastException);
    }

    /// <summary>
    /// Records the target, then lets the native loader drive the fetch, passing its result back and
    /// leaving its message in errorMessage. FetchUrl and FetchFile pass no stream and ask for the
    /// native callback; WriteCacheWorker passes a file stream and no callback.
    /// </summary>
    private int Fetch(string url, string filePath, Stream output, bool withCallback)
    {
        this.currentUrl = url;
        this.currentPath = filePath;
        StreamHandles.FinalizerDelegate outputHandle = null;
        if (output != null)
        {
            outputHandle = new StreamHandles.FinalizerDelegate(new StreamAdapter(output).lqw);
        }
        NativeCallbackWithContext nativeCallback = null;
        if (withCallback)
        {
            nativeCallback = new NativeCallbackWithContext(this.HandleNativeCallback);
        }
        // The loader calls this for each resource it needs; it returns true only when alsg returns
        // a non-zero pointer.
        return this.loader.aluq(url, filePath, this.firstFlag, this.level, this.secondFlag, outputHandle, new ResourceFetcher.FetchCallback(delegate (CallbackContext callbackContext, IntPtr resultPtr, string requestUrl, string userAgent)
        {
            int num3 = -1;
            try
            {
                if (this.options.zot() == 1)
                {
                    num3 = requestUrl.IndexOf('?');
                }
                if (num3 >= 0)
                {
                    string scheme = new Uri(requestUrl).Scheme;
                    if (scheme != Uri.UriSchemeHttp && scheme != Uri.UriSchemeHttps)
                    {
                        num3 = -1;
                    }
                }
                WebRequest webRequest = WebRequest.Create((num3 < 0) ? requestUrl : requestUrl.Substring(0, num3));
                // zpz() takes precedence: NoCacheNoStore, else Reload when zox() is true, else the
                // default policy.
                webRequest.CachePolicy = new RequestCachePolicy((this.options.zpz() ? RequestCacheLevel.NoCacheNoStore : (this.options.zox() ? RequestCacheLevel.Reload : RequestCacheLevel.Default)));
                webRequest.Proxy = null;
                webRequest.Timeout = this.options.zod();
                bool flag = false;
                HttpWebRequest httpWebRequest = webRequest as HttpWebRequest;
                if (httpWebRequest != null)
                {
                    flag = true;
                    // Set on the ServicePoint, which .NET shares between requests to the same host
                    // and port.
                    httpWebRequest.ServicePoint.Expect100Continue = false;
                    if (userAgent != null)
                    {
                        httpWebRequest.UserAgent = userAgent;
                    }
                }
                string text = this.options.zmv();
                if (!string.IsNullOrEmpty(text))
                {
                    string text2 = this.options.zmx();
                    if (!string.IsNullOrEmpty(text2))
                    {
                        // Credentials are set only when both user name and password are non-empty.
                        webRequest.Credentials = new NetworkCredential(text, text2);
                    }
                }
                string text3 = this.options.zon();
                if (!string.IsNullOrEmpty(text3))
                {
                    // Splits the header block on a StringTable separator, resuming two characters
                    // past each match and skipping empty segments; the tail after the last
                    // separator is added too. A header whose first seven characters match another
                    // StringTable string, ignoring case, clears flag.
                    int i = 0;
                    int num = text3.IndexOf(StringTable.aibn(1038273996), StringComparison.Ordinal);
                    while (num >= i)
                    {
                        if (num > i)
                        {
                            webRequest.Headers.Add(text3.Substring(i, num - i));
                            if (flag && text3.Length - i >= 7 && string.Compare(text3, i, StringTable.aibn(1038228633), 0, 7, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                flag = false;
                            }
                        }
                        i = num + 2;
                        num = text3.IndexOf(StringTable.aibn(1038273996), i, StringComparison.Ordinal);
                    }
                    if (i < text3.Length)
                    {
                        webRequest.Headers.Add(text3.Substring(i));
                        if (flag && text3.Length - i >= 7 && string.Compare(text3, i, StringTable.aibn(1038228633), 0, 7, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            flag = false;
                        }
                    }
                }
                // HTTP requests without such a header get a new CookieContainer, which
                // HttpWebRequest needs before it keeps any cookies, for example across redirects.
                if (flag)
                {
                    httpWebRequest.CookieContainer = new CookieContainer();
                }
                if (num3 >= 0)
                {
                    webRequest.Method = StringTable.aibn(1038488772);
                    webRequest.ContentType = StringTable.aibn(1038488793);
                    string s2 = requestUrl.Substring(num3 + 1);
                    // StreamWriter writes UTF-8 without a byte order mark by default, so this
                    // count matches the bytes sent.
                    webRequest.ContentLength = (long)new UTF8Encoding(false).GetByteCount(s2);
                    StreamWriter streamWriter = new StreamWriter(webRequest.GetRequestStream());
                    streamWriter.Write(s2);
                    streamWriter.Close();
                }
                WebResponse webResponse = webRequest.GetResponse();
                try
                {
                    HttpWebResponse httpWebResponse = webResponse as HttpWebResponse;
                    if (httpWebResponse != null)
                    {
                        // The status code fills the first int of the result buffer; the stream
                        // handle goes right after it, at offset sizeof(int).
                        MarshalHelper.vah(resultPtr, (int)httpWebResponse.StatusCode);
                    }
                    StreamHandles.FinalizerDelegate responseHandle = new StreamHandles.FinalizerDelegate(new StreamAdapter(webResponse.GetResponseStream()).lqw);
                    MarshalHelper.val(resultPtr, Marshal.SizeOf(typeof(int)), MarshalHelper.uzv(responseHandle));
                    string contentType = webResponse.ContentType;
                    Uri responseUri = webResponse.ResponseUri;
                    string text4 = (responseUri != null) ? responseUri.ToString() : null;
                    // Empty content type or URI reaches the native side as null.
                    if (contentType == string.Empty)
                    {
                        contentType = null;
                    }
                    if (text4 == string.Empty)
                    {
                        text4 = null;
                    }
                    bool result = !(NativeLoader.alsg(callbackContext, resultPtr, contentType, text4) == IntPtr.Zero);
                    // Stops the stream delegate from being collected before alsg returns.
                    GC.KeepAlive(responseHandle);
                    return result;
                }
                finally
                {
                    // Disposing the response closes its stream, so the stream is readable only
                    // while alsg runs.
                    if (webResponse != null)
                    {
                        ((IDisposable)webResponse).Dispose();
                    }
                }
            }
            catch (WebException ex)
            {
                // An HTTP error response, such as 404, still reports its status code before the
                // callback returns false.
                this.lastException = ex;
                HttpWebResponse httpWebResponse2 = ex.Response as HttpWebResponse;
                if (httpWebResponse2 != null)
                {
                    MarshalHelper.vah(resultPtr, (int)httpWebResponse2.StatusCode);
                }
            }
            catch (Exception ex2)
            {
                this.lastException = ex2;
            }
            return false;
        }), nativeCallback, out this.errorMessage);
    }

    public int FetchUrl(string url)
    {
        return this.Fetch(url, null, null, true);
    }

    public int FetchFile(string filePath)
    {
        return this.Fetch(null, filePath, null, true);
    }

    /// <summary>
    /// Both formatters return the text and store the wrapped exception in lastException through
    /// ErrorFormatter's out parameter.
    /// </summary>
    private string FormatCollectiveError(string message, CollectiveException error)
    {
        return ErrorFormatter.izh(message, StringTable.aibn(1038125313), error, out this.lastException);
    }

    private string FormatError(string message, Exception error)
    {
        return ErrorFormatter.izi(message, StringTable.aibn(1038488711), error, out this.lastException);
    }

    public static void ReportError()
    {
        string message = null;
        Bootstrap.npn(64, out message);
    }

    /// <summary>
    /// Read under the lock on typeof(ServiceHolder) by all three static queries.
    /// </summary>
    private static ResourceFetcher.ServiceHolder sharedHolder;

    private NativeLoader loader;

    private FetchOptions options;

    private TaskQueue queue;

    private string currentUrl;

    private string currentPath;

    private bool firstFlag;

    private int level;

    private bool secondFlag;

    /// <summary>
    /// Filled through Fetch's out argument; non-null marks the last fetch as failed for
    /// GetException and WriteCacheWorker.
    /// </summary>
    private string errorMessage;

    /// <summary>
    /// Set by the callback's catch blocks and by both error formatters.
    /// </summary>
    private Exception lastException;

    private sealed class FileCacheEntry
    {
        public FileCacheEntry()
        {
        }

        internal void WriteFile()
        {
            File.WriteAllBytes(this.filePath, this.data);
        }

        /// <summary>
        /// Returns false without loading when the file length equals data.Length and
        /// ByteComparer.yst accepts the bytes read; otherwise it rewinds, stores the stream handle
        /// one pointer-size into handle, calls NativeLoader.alsf and returns true. A 100-byte file
        /// against 90 bytes of data skips the comparison and loads from position 0.
        /// </summary>
        internal bool VerifyOrLoad()
        {
            using (FileStream fileStream = File.OpenRead(this.filePath))
            {
                if (fileStream.Length == (long)this.data.Length)
                {
                    byte[] array = new byte[this.data.Length];
                    if (fileStream.Read(array, 0, array.Length) == array.Length && ByteComparer.yst(array, this.data))
                    {
                        return false;
                    }
                    fileStream.Position = 0L;
                }
                StreamHandles.FinalizerDelegate streamHandle = new StreamHandles.FinalizerDelegate(new StreamAdapter(fileStream).lqw);
                MarshalHelper.val(this.handle, Marshal.SizeOf(typeof(IntPtr)), MarshalHelper.uzv(streamHandle));
                NativeLoader.alsf(this.target, this.handle);
                GC.KeepAlive(streamHandle);
            }
            return true;
        }

        public IntPtr handle;
        public dje_z7REKLNQ8F87XMTAT7TQ3BZRY5SDTHB3T3VT6JVZM_ejd target;
        public byte[] data;
        public string filePath;
        public Action writeAction;
        public Func<bool> verifyFunc;
    }

    private sealed class WriteCacheWorker : IFileWriter
    {
        public WriteCacheWorker()
        {
        }

        /// <summary>
        /// Runs a nested fetch with no native callback, writing into outputPath through the loader
        /// and queue of a fresh WorkerState seeded with data and length; an error message becomes a
        /// thrown exception, and the WorkerState is disposed either way.
        /// </summary>
        public void WriteCacheEntry(string url, string filePath, bool firstFlag, int level, bool secondFlag, byte[] data, int length, string outputPath)
        {
            WorkerState worker = new WorkerState();
            try
            {
                worker.anip.jii.zsh(data);
                worker.anip.jii.zrs(length);
                using (FileStream fileStream = File.OpenWrite(outputPath))
                {
                    ResourceFetcher fetcher = new ResourceFetcher(worker.xhg, worker.xhs.jij, firstFlag, level, secondFlag);
                    fetcher.Fetch(url, filePath, fileStream, false);
                    // Keeps the WorkerState alive until the fetch using its loader has finished.
                    GC.KeepAlive(worker);
                    if (fetcher.GetErrorMessage() != null)
                    {
                        throw fetcher.GetException();
                    }
                }
            }
            finally
            {
                ((IDisposable)worker).Dispose();
            }
        }
    }

    private interface IFileWriter
    {
        void WriteCacheEntry(string url, string filePath, bool firstFlag, int level, bool secondFlag, byte[] data, int length, string outputPath);
    }

    /// <summary>
    /// The bool is marshaled as one byte and both strings as null-terminated UTF-16 pointers.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool FetchCallback(CallbackContext context, IntPtr resultPtr, [MarshalAs(UnmanagedType.LPWStr)] string url, [MarshalAs(UnmanagedType.LPWStr)] string userAgent);
}
