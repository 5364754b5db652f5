/*
 * Runs one external conversion job. It validates the library and data files that NativeSessionPool
 * provides, builds a command line from a ReportBuilder, hands it to a SharedFileCache job, and
 * returns a DocumentInfo carrying the config file path. Temporary paths come from one retained
 * directory shared by every session in the process. Convert registers the session with
 * NativeSessionPool.Instance and releases it in a finally block, writing failures to an internal
 * log; Dispose releases the job handle.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;

internal sealed class ConversionSession : IDisposable {

	readonly ReportBuilder report;
	System.Text.StringBuilder log = new System.Text.StringBuilder();
	SharedFileCache job;

	public ConversionSession(PropertyBag properties, int resolution, ConnectionOptions options) {
		// Both the report's path argument and its ConfigPath are fresh unique paths in the shared
		// directory.
		report = new ReportBuilder(properties, resolution, options.Sources, CreateTempPath(ManifestStrings.ResolveString(-42421645)));
		report.ConfigPath = CreateTempPath(ManifestStrings.ResolveString(-42263871));
	}
	public SharedFileCache GetJob() { return job; }
	void SetJob(SharedFileCache value) { job = value; }
	static readonly object sharedLock = new object();
	static TemporaryDirectory sharedDirectory = null;
	/// <summary>
	/// Created lazily under a lock so concurrent sessions share one instance; SetRetained(true) is
	/// applied before the instance is published.
	/// </summary>
	public static TemporaryDirectory GetShared() {
		lock (sharedLock) {
			if (sharedDirectory == null) {
				TemporaryDirectory directory = new TemporaryDirectory(ManifestStrings.ResolveString(-42217255));
				directory.SetRetained(true);
				sharedDirectory = directory;
			}
			return sharedDirectory;
		}
	}
	public static string CreateTempPath(string name) {
		// A new GUID prefix makes each call unique, so two sessions asking for the same name never
		// collide.
		return Path.Combine(GetShared().GetDirectoryPath(), $"{Guid.NewGuid()}{ManifestStrings.ResolveString(-42046708)}{name}");
	}
	/// <summary>
	/// Any write failure becomes a plain Exception whose message carries the target path.
	/// </summary>
	public static string WriteTempFile(string content) {
		string path = CreateTempPath("Dump.tmp");
		bool written = true;
		try {
			File.WriteAllText(path, content);
		} catch {
			written = false;
		}
		if (written == false) {
			throw new Exception(ManifestStrings.ResolveString(-42421687) + path + ManifestStrings.ResolveString(-42046708));
		}
		return path;
	}
	public string GetOutputPath() {
		return report?.Target;
	}

	private void ValidateInputs(string libraryPath, string dataPath) {
		// The file validation below runs only when this option equals 0; otherwise only the
		// library file's existence is checked.
		bool _RUNNING_ON_WINDOWS = ImageGlueSettings.GetOption(ManifestStrings.ResolveString(-42421592)) == 0;
		string options = ManifestStrings.ResolveString(-42175890);
		if (File.Exists(libraryPath) == false) {
			throw new Exception(ManifestStrings.ResolveString(-42421624));
		}

		if (_RUNNING_ON_WINDOWS) {
			FileValidator.ValidateFile(libraryPath, 0, 0, 0, 1260, options, -1);
			// The data file is required and checked only when the report says it is available.
			if (report.IsAvailable()) {
				if (File.Exists(dataPath) == false) {
					throw new Exception(ManifestStrings.ResolveString(-42421522));
				}

				if (_RUNNING_ON_WINDOWS) {
					FileValidator.ValidateFile(dataPath, 0, 0, 0, 3001, options, -1);
				}
			}
		}
	}
	/// <summary>
	/// Steps run in order: validate the files, configure the report, build the command, create the
	/// job, register with the pool, then call Acquire, whose result becomes status. info.title
	/// stays null unless the config file exists; an existing but empty config file throws.
	/// </summary>
	public DocumentInfo Convert(string source, double width, double height) {
		string tempPDFFile = NativeSessionPool.GetLibraryPath();
		string tempPostscriptFile = NativeSessionPool.GetDataPath();
		try {
			ValidateInputs(tempPDFFile, tempPostscriptFile);
			report.AddSize(width, height);
			report.ProjectPath = source;
			// The command is the serialized report, a separator and the config path, so the report
			// must be fully configured before this point.
			string command = report.Serialize() + ManifestStrings.ResolveString(-42056028) + report.ConfigPath;
			log.AppendLine($"{ManifestStrings.ResolveString(-42421556)}{report.ProjectPath}");
			log.AppendLine(command);
			SetJob(new SharedFileCache(tempPDFFile, command, Path.GetDirectoryName(tempPDFFile), tempPostscriptFile));
			// The Release in the finally block undoes this registration even if a later step
			// throws.
			NativeSessionPool.Instance.Refresh(this);
			if (report.IsAvailable()) {
				GetJob().ConfigText = report.BuildText();
			}
			GetJob().CreateFlags = 167772160;
			GetJob().Timeout = System.TimeSpan.FromMilliseconds(report.Timeout);
			DocumentInfo info = new DocumentInfo();
			info.company = source;
			info.author = String.Empty;
			info.title = null;
			info.index = -1;
			info.status = GetJob().Acquire();
			if (File.Exists(report.ConfigPath)) {
				FileInfo file = new FileInfo(report.ConfigPath);
				if (file.Length <= 0) {
					throw new Exception(ManifestStrings.ResolveString(-42421549));
				}
				info.title = report.ConfigPath;
			}
			return info;
		} catch (Exception error) {
			log.AppendLine($"{ManifestStrings.ResolveString(-42421442)}{error}");
			throw;
		} finally {
			AfterRun();
			// A failed release is only logged, not thrown.
			if (NativeSessionPool.Instance.Release(this) == false) {
				log.AppendLine(ManifestStrings.ResolveString(-42421488));
			}
			Cleanup();
		}
	}
	void Cleanup() {
	}
	~ConversionSession() { Dispose(false); }
	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}
	/// <summary>
	/// Behaves the same from Dispose and from the finalizer; disposing is not consulted.
	/// </summary>
	private void Dispose(bool disposing) {
		ReleaseJob();
		GC.KeepAlive(this);
	}
	/// <summary>
	/// Exceptions from releasing are swallowed, so disposal and finalization never throw from here.
	/// </summary>
	private void ReleaseJob() {
		try {
			NativeSessionPool.ReleaseHandle(GetJob());
		} catch { }
	}
	private void AfterRun() {
	}

}
