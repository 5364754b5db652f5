/*
 * Runs a native fetch through a handle and serves its resource requests over WebRequest. Execute
 * stores the address or file path, wraps an optional output stream and passes FetchResource to
 * handle.akrr as a callback. Each callback downloads one address, writes the status code and a
 * response stream key into the native result block, and keeps any failure in lastException, while
 * akrr returns error text into lastError. A static DownloadScheduler, read under a lock on its
 * type, backs the count checks, and FileDownloadWorker runs a job that writes into a file.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Runtime.InteropServices;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.TaskGarden;
using int32 = System.Int32;

internal sealed partial class HttpFetchJob {
    /// <summary>
    /// Shared by all jobs and read only while holding the lock on typeof(DownloadScheduler).
    /// </summary>
    private static DownloadScheduler scheduler;
    private NativeHandle2 handle;
    private RequestOptions options;
    private TaskHost host;
    private string url;
    private string filePath;
    private bool primaryFlag;
    private int32 optionValue;
    private bool secondaryFlag;
    private string lastError;
    private Exception lastException;

    public HttpFetchJob(NativeHandle2 nativeHandle, TaskHost taskHost, bool primary, int32 option, bool secondary) {
        handle = nativeHandle;
        options = new RequestOptions(handle);
        host = taskHost;
        primaryFlag = primary;
        optionValue = option;
        secondaryFlag = secondary;
    }

    /// <summary>
    /// Without a scheduler the pending count is reported as 1, while GetActiveCount reports 0.
    /// </summary>
    public static int32 GetPendingCount() {
        lock (typeof(DownloadScheduler)) {
            return scheduler == null ? 1 : scheduler.GetWorkerQueue().jbz();
        }
    }

    public static void ThrowNotSupported(int32 value) {
        throw WebAlvetor.ImageGlue.Internal.IGException.Create(ResourceStrings.kbv(-1749205407));
    }

    public static bool IsWorkerRunning() {
        lock (typeof(DownloadScheduler)) {
            return scheduler != null;
        }
    }

    public static int32 GetActiveCount() {
        lock (typeof(DownloadScheduler)) {
            return scheduler == null ? 0 : scheduler.GetWorkerQueue().jcl();
        }
    }

    public string GetLastError() {
        return lastError;
    }

    /// <summary>
    /// Returns null when akrr gave no error text. Otherwise it wraps the text with the last
    /// captured exception as the inner cause, so a failure inside FetchResource surfaces with its
    /// own exception.
    /// </summary>
    public Exception CreateLastException() {
        if (lastError == null) {
            return null;
        }

        return WebAlvetor.ImageGlue.Internal.IGException.Create(lastError, lastException);
    }

    /// <summary>
    /// An output stream, if given, reaches native code as an InfoKey built from an atu wrapper.
    /// withOperations adds an AtomOpKind bound to akvw, which FileDownloadWorker leaves out.
    /// </summary>
    private int32 Execute(string address, string path, Stream output, bool withOperations) {
        url = address;
        filePath = path;

        dje_z4NEVEJEA2M2ZPG9L3WFTNB2SYQ8BWVJ3G8MN5DW4AYSVJA2_ejd.InfoKey outputKey = null;
        if (output != null) {
            outputKey = new dje_z4NEVEJEA2M2ZPG9L3WFTNB2SYQ8BWVJ3G8MN5DW4AYSVJA2_ejd.InfoKey(new atu(output).qwc);
        }

        AtomOpKind operation = null;
        if (withOperations) {
            operation = new AtomOpKind(akvw);
        }

        return handle.akrr(address, path, primaryFlag, optionValue, secondaryFlag, outputKey, new RequestHandler(FetchResource), operation, out lastError);
    }

    public int32 ExecuteUrl(string address) {
        return Execute(address, null, null, true);
    }

    public int32 ExecuteFile(string path) {
        return Execute(null, path, null, true);
    }

    /// <summary>
    /// Called from native code once per resource. It returns true only when the response was handed
    /// on and akph returned non-zero. Every exception is stored in lastException rather than thrown
    /// back into the native caller.
    /// </summary>
    private bool FetchResource(aql context, nint result, string address, string userAgent) {
        try {
            // When ojd() is 1, the query part of an http or https address is sent as a request
            // body instead of in the URL. Other schemes keep the full address.
            int32 queryIndex = options.ojd() != 1 ? -1 : address.IndexOf('?');
            if (queryIndex >= 0) {
                string scheme = new Uri(address).Scheme;
                if (scheme != Uri.UriSchemeHttp && scheme != Uri.UriSchemeHttps) {
                    queryIndex = -1;
                }
            }

            WebRequest request = WebRequest.Create(queryIndex < 0 ? address : address.Substring(0, queryIndex));
            // Cache level 6 is RequestCacheLevel.NoCacheNoStore, 5 is Reload and 0 is Default,
            // with okj() checked before ojh().
            request.CachePolicy = new RequestCachePolicy((RequestCacheLevel)(options.okj() ? 6 : options.ojh() ? 5 : 0));
            request.Proxy = null;
            request.Timeout = options.oin();

            bool addCookies = false;
            HttpWebRequest httpRequest = request as HttpWebRequest;
            if (httpRequest != null) {
                addCookies = true;
                // Turning off the Expect: 100-continue handshake sends request bodies without
                // waiting for an interim response.
                httpRequest.ServicePoint.Expect100Continue = false;

                if (userAgent != null) {
                    httpRequest.UserAgent = userAgent;
                }
            }

            string userName = options.ohf();
            // Credentials are set only when both the user name and the password are non-empty.
            if (!string.IsNullOrEmpty(userName)) {
                string password = options.ohh();
                if (!string.IsNullOrEmpty(password)) {
                    request.Credentials = new NetworkCredential(userName, password);
                }
            }

            // The header string is split on a resource separator. start moves two characters past
            // each separator, empty segments are skipped, and any tail after the last separator is
            // added as well. A header whose first seven characters match a resource string,
            // compared case-insensitively, turns off the automatic cookie container.
            string headers = options.oix();
            if (!string.IsNullOrEmpty(headers)) {
                int32 start = 0;
                int32 separator = headers.IndexOf(ResourceStrings.kbv(-1749423547), StringComparison.Ordinal);
                while (separator >= start) {
                    if (separator > start) {
                        request.Headers.Add(headers.Substring(start, separator - start));

                        if (addCookies && headers.Length - start >= 7 && string.Compare(headers, start, ResourceStrings.kbv(-1749468929), 0, 7, StringComparison.OrdinalIgnoreCase) == 0) {
                            addCookies = false;
                        }
                    }

                    start = separator + 2;
                    separator = headers.IndexOf(ResourceStrings.kbv(-1749423547), start, StringComparison.Ordinal);
                }

                if (start < headers.Length) {
                    request.Headers.Add(headers.Substring(start));
                    if (addCookies && headers.Length - start >= 7 && string.Compare(headers, start, ResourceStrings.kbv(-1749468929), 0, 7, StringComparison.OrdinalIgnoreCase) == 0) {
                        addCookies = false;
                    }
                }
            }

            // httpRequest is non-null here, because addCookies is set to true only for an
            // HttpWebRequest.
            if (addCookies) {
                httpRequest.CookieContainer = new CookieContainer();
            }

            if (queryIndex >= 0) {
                request.Method = ResourceStrings.kbv(-1749205458);
                request.ContentType = ResourceStrings.kbv(-1749205455);
                string postData = address.Substring(queryIndex + 1);
                request.ContentLength = global::System.Text.Encoding.UTF8.GetByteCount(postData);

                StreamWriter writer = new StreamWriter(request.GetRequestStream());
                writer.Write(postData);
                writer.Close();
            }

            using (WebResponse response = request.GetResponse()) {
                HttpWebResponse httpResponse = response as HttpWebResponse;
                if (httpResponse != null) {
                    MediaWriter.jdu(result, (int32)httpResponse.StatusCode);
                }

                dje_z4NEVEJEA2M2ZPG9L3WFTNB2SYQ8BWVJ3G8MN5DW4AYSVJA2_ejd.InfoKey responseKey = new dje_z4NEVEJEA2M2ZPG9L3WFTNB2SYQ8BWVJ3G8MN5DW4AYSVJA2_ejd.InfoKey(new atu(response.GetResponseStream()).qwc);
                // The response stream key goes into the result block one int-size past the status
                // code.
                MediaWriter.jdy(result, Marshal.SizeOf(typeof(int32)), MediaWriter.jdi(responseKey));

                string contentType = response.ContentType;
                string responseUri = response.ResponseUri?.ToString();
                // An empty content type or URI is passed on as null.
                if (contentType == string.Empty) {
                    contentType = null;
                }
                if (responseUri == string.Empty) {
                    responseUri = null;
                }

                bool succeeded = NativeHandle2.akph(context, result, contentType, responseUri) != nint.Zero;
                // Keeps the stream key reachable until akph returns. The using block then disposes
                // the response, so the stream is valid only during that callback.
                GC.KeepAlive(responseKey);
                return succeeded;
            }
        }
        catch (WebException ex) {
            lastException = ex;

            // An HTTP error response still records its status code before the method returns
            // false.
            HttpWebResponse httpResponse = ex.Response as HttpWebResponse;
            if (httpResponse != null) {
                MediaWriter.jdu(result, (int32)httpResponse.StatusCode);
            }
        }
        catch (Exception ex) {
            lastException = ex;
        }
        return false;
    }

    private string FormatCollectiveError(string message, CollectiveException errors) {
        return ql.ihd(message, ResourceStrings.kbv(-1749296565), errors, out lastException);
    }

    private string FormatError(string message, Exception error) {
        return ql.ihe(message, ResourceStrings.kbv(-1749205009), error, out lastException);
    }

    public static void ResetState() {
        string value = null;
        aiv.ntg(64, out value);
    }

    /// <summary>
    /// Creates a temporary directory, task settings and a file location inside that directory, then
    /// builds a queue of FileDownloadWorker instances and registers it with the host. sharedContext
    /// is static and is initialized only while it is still null.
    /// </summary>
    private sealed class DownloadScheduler {
        private static aji sharedContext;

        private sa tempDirectory;
        private si<IDownloadWorker> workerQueue;

        public DownloadScheduler(TaskHost taskHost) {
            tempDirectory = new sa(ResourceStrings.kbv(-1749205363));
            tempDirectory.iwg(true);

            dda settings = new dda();
            settings.aiet(default(buh));
            settings.aifh(aiv.nso());
            settings.aifj(tempDirectory.iwh());
            settings.aifl(TerminationDeleteMethod.CommandLineDelay);
            // A null host skips aaws, but the queue is still passed to TaskHost.aawt with that
            // null host.
            if (taskHost != null) {
                taskHost.aaws(settings);
            }
            aah location = new aah(Path.Combine(tempDirectory.iwh(), ResourceStrings.kbv(-1749205358)), (ajm)0, (cbp)0, (bkz)1);
            if (sharedContext == null) {
                aji.nwv(ref sharedContext);
            }
            workerQueue = si<IDownloadWorker>.jbw<FileDownloadWorker>(sharedContext, settings, location, true, 1);
            TaskHost.aawt(taskHost, workerQueue);
        }

        public si<IDownloadWorker> GetWorkerQueue() {
            return workerQueue;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool RequestHandler(aql context, nint result, [MarshalAs(UnmanagedType.LPWStr)] string address, [MarshalAs(UnmanagedType.LPWStr)] string userAgent);

    private sealed class FileDownloadWorker : IDownloadWorker {
        public FileDownloadWorker() { }

        /// <summary>
        /// Runs one job in a new session loaded with the given settings bytes, writing into
        /// outputPath. Any recorded error is rethrown as an exception so the caller sees the
        /// failure.
        /// </summary>
        public void WriteDownloadedFile(string address, string path, bool primary, int32 option, bool secondary, byte[] settingsData, int32 settingsLength, string outputPath) {
            using (var session = new con()) {
                session.amhy.udi.omr(settingsData);
                session.amhy.udi.omc(settingsLength);

                using (var output = File.OpenWrite(outputPath)) {
                    HttpFetchJob job = new HttpFetchJob(session.aeby, session.aeck.udj, primary, option, secondary);
                    job.Execute(address, path, output, false);
                    // Keeps the session alive until Execute returns, since the job was built from
                    // its members.
                    GC.KeepAlive(session);

                    if (job.GetLastError() != null) {
                        throw job.CreateLastException();
                    }
                }
            }
        }
    }

    private sealed class CacheFileEntry {
        public nint handle;
        public GenericCallbackHandle callbackTarget;
        public byte[] contents;
        public string cachePath;
        public Action onComplete;
        public Func<bool> shouldCancel;

        public CacheFileEntry() { }

        internal void WriteContents() {
            File.WriteAllBytes(cachePath, contents);
        }

        /// <summary>
        /// When the file's length and bytes match contents, returns false and does nothing.
        /// Otherwise the stream is rewound and passed by key to callbackTarget through handle, and
        /// the method returns true. A short read counts as changed, and a 10-byte file against 12
        /// bytes of contents skips the comparison.
        /// </summary>
        internal bool WriteIfChanged() {
            using (FileStream stream = File.OpenRead(cachePath)) {
                if (stream.Length == contents.Length) {
                    byte[] existing = new byte[contents.Length];
                    if (stream.Read(existing, 0, existing.Length) == existing.Length && bnv.weo(existing, contents)) {
                        return false;
                    }
                    stream.Position = 0L;
                }

                dje_z4NEVEJEA2M2ZPG9L3WFTNB2SYQ8BWVJ3G8MN5DW4AYSVJA2_ejd.InfoKey streamKey = new dje_z4NEVEJEA2M2ZPG9L3WFTNB2SYQ8BWVJ3G8MN5DW4AYSVJA2_ejd.InfoKey(new atu(stream).qwc);
                // The stream key is stored one pointer-size into handle before akpg runs, and
                // KeepAlive holds it until that call returns.
                MediaWriter.jdy(handle, Marshal.SizeOf(typeof(nint)), MediaWriter.jdi(streamKey));
                NativeHandle2.akpg(callbackTarget, handle);
                GC.KeepAlive(streamKey);
            }
            return true;
        }
    }

    private interface IDownloadWorker {
        void WriteDownloadedFile(string address, string path, bool primary, int32 option, bool secondary, byte[] settingsData, int32 settingsLength, string outputPath);
    }
}
