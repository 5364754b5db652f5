internal sealed partial class ImageUrlLoader {
    /// <summary>
    /// Shared worker host that every static query reads under a lock on typeof(WorkerHost); while
    /// it is null, the counts fall back to fixed values.
    /// </summary>
    private static WorkerHost host;
    private NativeHandle5 nativeHandle;
    private PropertyBag properties;
    private ConnectionOptions connectionOptions;
    private string url;
    private string path;
    private bool useFlag;
    private int mode;
    private bool extraFlag;
    private string errorMessage;
    private System.Exception lastException;
    /// <summary>
    /// Builds the PropertyBag from the same native handle, so request settings read later in
    /// OnRequest come from that handle.
    /// </summary>
    public ImageUrlLoader(NativeHandle5 handle, ConnectionOptions options, bool flag, int loadMode, bool extra) {
        nativeHandle = handle;
        properties = new PropertyBag(nativeHandle);
        connectionOptions = options;
        useFlag = flag;
        mode = loadMode;
        extraFlag = extra;
    }
    /// <summary>
    /// Returns 1 when no host exists; otherwise it returns the retry count reported by the host's
    /// proxy handle.
    /// </summary>
    public static int GetPendingCount() {
        lock (typeof(WorkerHost)) {
            return host == null ? 1 : host.GetHandle().GetRetryCount();
        }
    }
    /// <summary>
    /// The code argument is not read: the call always throws an IGException whose message comes
    /// from a resolved string.
    /// </summary>
    public static void Fail(int code) {
        throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42289330));
    }
    public static bool IsHostActive() {
        lock (typeof(WorkerHost)) {
            return host != null;
        }
    }
    public static int GetActiveCount() {
        lock (typeof(WorkerHost)) {
            return host == null ? 0 : host.GetHandle().GetActiveCount();
        }
    }
    public string GetErrorMessage() {
        return errorMessage;
    }
    /// <summary>
    /// Returns a new exception on each call, built from the stored message with the last caught
    /// exception as its inner exception, or null when Load reported no error.
    /// </summary>
    public System.Exception GetException() {
        if (errorMessage == null) {
            return null;
        }
        return WebAlvetor.ImageGlue.Internal.IGException.Create(errorMessage, lastException);
    }
    /// <summary>
    /// Stores the URL and path, wraps an optional output stream in a copier callback and hands
    /// OnRequest to the native AddImageUrl as its per-request handler; the native call's error text
    /// lands in errorMessage through the out parameter.
    /// </summary>
    private int Load(string sourceUrl, string sourcePath, System.IO.Stream output, bool withArrayOp) {
        url = sourceUrl;
        path = sourcePath;
        NativeCallDispatcher.DispatchCallback outputCallback = null;
        // With no output stream, the native side gets a null output callback.
        if (output != null) {
            outputCallback = new NativeCallDispatcher.DispatchCallback(new StreamMemoryCopier(output).ProcessRegion);
        }
        ArrayOpKind arrayOp = null;
        if (withArrayOp) {
            // The array-op argument is only built when withArrayOp is true; the public loaders
            // pass true, while RequestWorker passes false together with an output file stream.
            arrayOp = new ArrayOpKind(alsq);
        }
        return nativeHandle.AddImageUrl(sourceUrl, sourcePath, useFlag, mode, extraFlag, outputCallback, new ImageUrlLoader.ResponseCallback(OnRequest), arrayOp, out errorMessage);
    }
    public int LoadUrl(string sourceUrl) {
        return Load(sourceUrl, null, null, true);
    }
    public int LoadPath(string sourcePath) {
        return Load(null, sourcePath, null, true);
    }
    /// <summary>
    /// Native code calls this for each resource it needs: it performs the request with System.Net,
    /// writes the status code and a reader function pointer into the response block, then hands the
    /// block back through alxj. Every failure is caught, kept in lastException and returned as
    /// false.
    /// </summary>
    private bool OnRequest(NativeHandle3 context, System.IntPtr response, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string requestUrl, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string userAgent) {
        try {
            int queryIndex = properties.Priority() != 1 ? -1 : requestUrl.IndexOf('?');
            if (queryIndex >= 0) {
                string scheme = new System.Uri(requestUrl).Scheme;
                // Non-HTTP(S) schemes keep the full URL and send no body.
                if (scheme != System.Uri.UriSchemeHttp && scheme != System.Uri.UriSchemeHttps) {
                    queryIndex = -1;
                }
            }
            System.Net.WebRequest request = System.Net.WebRequest.Create(queryIndex < 0 ? requestUrl : requestUrl.Substring(0, queryIndex));
            // Cache level: IsSticky gives NoCacheNoStore, otherwise IsPublic gives Reload,
            // otherwise Default.
            request.CachePolicy = new System.Net.Cache.RequestCachePolicy(properties.IsSticky() ? System.Net.Cache.RequestCacheLevel.NoCacheNoStore : properties.IsPublic() ? System.Net.Cache.RequestCacheLevel.Reload : System.Net.Cache.RequestCacheLevel.Default);
            request.Proxy = null;
            // WebRequest.Timeout is in milliseconds, so Count() is taken as milliseconds here.
            request.Timeout = properties.Count();
            bool useCookies = false;
            System.Net.HttpWebRequest httpRequest = request as System.Net.HttpWebRequest;
            if (httpRequest != null) {
                useCookies = true;
                // Turning off Expect100Continue sends any body at once instead of first waiting
                // for a 100 Continue reply.
                httpRequest.ServicePoint.Expect100Continue = false;
                if (userAgent != null) {
                    httpRequest.UserAgent = userAgent;
                }
            }
            // Credentials are set only when both the user name and the password are non-empty.
            string userName = properties.Title();
            if (!string.IsNullOrEmpty(userName)) {
                string password = properties.Description();
                if (!string.IsNullOrEmpty(password)) {
                    request.Credentials = new System.Net.NetworkCredential(userName, password);
                }
            }
            string headers = properties.Label();
            if (!string.IsNullOrEmpty(headers)) {
                int start = 0;
                int end;
                // Walks a multi-header string split by a separator; start = end + 2 means the
                // separator is two characters long. An empty segment (end == start) is skipped.
                // For "A: 1<sep>B: 2" the loop adds "A: 1", then IndexOf returns -1 and the loop
                // stops.
                for (end = headers.IndexOf(ManifestStrings.ResolveString(-42045813), System.StringComparison.Ordinal); end >= start; end = headers.IndexOf(ManifestStrings.ResolveString(-42045813), start, System.StringComparison.Ordinal)) {
                    if (end > start) {
                        request.Headers.Add(headers.Substring(start, end - start));
                        // A header whose first seven characters match the resolved string
                        // (ignoring case) turns off the automatic cookie container.
                        if (useCookies && headers.Length - start >= 7 && string.Compare(headers, start, ManifestStrings.ResolveString(-42024994), 0, 7, System.StringComparison.OrdinalIgnoreCase) == 0) {
                            useCookies = false;
                        }
                    }
                    start = end + 2;
                }
                // Adds the text after the last separator, such as "B: 2" in the example above,
                // which the loop never reaches.
                if (start < headers.Length) {
                    request.Headers.Add(headers.Substring(start));
                    if (useCookies && headers.Length - start >= 7 && string.Compare(headers, start, ManifestStrings.ResolveString(-42024994), 0, 7, System.StringComparison.OrdinalIgnoreCase) == 0) {
                        useCookies = false;
                    }
                }
            }
            // Only HTTP requests with no matching header get a fresh, empty cookie container.
            if (useCookies) {
                httpRequest.CookieContainer = new System.Net.CookieContainer();
            }
            if (queryIndex >= 0) {
                request.Method = ManifestStrings.ResolveString(-42289277);
                request.ContentType = ManifestStrings.ResolveString(-42289250);
                string body = requestUrl.Substring(queryIndex + 1);
                // ContentLength is the UTF-8 byte count, which matches what StreamWriter writes,
                // because its default encoding is UTF-8 without a BOM.
                request.ContentLength = System.Text.Encoding.UTF8.GetByteCount(body);
                System.IO.StreamWriter writer = new System.IO.StreamWriter(request.GetRequestStream());
                writer.Write(body);
                writer.Close();
            }
            // For HTTP error statuses GetResponse throws WebException, so this path sees only
            // successful responses.
            System.Net.WebResponse webResponse = request.GetResponse();
            try {
                System.Net.HttpWebResponse httpResponse = webResponse as System.Net.HttpWebResponse;
                if (httpResponse != null) {
                    // Response block layout: a 32-bit status at offset 0, then a function pointer
                    // at offset sizeof(int), which is 4.
                    NativeInterop.WriteInt32At(response, (int)httpResponse.StatusCode);
                }
                NativeCallDispatcher.DispatchCallback callback = new NativeCallDispatcher.DispatchCallback(new StreamMemoryCopier(webResponse.GetResponseStream()).ProcessRegion);
                NativeInterop.WriteIntPtrAt(response, System.Runtime.InteropServices.Marshal.SizeOf(typeof(int)), NativeInterop.GetFunctionPointerForDelegate(callback));
                string contentType = webResponse.ContentType;
                string responseUri = webResponse.ResponseUri?.ToString();
                // Empty content type or URI strings are passed to native code as null.
                if (contentType == string.Empty) {
                    contentType = null;
                }
                if (responseUri == string.Empty) {
                    responseUri = null;
                }
                // Success means alxj returned a non-zero pointer. The native side must read the
                // response stream during this call, because the finally block disposes the
                // response afterwards.
                bool result = !(NativeHandle5.alxj(context, response, contentType, responseUri) == System.IntPtr.Zero);
                // The function pointer alone does not keep the delegate alive, so KeepAlive holds
                // it until the native call has returned.
                System.GC.KeepAlive(callback);
                return result;
            } finally {
                if (webResponse != null) {
                    ((System.IDisposable)webResponse).Dispose();
                }
            }
        } catch (System.Net.WebException ex) {
            lastException = ex;
            // An error response still passes its HTTP status to native code, even though the
            // method returns false.
            System.Net.HttpWebResponse errorResponse = ex.Response as System.Net.HttpWebResponse;
            if (errorResponse != null) {
                NativeInterop.WriteInt32At(response, (int)errorResponse.StatusCode);
            }
        } catch (System.Exception other) {
            lastException = other;
        }
        return false;
    }
    private string CombineErrors(string message, WebAlvetor.TaskGarden.CollectiveException error) {
        // Like BuildError, this replaces lastException through its out parameter.
        return ImageGlueHelpers.CombineExceptionMessages(message, ManifestStrings.ResolveString(-42194362), error, out lastException);
    }
    private string BuildError(string message, System.Exception error) {
        return ImageGlueHelpers.BuildErrorMessage(message, ManifestStrings.ResolveString(-42289216), error, out lastException);
    }
    public static void InitializeNative() {
        string value = null;
        // The output value of ConfigureMSHtml is discarded.
        ImageGlueSettings.ConfigureMSHtml(64, out value);
    }
    /// <summary>
    /// Holds bytes for a file and the native target that receives its contents when the copy on
    /// disk differs.
    /// </summary>
    private sealed class CachedFile {
        public System.IntPtr target;
        public NativeHandle4 handle;
        public byte[] data;
        public string filePath;
        public System.Action writeAction;
        public System.Func<bool> readCheck;
        public CachedFile() {
        }
        internal void WriteFile() {
            System.IO.File.WriteAllBytes(filePath, data);
        }
        /// <summary>
        /// Returns false when the file on disk equals data byte for byte. Otherwise it streams the
        /// file to native code through a reader pointer at offset sizeof(IntPtr) of target and
        /// returns true.
        /// </summary>
        internal bool ValidateFile() {
            using (System.IO.FileStream stream = System.IO.File.OpenRead(filePath)) {
                NativeCallDispatcher.DispatchCallback callback;
                if (stream.Length == data.Length) {
                    byte[] existing = new byte[data.Length];
                    // A short read is treated as a mismatch, so the file is still streamed.
                    if (stream.Read(existing, 0, existing.Length) == existing.Length && ByteArrayComparer.ArraysEqual(existing, data)) {
                        return false;
                    }
                    // The comparison read moved the stream, so it is rewound before the copier
                    // reads it from the start.
                    stream.Position = 0L;
                }
                callback = new NativeCallDispatcher.DispatchCallback(new StreamMemoryCopier(stream).ProcessRegion);
                NativeInterop.WriteIntPtrAt(target, System.Runtime.InteropServices.Marshal.SizeOf(typeof(System.IntPtr)), NativeInterop.GetFunctionPointerForDelegate(callback));
                NativeHandle5.Call(handle, target);
                System.GC.KeepAlive(callback);
            }
            return true;
        }
    }
    /// <summary>
    /// Creates a retained temporary directory, document options pointing at it, and a proxy that
    /// runs RequestWorker with a file buffer in that directory.
    /// </summary>
    private sealed class WorkerHost {
        private static SerializationCache cache;
        private TemporaryDirectory tempDirectory;
        private ProxyHandle<IRequestWorker> proxy;
        public WorkerHost(ConnectionOptions options) {
            tempDirectory = new TemporaryDirectory(ManifestStrings.ResolveString(-42289298));
            tempDirectory.SetRetained(true);
            DocumentOptions documentOptions = new DocumentOptions();
            documentOptions.SetDocument(0);
            documentOptions.SetEncryption(ImageGlueSettings.GetWindowsSupportLevel());
            documentOptions.SetFilePath(tempDirectory.GetDirectoryPath());
            documentOptions.SetDeleteMethod(WebAlvetor.TaskGarden.TerminationDeleteMethod.CommandLineDelay);
            if (options != null) {
                options.ApplyTo(documentOptions);
            }
            TempFileBuffer buffer = new TempFileBuffer(System.IO.Path.Combine(tempDirectory.GetDirectoryPath(), ManifestStrings.ResolveString(-42289285)), 0, 0, (JobFileOptions)1);
            // The static serialization cache is set up only on the first construction and then
            // reused.
            if (cache == null) {
                SerializationCache.EnsureInitialized(ref cache);
            }
            proxy = ProxyHandle<IRequestWorker>.Create<RequestWorker>(cache, documentOptions, buffer, true, 1);
            // Caller options shape the document options before the proxy is created, and also the
            // proxy after creation.
            ConnectionOptions.ApplyDefaults<IRequestWorker>(options, proxy);
        }
        public ProxyHandle<IRequestWorker> GetHandle() {
            return proxy;
        }
    }
    private sealed class RequestWorker : IRequestWorker {
        public RequestWorker() {
        }
        /// <summary>
        /// Runs on the worker side: restores the HTML options from the serialized state, writes the
        /// fetched data into outputPath, and turns a reported error into an exception.
        /// </summary>
        public void Fetch(string url, string path, bool flag, int mode, bool extraFlag, byte[] state, int bottom, string outputPath) {
            Document2 document = new Document2();
            try {
                document.HtmlOptionsProperty.Options.LoadState(state);
                document.HtmlOptionsProperty.Options.SetBottom(bottom);
                using (System.IO.FileStream output = System.IO.File.OpenWrite(outputPath)) {
                    ImageUrlLoader loader = new ImageUrlLoader(document.nativeDocument, document.htmlOptions.connectionOptions, flag, mode, extraFlag);
                    loader.Load(url, path, output, false);
                    // Keeps the document, which owns the native handle, reachable until Load has
                    // returned.
                    System.GC.KeepAlive(document);
                    if (loader.GetErrorMessage() != null) {
                        throw loader.GetException();
                    }
                }
            } finally {
                ((System.IDisposable)document).Dispose();
            }
        }
    }
    private interface IRequestWorker {
        void Fetch(string url, string path, bool flag, int mode, bool extraFlag, byte[] state, int bottom, string outputPath);
    }
    /// <summary>
    /// The result is marshalled as a one-byte bool, and both strings as UTF-16 wide-character
    /// pointers, to match the native caller.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal delegate bool ResponseCallback(NativeHandle3 context, System.IntPtr response, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string url, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string userAgent);
}
