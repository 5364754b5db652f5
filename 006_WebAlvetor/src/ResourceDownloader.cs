/*
 * Downloads a web resource and the files it leads to, then writes them to disk or builds a report
 * from them. Each public entry point sets Mode and checks the target with ValidatePath. It then
 * creates a WorkerPool sized by the connection and retry limits, queues ProcessRequest for the
 * root URL and blocks in Wait. ProcessRequest hands each request to a PageDownloader built around
 * this instance. Files, keyed by absolute URI, is the state shared with those workers:
 * QueueDownloadCore reads it under its SyncRoot, and every entry point clears it in finally so the
 * next call starts empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;

using System.Text;
using System.CodeDom;
using System.CodeDom.Compiler;

using System.Drawing.Imaging;

using WebAlvetor.IG.Atoms;

    internal sealed partial class ResourceDownloader : IDisposable
    {
		/// <summary>
		/// A queued URL together with the local path to save it under, which is empty when no path
		/// is known.
		/// </summary>
		private sealed class DownloadRequest { public Uri Address; public DownloadRequest(Uri address) : this(address, string.Empty) { }
		public string LocalPath = string.Empty; public DownloadRequest(Uri address, string localPath) { Address = address; LocalPath = localPath; } }

		public string SavedName;
        public Dictionary<string, EncodedText> Files = new Dictionary<string, EncodedText>();
        public RewriteMode Mode = RewriteMode.None;
        private WorkerPool? _pool;
		private object _lock = new();
		private int _timeout = 60000;
        private string _fileName = string.Empty;
        private string _referrerUrl = string.Empty;
        private string _cookieHeader = string.Empty;
        private string _acceptHeader = string.Empty;
        private string _userAgent = string.Empty;
        private string _authToken = string.Empty;
        private string _defaultExtension = ManifestStrings.ResolveString(-42226863);
		private System.Text.Encoding? _encoding;
        private bool _keepAlive = true;
        /// <summary>
        /// Both limits go to every WorkerPool created here; _maxRetries also bounds how often
        /// QueueDownloadCore re-queues a known URL.
        /// </summary>
        private short _maxConnections = 5;
        private short _maxRetries = 3;
		/// <summary>
		/// Shared by all instances. TraceInfo gates the start, end and response messages, and
		/// TraceError gates LogError.
		/// </summary>
		private static TraceSwitch _traceSwitch = new TraceSwitch(ManifestStrings.ResolveString(-42226797), ManifestStrings.ResolveString(-42226692));

        public ResourceDownloader()
        {
			return;
		}
		public int GetTimeout()
		{
			return _timeout;
		}
		public void SetTimeout(int value) { this._timeout = value; }
		public string GetFileName() { return _fileName; }
		public void SetFileName(string value) { _fileName = value; }
		public string GetReferrerUrl() { return _referrerUrl; }
		public void SetReferrerUrl(string value) { _referrerUrl = value; }
		public string GetCookieHeader() { return _cookieHeader; }
		public void SetCookieHeader(string value) { _cookieHeader = value; }
		public string GetAcceptHeader() { return _acceptHeader; }
		public void SetAcceptHeader(string value) { _acceptHeader = value; }
		public string GetUserAgent() { return _userAgent; }
		public void SetUserAgent(string value) { _userAgent = value; }
		public string GetAuthToken() { return _authToken; }
		public void SetAuthToken(string value) { _authToken = value; }
		public string GetDefaultExtension() { return _defaultExtension; }
		public void SetDefaultExtension(string value) { _defaultExtension = value; }
		public System.Text.Encoding? GetEncoding() { return _encoding; }
		public void SetEncoding(System.Text.Encoding? value) { _encoding = value; }
		public bool GetKeepAlive() { return _keepAlive; }
		public void SetKeepAlive(bool value) { _keepAlive = value; }
		public short GetMaxConnections() { return _maxConnections; }
		public void SetMaxConnections(short value) { _maxConnections = value; }
		public short GetMaxRetries() { return _maxRetries; }
		public void SetMaxRetries(short value) { _maxRetries = value; }
		/// <summary>
		/// Disposes the pool left by the last download and clears the field, so a second call does
		/// nothing.
		/// </summary>
		public void Dispose()
        {
			if (_pool != null)
			{
				_pool.Dispose();
				_pool = null;
			}
			return;
        }
        public void Download(string url)
        {
            Download(url, Environment.CurrentDirectory);
        }
        /// <summary>
        /// Folder mode: once the pool drains, the entry with empty Text is saved at path. Every
        /// other entry's Text is taken as relative to path's directory, so with path /out/site.ext
        /// an entry img/a.png goes to /out/img/a.png.
        /// </summary>
        public void Download(string url, string path)
        {
            // Mode must be set before ValidatePath, which throws while Mode is None.
            this.Mode = RewriteMode.Folder;
            Trace.WriteLineIf(_traceSwitch.TraceInfo, string.Format(ManifestStrings.ResolveString(-42226749), DateTime.Now, Environment.NewLine));
            try
            {
                // ValidatePath returns false for an extensionless path whose directory does not
                // exist; then nothing is downloaded and no error is raised.
                if (ValidatePath(path))
                {
                    DownloadRequest request = new DownloadRequest(new Uri(url));
                    EncodedText? entry = default;

                    _pool = new WorkerPool(_maxConnections, _maxRetries);
                    _pool.Enqueue2(ProcessRequest, request, 0);
                    _pool.Wait();
                    // A path without an extension is a directory. The file name is built from
                    // _fileName after decoding its numeric entities and replacing invalid
                    // characters.
                    if (!Path.HasExtension(path)) { path = Path.Combine(path, SanitizeFileName(ResourceRewriter.DecodeNumericEntities(_fileName)) + ManifestStrings.ResolveString(-42071166)); }
                    foreach (string key in Files.Keys)
                    {
                        entry = Files[key];
                        if (entry.Text == String.Empty)
                        {
                            entry.Text = path;
                        }
                        else
                        {
                            entry.Text = Path.Combine(Path.GetDirectoryName(path)!, entry.Text);
                        }
                        SaveFile(entry);
                    }
                }
				return;
            }
            catch (Exception error)
            {
                // Failures are logged and rethrown; finally still clears Files and writes the end
                // trace.
                LogError(this, String.Empty, error);
                throw;
            }
            finally
            {
                Files.Clear();
                Trace.WriteLineIf(_traceSwitch.TraceInfo, string.Format(ManifestStrings.ResolveString(-42226732), DateTime.Now, Environment.NewLine));
            }
        }
        /// <summary>
        /// Report mode downloads the same way, but instead of saving Files it builds a
        /// DiagnosticReportWriter over this instance and saves its report to path. SavedName is
        /// reset first.
        /// </summary>
        public void DownloadFile(string url, string path)
        {
            SavedName = null;
            Mode = RewriteMode.Report;
            Trace.WriteLineIf(_traceSwitch.TraceInfo, string.Format(ManifestStrings.ResolveString(-42226749), DateTime.Now, Environment.NewLine));
            try
            {
                if (ValidatePath(path))
                {
                    DownloadRequest request = new DownloadRequest(new Uri(url));

                    _pool = new WorkerPool(_maxConnections, _maxRetries);
                    _pool.Enqueue2(ProcessRequest, request, 0);
                    _pool.Wait();
                    if (!Path.HasExtension(path)) { path = Path.Combine(path, SanitizeFileName(ResourceRewriter.DecodeNumericEntities(_fileName))) + ManifestStrings.ResolveString(-42227653); }
                    DiagnosticReportWriter report = new DiagnosticReportWriter(this);
                    report.BuildReport();
                    report.SaveReport(path);
                }
				return;
            }
            catch (Exception error)
            {
                LogError(this, String.Empty, error);
                throw;
            }
            finally
            {
                Files.Clear();
                Trace.WriteLineIf(_traceSwitch.TraceInfo, string.Format(ManifestStrings.ResolveString(-42226732), DateTime.Now, Environment.NewLine));
            }
        }
        public void DownloadFile(string url)
        {
            DownloadFile(url, Environment.CurrentDirectory);
        }
        public void DownloadWithDefaultExtension(string url, string path)
        {
            DownloadWithExtension(url, path, ManifestStrings.ResolveString(-42071166));
        }
        public void DownloadWithDefaultExtension(string url)
        {
            DownloadWithDefaultExtension(url, Environment.CurrentDirectory);
        }
        public void DownloadWithAlternateExtension(string url, string path)
        {
            DownloadWithExtension(url, path, ManifestStrings.ResolveString(-42175600));
        }
        public void DownloadWithAlternateExtension(string url)
        {
            DownloadWithAlternateExtension(url, Environment.CurrentDirectory);
        }
        /// <summary>
        /// If path has an extension, it becomes the output file and its extension replaces the
        /// requested one. Mode is chosen from the resulting extension, and one matching neither
        /// known value leaves Mode None, so ValidatePath throws. The root entry is added to Files
        /// before the pool starts, so it is already known when workers run.
        /// </summary>
        private void DownloadWithExtension(string url, string path, string extension)
        {
            EncodedText entry = new EncodedText();
            if (Path.HasExtension(path))
            {
                entry.Text = path;
                extension = Path.GetExtension(path);
            }
            Mode = extension == ManifestStrings.ResolveString(-42071166) ? RewriteMode.DefaultExtension : extension == ManifestStrings.ResolveString(-42175600) ? RewriteMode.AlternateExtension : RewriteMode.None;
            Trace.WriteLineIf(_traceSwitch.TraceInfo, string.Format(ManifestStrings.ResolveString(-42226749), DateTime.Now, Environment.NewLine));
            try
            {
                if (ValidatePath(path))
                {
					Uri uri = new Uri(url);
					Files.Add(uri.AbsoluteUri, entry);
					_pool = new WorkerPool(_maxConnections, _maxRetries);
					_pool.Enqueue2(ProcessRequest, new DownloadRequest(uri), entry.Version - 1);
					_pool.Wait();
					// The entry is read back from Files after Wait. If its Text is still empty, a
					// name is built from path, the sanitized _fileName and the extension.
					if (Files.TryGetValue(uri.AbsoluteUri, out entry))
					{
						if (entry.Text == string.Empty)
						{
							entry.Text = Path.Combine(path, SanitizeFileName(ResourceRewriter.DecodeNumericEntities(_fileName))) + extension;
						}
						SaveFile(entry);
					}
				}
				return;
            }
            catch (Exception error)
            {
                LogError(this, String.Empty, error);
                throw;
            }
            finally
            {
                Files.Clear();
                Trace.WriteLineIf(_traceSwitch.TraceInfo, string.Format(ManifestStrings.ResolveString(-42226732), DateTime.Now, Environment.NewLine));
            }
        }
        /// <summary>
        /// A null state is ignored; otherwise a PageDownloader for this instance downloads the
        /// request's address into its LocalPath.
        /// </summary>
        private void ProcessRequest(object? state)
        {
            if (state != null)
            {
                PageDownloader page = new PageDownloader(this) { CurrentUri = ((DownloadRequest)state).Address };
                page.Download(((DownloadRequest)state).LocalPath);
            }
        }
        internal void QueueDownload(Uri uri, string localPath, short attempt)
        {
            QueueDownloadCore(uri, localPath, attempt);
        }
        /// <summary>
        /// Under the lock on Files, a URI not yet in Files is queued as a first attempt. A known
        /// URI is queued again only when attempt is at least 1 and its incremented Version stays
        /// within _maxRetries. A known URI with attempt 0 is ignored, so duplicate requests are not
        /// queued twice. With the default limit of 3, a retry that raises Version to 4 is dropped.
        /// Retries reuse the entry's Text as the local path.
        /// </summary>
        private void QueueDownloadCore(Uri uri, string localPath, short attempt)
        {
            lock (((System.Collections.ICollection?)Files).SyncRoot!)
            {
                if (!Files.ContainsKey(uri.AbsoluteUri))
                {
                    _pool!.Enqueue2(ProcessRequest, new DownloadRequest(uri, localPath), 0);
                    return;
                }
                if (attempt >= 1)
                {
                    EncodedText entry = Files[uri.AbsoluteUri];
                    if (++entry.Version <= _maxRetries)
                    {
                        _pool!.Enqueue2(ProcessRequest, new DownloadRequest(uri, entry.Text), entry.Version - 1);
                    }
                }
            }
        }
        /// <summary>
        /// Nothing is written when the entry has no target path or no data. With a TextEncoding,
        /// the bytes are decoded to characters, and BinaryWriter writes those characters as UTF-8,
        /// the default for this constructor. Otherwise the bytes are written unchanged, and
        /// FileMode.Create replaces any existing file.
        /// </summary>
        private void SaveFile(EncodedText file)
        {
            if (file.Text == string.Empty || file.Data == null) { return; }

            FileStream stream = null!;
            String directory = Path.GetDirectoryName(file.Text)!;
            try
            {
                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory)) { Directory.CreateDirectory(directory); }
                stream = new FileStream(file.Text, FileMode.Create);
                var writer = new BinaryWriter(stream);
                if (file.TextEncoding != null) { writer.Write(file.TextEncoding.GetChars(file.Data)); } else { writer.Write(file.Data); }
            }
            finally
            {
                if (stream != null) { stream.Close(); }
            }
        }
        /// <summary>
        /// Throws for a null or empty path, a path with invalid characters, and while Mode is None.
        /// A path with an extension is treated as a file: it sets _fileName to the name without
        /// extension (/out/page.txt gives page) and returns true. Otherwise the path is a
        /// directory, and the result is whether that directory exists.
        /// </summary>
        private bool ValidatePath(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(ManifestStrings.ResolveString(-42227658));
            }
            if (path.Length == 0)
            {
                throw new ArgumentException(ManifestStrings.ResolveString(-42296479), ManifestStrings.ResolveString(-42227699));
            }
            if (path.IndexOfAny(Path.GetInvalidPathChars()) != -1)
            {
                throw new ArgumentException(ManifestStrings.ResolveString(-42296483) + path, ManifestStrings.ResolveString(-42227688));
            }
            if (this.Mode == RewriteMode.None)
            {
                throw new System.ArgumentException(ManifestStrings.ResolveString(-42227689));
            }
            if (Path.HasExtension(path))
            {
                _fileName = Path.GetFileNameWithoutExtension(path);
            }
            else
            {
                return Directory.Exists(path);
            }
            return true;
        }
		/// <summary>
		/// The round trip through Encoding.Default replaces characters that encoding cannot
		/// represent. Each InvalidFileName match is then replaced, and surrounding whitespace is
		/// trimmed.
		/// </summary>
		private string SanitizeFileName(string name)
		{
			string text = Encoding.Default.GetString(Encoding.Default.GetBytes(name));
			return RewritePatterns.InvalidFileName.Replace(text, ManifestStrings.ResolveString(-42174683)).ToString().Trim();
		}
		/// <summary>
		/// Both log methods build the message in a local builder and hold _lock while writing, so
		/// messages from worker threads are written one at a time.
		/// </summary>
		internal void LogResponse(string url, HttpStatusCode status)
		{
			lock(_lock)
			{
				System.Text.StringBuilder message = new System.Text.StringBuilder(ManifestStrings.ResolveString(-42227598));
				_ = message.Append(url).Append(Environment.NewLine).AppendFormat(ManifestStrings.ResolveString(-42227636), []).Append(status.ToString()).Append(Environment.NewLine);
				Trace.WriteLineIf(_traceSwitch.TraceInfo, message.ToString());
			}
		}
		internal void LogError(object source, string text, Exception error)
		{
			lock(_lock)
			{
				System.Text.StringBuilder message = new System.Text.StringBuilder(ManifestStrings.ResolveString(-42227631));
				_ = message.Append(source.ToString()).Append(Environment.NewLine).Append(ManifestStrings.ResolveString(-42227524)).Append(text).Append(Environment.NewLine).Append(ManifestStrings.ResolveString(-42227569)).Append(error.Message).Append(Environment.NewLine);
				Trace.WriteLineIf(_traceSwitch.TraceError, message.ToString());
			}
		}
	}
