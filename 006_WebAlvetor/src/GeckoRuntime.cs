/*
 * Starts, shares and tears down one worker proxy that every GeckoRuntime instance uses through the
 * static GeckoState, and carries image data from that worker to native callers. StartWorker finds
 * the runtime files with LocateRuntime, builds launch arguments and creates the proxy, adding one
 * to usageCount for each caller; callers pair it with ReleaseUsage. RunRequest disposes the worker
 * and its temporary directory once that count and the worker's pending count have both fallen to
 * zero. GeckoImageStream calls AddImage with itself as the sink, so the worker's writes become
 * chunks. Those chunks go into a list when run inline or through a BlockingCollection when run on
 * a background task, and FillBuffers pins them and writes their addresses and lengths into native
 * arrays.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WebAlvetor.IG.Internal.Gecko;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.TaskGarden;

internal sealed class GeckoRuntime {
	/// <summary>
	/// Supplies the worker timeout through Count() and the buffer size through Depth() in
	/// ApplyOptions.
	/// </summary>
	private PropertyBag settings;
	/// <summary>
	/// Passed to StartWorker; it has no effect once the shared worker exists, because StartWorker
	/// returns before reading it.
	/// </summary>
	private ConnectionOptions options;
	/// <summary>
	/// Set through the out parameter of FormatError and FormatCollectiveError and by the image
	/// stream paths; TakeNextChunk sets it aside and restores it around each batch.
	/// </summary>
	private Exception lastException;

	public GeckoRuntime(PropertyBag settings, ConnectionOptions options)
	{
		this.settings = settings;
		this.options = options;
	}

	/// <summary>
	/// Shared by all instances; worker creation, teardown and the count reads lock on this object.
	/// </summary>
	private static readonly GeckoState state = new();

	public static int GetCount()
	{
		return state.GetWorkerCount();
	}
	/// <summary>
	/// Succeeds only before the worker exists, or with the value the worker already has; see
	/// SetWorkerCount.
	/// </summary>
	public static void SetCount(int value)
	{
		state.SetWorkerCount(value);
	}
	public static bool HasInstance()
	{
		return state.HasWorker();
	}
	public static int GetCapacity()
	{
		return state.GetWorkerLimit();
	}
	/// <summary>
	/// True when the setting is 0; CheckLinkError reads the same setting as flags, and StartWorker
	/// passes this result as search_locals, which makes LocateRuntime validate the file it finds.
	/// </summary>
	public static bool IsOptionDisabled()
	{
		return ImageGlueSettings.GetInt32(ManifestStrings.ResolveString(-42183623)) == 0;
	}
	/// <summary>
	/// StartWorker takes one usage when it succeeds, and the immediate ReleaseUsage returns it, so
	/// the worker is created or checked without being held; true means this call created it.
	/// </summary>
	public static bool TryAcquire(ConnectionOptions options)
	{
		bool result = state.StartWorker(options);
		state.ReleaseUsage();
		return result;
	}
	/// <summary>
	/// Each ExecutionKind maps to the ExecutionLevel of the same name; an unknown kind throws
	/// ArgumentException inside the try, so it leaves through Transcode, while an IGException
	/// passes through unchanged.
	/// </summary>
	public static int ProcessRequest(ExecutionKind type)
	{
		try {
			ExecutionLevel engineDestruction;
			switch (type) {
				case ExecutionKind.ProcessExit: engineDestruction = ExecutionLevel.ProcessExit; break;
				case ExecutionKind.Garbage: engineDestruction = ExecutionLevel.Garbage; break;
				case ExecutionKind.Dispose: engineDestruction = ExecutionLevel.Dispose; break;
				case ExecutionKind.Finalizer:  engineDestruction = ExecutionLevel.Finalizer; break;
				default: throw new ArgumentException(ManifestStrings.ResolveString(-42183292), ManifestStrings.ResolveString(-42183199));
			}
			return state.RunRequest(engineDestruction);
		} catch (IGException) {
			throw;
		} catch (Exception ex) {
			throw IGException.Transcode(ex, true);
		}
	}

	/// <summary>
	/// Returns the path of the assembly file itself, not its folder: the local path of its code
	/// base when a file exists there, otherwise Assembly.Location. LocateRuntime takes the folder
	/// from it with GetDirectoryName or by cutting at separators.
	/// </summary>
	public static string GetAssemblyDirectory()
	{
		Assembly assembly = Assembly.GetAssembly(typeof(GeckoRuntime));
		Uri uri = new Uri(assembly.EscapedCodeBase);
		if (!FileIO.TryFileExists(uri.LocalPath))
			return assembly.Location;
		return uri.LocalPath;
	}
	/// <summary>
	/// Null or empty input comes back unchanged, so callers can still test it with IsNullOrEmpty.
	/// </summary>
	private static string ResolvePath(string path)
	{
		if(string.IsNullOrEmpty(path))
			return path;
		return PathUtilities.GetFullPathSafe(path);
	}
	public static string LocateRuntime(string assemblyFolder, string installFolder, bool search_locals)
	{
		return LocateRuntime(assemblyFolder, installFolder, ManifestStrings.ResolveString(-42183172), false, search_locals);
	}
	/// <summary>
	/// Walks folderState through a fixed list of places, one per pass; each case sets testFolder or
	/// leaves it null to skip. In directory mode it returns the folder that contains installToFind;
	/// otherwise it returns the full path of the file. It returns null after case 8.
	/// </summary>
	private static string LocateRuntime(string assemblyFolder, string installFolder, string installToFind, bool directory, bool search_locals)
	{
		StringBuilder pool1 = null;

		string testFolder, candidate;
		string locals = null, find = null;
		int pathFinger = 0, pathFingerEnd, fingerJudge;
		int folderState = 0;
		while (true) {
			bool parsePaths = false;
			switch (folderState) {
			// The folder holding the assembly
			case 0: testFolder = Path.GetDirectoryName(assemblyFolder); break;
			// The install folder
			case 1: testFolder = string.IsNullOrEmpty(installFolder) ? null : Path.Combine(installFolder, ManifestStrings.ResolveString(-42183536)); break;
			// The current working directory
			case 2: testFolder = Environment.CurrentDirectory; break;
			// System folders
			case 3: testFolder = ExcelNativeMethods.GetFolderPath(ExcelNativeMethods.FolderId.SystemX86, IntPtr.Zero, ref pool1); break;
			case 4: testFolder = ExcelNativeMethods.GetFolderPath(ExcelNativeMethods.FolderId.Windows, IntPtr.Zero, ref pool1); break;
			// First entry of the search list held in the environment
			case 5:
				testFolder = null;
				locals = NativeInterop.GetEnvironmentVariableValue(ManifestStrings.ResolveString(-42175680));
				if (locals != null) {
					// With no separator the whole value is the only entry, and pathFinger is set
					// to its length so case 6 finds nothing more; an empty value gives an empty
					// testFolder, which the check below skips.
					pathFinger = locals.IndexOf(Path.PathSeparator);
					if (pathFinger < 0) {
						pathFinger = locals.Length;
						testFolder = locals;
					} else {
						testFolder = locals.Substring(0, pathFinger);
						pathFinger++;
					}
					parsePaths = true;
				}
				break;
			// Remaining entries of the search list
			case 6:
				// While entries remain, this case decrements folderState so the increment at the
				// end of the loop brings it back here. For "x;y", case 5 yields x with pathFinger
				// 2, this case yields y with pathFinger 3, and the next pass finds nothing and
				// moves on to case 7.
				if (locals == null || pathFinger >= locals.Length) {
					testFolder = null;
				} else {
					pathFingerEnd = locals.IndexOf(Path.PathSeparator, pathFinger);
					if (pathFingerEnd < 0) {
						testFolder = locals.Substring(pathFinger);
						pathFinger = locals.Length;
					} else {
						// An empty entry such as the one between two adjacent separators yields an
						// empty string, which the check below skips.
						testFolder = locals.Substring(pathFinger, pathFingerEnd - pathFinger);
						pathFinger = pathFingerEnd + 1;
					}
					folderState--;
				}
				break;
			// parent folder search of the assembly folder
			case 7:
				parsePaths = false;
				testFolder = find = null;
				if (GeckoWorker.SearchOutsideOfFolder && !string.IsNullOrEmpty(assemblyFolder)) {
					// For x\a\b\lib.dll the first pass looks at folder b: if b is itself the
					// seven-character name it is used, otherwise x\a\<name> is tried. The next
					// pass looks at a and tries x\<name>, and the loop stops when no separator is
					// left or after eight passes.
					pathFingerEnd = assemblyFolder.LastIndexOf(Path.DirectorySeparatorChar, assemblyFolder.Length - 1);
					if (pathFingerEnd >= 0) {
						pathFinger = 0;
						for (; pathFinger < 8; pathFinger++) {
							fingerJudge = assemblyFolder.LastIndexOf(Path.DirectorySeparatorChar, pathFingerEnd - 1);
							if (fingerJudge < 0) break;
							if (fingerJudge + 1 + 7 == pathFingerEnd && string.Compare(assemblyFolder, fingerJudge + 1, ManifestStrings.ResolveString(-42183231), 0, 7, StringComparison.OrdinalIgnoreCase) == 0)
								find = assemblyFolder.Substring(0, pathFingerEnd);
							else {
								find = assemblyFolder.Substring(0, fingerJudge);
								find = Path.Combine(find, ManifestStrings.ResolveString(-42183231));
								if (!Directory.Exists(find))
									find = null;
							}

							// The first match wins; if nothing matches, find stays null and case 8
							// is skipped too.
							if (find != null) {
								testFolder = Path.Combine(find, ManifestStrings.ResolveString(-42183213));
								break;
							}
							pathFingerEnd = fingerJudge;
						}
					}
				}
				break;
			// a sibling of the folder found above
			case 8: testFolder = find is null ? null : Path.Combine(find, ManifestStrings.ResolveString(-42194393)); break;
			// no more places to look
			default: return null;
			}

			// A null or empty testFolder costs nothing; folderState still advances.
			if(!string.IsNullOrEmpty(testFolder)) {
				// Only the entry taken in case 5 is turned into a full path here; the fixed
				// folders from the other cases are used as given.
				if (parsePaths)
					testFolder = ResolvePath(testFolder);

				candidate = Path.Combine(testFolder, installToFind);
				// Directory mode returns the folder under test, not the combined candidate, so the
				// caller gets the parent of the folder it looked for.
				if (directory) {
					if(Directory.Exists(candidate)) {
						return testFolder;
					}
				} else if (FileIO.TryFileExists(candidate)) {
					// The file is handed to FileValidator.ValidateFile before its path is
					// returned, and only when the setting read by IsOptionDisabled is 0.
					if (search_locals)
						FileValidator.ValidateFile(candidate, 0, 0, 0, 14003, ManifestStrings.ResolveString(-42175890), -1);
					return candidate;
				}
			}
			folderState++;
		}
	}
	public Exception GetLastException()
	{
		return this.lastException;
	}
	/// <summary>
	/// Needs a started worker, because it reads state.GetWorker(); GetVersion and Start call
	/// StartWorker first. It fills the shared options, then sets the worker's timeout and buffer
	/// size.
	/// </summary>
	private void ApplyOptions(GeckoWorker.BaseOptions options)
	{
		options.LogError = state.GetWorker().GetPipe() == JobPriority.High;
		options.ProfileBase = state.GetProfileBase();
		options.InstallDir = state.GetInstallDirectory();
		options.XULRunnerDir = state.GetXulRunnerDirectory();

		// An optional preference file must carry the expected extension, compared without regard
		// to case, or the call throws; an accepted path is turned into a full path, and an empty
		// setting passes through as is.
		string gecko = ImageGlueSettings.GetString(ManifestStrings.ResolveString(-42194379));
		if (!string.IsNullOrEmpty(gecko)) {
			if (string.Compare(Path.GetExtension(gecko), ManifestStrings.ResolveString(-42194407), StringComparison.OrdinalIgnoreCase) != 0) {
				throw IGException.Create(ManifestStrings.ResolveString(-42194409));
			}
			gecko = ResolvePath(gecko);
		}
		options.GeckoPrefFile = gecko;

		// Count() below 120000 is raised to it: 30000 gives 120000 ms, while 300000 stays 300000.
		state.GetWorker().SetTimeoutMs(new int?(Math.Max(this.settings.Count(), 120000)));
		// A negative Depth() is clamped to 0; TakeNextChunk refuses to continue when the worker's
		// buffer size is not positive.
		state.GetWorker().SetBufferSize(Math.Max(0, this.settings.Depth()));
	}
	/// <summary>
	/// Builds the message and, through the out parameter, stores the resulting exception in
	/// lastException so the caller can attach it as the inner exception.
	/// </summary>
	private string FormatCollectiveError(string message, CollectiveException exception)
	{
		return ImageGlueHelpers.CombineExceptionMessages(message, ManifestStrings.ResolveString(-42194362), exception, out this.lastException);
	}
	private string FormatError(string message, Exception exception)
	{
		return ImageGlueHelpers.BuildErrorMessage(message, ManifestStrings.ResolveString(-42194242), exception, out this.lastException);
	}
	/// <summary>
	/// StartWorker runs outside the try, so the finally returns only a usage that StartWorker
	/// actually took; each failure is rethrown with lastException as its inner exception.
	/// </summary>
	public Version GetVersion()
	{
		GeckoWorker.BaseOptions options = new GeckoWorker.BaseOptions();
		state.StartWorker(this.options);
		try {
			this.ApplyOptions(options);
			try {
				return state.GetWorker().GetProxy().ResolveVersion(options);
			} catch(CollectiveException ex5) {
				throw IGException.Create(this.FormatCollectiveError(ManifestStrings.ResolveString(-42194198), ex5), this.lastException);
			} catch(Exception ex3) {
				throw IGException.Create(this.FormatError(ManifestStrings.ResolveString(-42194198), ex3), this.lastException);
			}
		} finally {
			state.ReleaseUsage();
		}
	}

	/// <summary>
	/// Holds the single worker and everything tied to its lifetime. usageCount changes with
	/// Interlocked, so ReleaseUsage needs no lock, while creation and teardown run under the lock
	/// on this object.
	/// </summary>
	private sealed class GeckoState {
		/// <summary>
		/// Static, so it is initialized once and outlives worker teardown; every later worker
		/// reuses it.
		/// </summary>
		private static SerializationCache serializationCache;
		/// <summary>
		/// Created lazily, and its path serves as the profile base and the worker's file path;
		/// RunRequest disposes it at teardown.
		/// </summary>
		private TemporaryDirectory tempDirectory;
		private ProxyHandle<IGeckoWorker> worker;
		private string installDirectory;
		private string xulRunnerDirectory;
		/// <summary>
		/// The configured count, used until a worker exists; after that the worker's retry count is
		/// reported instead.
		/// </summary>
		private int workerCount;
		/// <summary>
		/// Acquired on the temporary directory path when a worker is created and released in
		/// RunRequest at teardown.
		/// </summary>
		private SingleInstanceGuard instanceGuard;
		/// <summary>
		/// Number of holders of the worker: StartWorker adds one and ReleaseUsage removes one.
		/// RunRequest tears the worker down only when this is zero or below.
		/// </summary>
		private int usageCount;

		public GeckoState()
		{
			this.workerCount = ImageGlueSettings.GetInt32(ManifestStrings.ResolveString(-42172481));
		}
		private object GetSyncRoot()
		{
			return this;
		}
		public ProxyHandle<IGeckoWorker> GetWorker()
		{
			return this.worker;
		}
		public string GetInstallDirectory()
		{
			return this.installDirectory;
		}
		public string GetXulRunnerDirectory()
		{
			return this.xulRunnerDirectory;
		}
		/// <summary>
		/// Before a worker exists this returns the configured value; afterwards it returns the
		/// worker's GetRetryCount.
		/// </summary>
		public int GetWorkerCount()
		{
			lock(this.GetSyncRoot()) {
				return (this.worker == null) ? this.workerCount : this.worker.GetRetryCount();
			}
		}
		/// <summary>
		/// Before creation the value is stored; afterwards only the worker's current value is
		/// accepted, and any other value throws.
		/// </summary>
		public void SetWorkerCount(int value)
		{
			lock(this.GetSyncRoot()) {
				if (this.worker == null) {
					this.workerCount = value;
				} else if (this.worker.GetRetryCount() != value) {
					throw IGException.Create(ManifestStrings.ResolveString(-42182679));
				}
			}
		}
		public bool HasWorker()
		{
			lock(this.GetSyncRoot()) {
				return this.worker != null;
			}
		}
		/// <summary>
		/// Returns 0 when there is no worker, otherwise the worker's active count.
		/// </summary>
		public int GetWorkerLimit()
		{
			lock(this.GetSyncRoot()) {
				return (this.worker == null) ? 0 : this.worker.GetActiveCount();
			}
		}
		[Conditional("DEBUG")]
		public void DebugTrace()
		{
		}
		/// <summary>
		/// Forwards the level to MeasureFrame and returns its result, or 0 when there is no worker.
		/// When no usage is held and nothing is pending, it releases the guard and disposes the
		/// worker and the temporary directory, so the next StartWorker builds everything anew.
		/// </summary>
		public int RunRequest(ExecutionLevel type)
		{
			lock(this.GetSyncRoot()) {
				if (this.worker == null) {
					return 0;
				}
				int result = this.worker.MeasureFrame(type);
				if (this.usageCount <= 0 && this.worker.GetPendingCount() <= 0) {
					// Clamps a count that has dropped below zero back to 0 before teardown.
					this.usageCount = 0;
					this.instanceGuard.Release();
					this.worker.Dispose();
					this.worker = null;
					if (this.tempDirectory != null) {
						this.tempDirectory.Dispose();
						this.tempDirectory = null;
					}
				}
				return result;
			}
		}
		/// <summary>
		/// Acts only on a cancelled retry whose error is a TargetInvocationException wrapping an
		/// IGException. RetryTask 1 clears Cancel, 2 clears it only when the error code is 2 or
		/// less, and 3 leaves it set; all three set retry state 2, and any other value leaves the
		/// event untouched.
		/// </summary>
		private static void OnRetry(object sender, RetryCancelEventArgs e)
		{
			if(!e.Cancel || !(e.GetError() is TargetInvocationException tie2) || !(tie2.InnerException is IGException fge))
				return;
			switch(fge.RetryTask) {
					case 1:
						e.Cancel = false;
						e.SetRetryState(2);
						return;
					case 2:
						if (e.GetErrorCode() <= 2) {
							e.Cancel = false;
						}
						e.SetRetryState(2);
						return;
					case 3:
						break;
					default:
						return;
			}
			e.SetRetryState(2);
		}
		private string CheckLinkError()
		{
			GeckoWorker.LinkFlags xulFlags = (GeckoWorker.LinkFlags) ImageGlueSettings.GetInt32(ManifestStrings.ResolveString(-42183623));
			// A setting of 1 maps to 0 and skips the check, and any bit above the low 16 selects
			// the whole mask 35326. Otherwise the mask bits not set in the value are checked, so 0
			// gives 35326 and 35326 gives 0.
			xulFlags = (GeckoWorker.LinkFlags) ((xulFlags == (GeckoWorker.LinkFlags) 1) ? 0 : (xulFlags & (GeckoWorker.LinkFlags) ushort.MaxValue) != xulFlags ? 35326 : ~(int) xulFlags & 35326);
			if(xulFlags == 0)
				return null;

			var options = new GeckoWorker.BaseOptions {
				XULRunnerDir = xulRunnerDirectory
			};
			string version = null;
			// A non-null result means modules are missing; the message adds their folder when a
			// path came back, then this assembly's version, and then the version found or a
			// fallback text.
			string modules = GeckoWorker.FindMissingModules(options, xulFlags, ref version);
			if (modules != null)
				return ManifestStrings.ResolveString(-42183656) + (string.IsNullOrWhiteSpace(modules) ? string.Empty : (ManifestStrings.ResolveString(-42183590) + Path.GetDirectoryName(modules))) + ManifestStrings.ResolveString(-42183599) + Assembly.GetExecutingAssembly().GetName().Version?.ToString() + ((version == null) ? ManifestStrings.ResolveString(-42046708) : (ManifestStrings.ResolveString(-42183525) + version));
			return null;
		}
		/// <summary>
		/// Returns true only when this call created the worker. In both success paths the usage
		/// taken here stays held, so every caller must call ReleaseUsage, as TryAcquire, GetVersion
		/// and Start do.
		/// </summary>
		public bool StartWorker(ConnectionOptions options)
		{
			lock(this.GetSyncRoot()) {
				// The directory is kept on disk and locked; it lasts until RunRequest disposes it.
				if(this.tempDirectory == null) {
					this.tempDirectory = new TemporaryDirectory(ManifestStrings.ResolveString(-42183536));
					this.tempDirectory.SetRetained(true);
					this.tempDirectory.OpenLock();
				}
				Interlocked.Increment(ref this.usageCount);
				try {
					// An existing worker is reused. When its active count is zero or less, the
					// link check runs again so missing modules are reported before use.
					if (this.worker != null) {
						if (this.worker.GetActiveCount() <= 0) {
							string linkError = this.CheckLinkError();
							if(linkError != null)
								throw IGException.Create(linkError);
						}
						return false;
					}

					// Defaults come first and the caller's options are applied over them, so a
					// caller can switch the priority to High and skip the launch spec below.
					DocumentOptions newoptions = new DocumentOptions();
					newoptions.SetDocument(JobPriority.Normal);
					newoptions.SetUserPassword(this.tempDirectory.GetDirectoryPath());

					newoptions.SetEncryption(ImageGlueSettings.GetWindowsSupportLevel());
					newoptions.SetFilePath(this.tempDirectory.GetDirectoryPath());
					newoptions.SetDeleteMethod(TerminationDeleteMethod.ProcessExit);
					if(options != null)
						options.ApplyTo(newoptions);

					this.installDirectory = GeckoRuntime.ResolvePath(ImageGlueSettings.GetString(ManifestStrings.ResolveString(-42175826)));
					string assemblyFolder = GeckoRuntime.GetAssemblyDirectory();
					bool search_locals = GeckoRuntime.IsOptionDisabled();
					ITextSession launchSpec = null;

					// Only a non-High priority gets a launch spec. The runtime file must be found
					// or the start fails, and the arguments name the pointer size, the runtime
					// folder, this assembly's path and full name, and part of GeckoWorker's
					// namespace.
					if (newoptions.GetDocument() != JobPriority.High) {
						string xulDir = GeckoRuntime.LocateRuntime(assemblyFolder, this.installDirectory, search_locals);
						if(xulDir == null)
							throw IGException.Create(ManifestStrings.ResolveString(-42183453));

						string assemblyArg = Utilities.EscapeArgument(assemblyFolder, false);

						string tpname, rtname;
						tpname = typeof(GeckoWorker).Namespace;
						int pos0, pos1, i;
						// pos1 is the first '.' at or after pos0 + 7. If the marker is missing, no
						// such '.' exists, or whitespace lies between pos0 + 7 and that '.', pos1
						// ends up negative and the throw below fires.
						pos0 = tpname.IndexOf(ManifestStrings.ResolveString(-42183484));
						pos1 = (pos0 >= 0) ? tpname.IndexOf('.', pos0 + 7) : pos0;
						for(i = pos0 + 7; i < pos1; i++) {
							if(char.IsWhiteSpace(tpname, i)) {
								pos1 = -2;
								break;
							}
						}

						if(pos1 < 0) throw IGException.Create(ManifestStrings.ResolveString(-42183466));

						// The kept part starts one character after the marker's start: with pos0
						// at 10 and pos1 at 20, characters 11 to 19 remain.
						pos0++;
						tpname = tpname.Substring(pos0, pos1 - pos0);

						string runtimeDir = Utilities.EscapeArgument(RuntimeEnvironment.GetRuntimeDirectory(), false);
						string assemblyName = Utilities.EscapeArgument(Assembly.GetAssembly(typeof(GeckoRuntime)).FullName, false);
						// IntPtr.Size puts 4 or 8 into the arguments, according to the bitness of
						// the current process.
						rtname = ManifestStrings.ResolveString(-42183412) + IntPtr.Size.ToString() + ManifestStrings.ResolveString(-42056028) + runtimeDir + ManifestStrings.ResolveString(-42056028) + assemblyArg + ManifestStrings.ResolveString(-42056028) + assemblyName + ManifestStrings.ResolveString(-42056028) + tpname;

						launchSpec = new GeckoLaunchSpec(xulDir, rtname);
					}

					// The xul runner folder comes from the setting first. Failing that, it is the
					// runtime file's own folder if the named subfolder exists there, and after
					// that a directory-mode search when searching outside the folder is allowed.
					this.xulRunnerDirectory = GeckoRuntime.ResolvePath(ImageGlueSettings.GetString(ManifestStrings.ResolveString(-42183400)));
					if (launchSpec != null) {
						if (string.IsNullOrEmpty(this.xulRunnerDirectory)) {
							string xulDir = Path.GetDirectoryName(launchSpec.GetSourceName());
							if (!string.IsNullOrEmpty(xulDir) && Directory.Exists(Path.Combine(xulDir, ManifestStrings.ResolveString(-42183327)))) {
								this.xulRunnerDirectory = xulDir;
							} else if (GeckoWorker.SearchOutsideOfFolder) {
								xulDir = GeckoRuntime.LocateRuntime(assemblyFolder, this.installDirectory, ManifestStrings.ResolveString(-42183327), true, search_locals);
								if (!string.IsNullOrEmpty(xulDir)) {
									this.xulRunnerDirectory = xulDir;
								}
							}
						}
						// With a launch spec the folder is required; the error names this
						// assembly's version.
						if(string.IsNullOrEmpty(this.xulRunnerDirectory)) {
							throw IGException.Create(ManifestStrings.ResolveString(-42183307) + Assembly.GetExecutingAssembly().GetName().Version?.ToString() + ManifestStrings.ResolveString(-42046708));
						}

						string linkError = this.CheckLinkError();
						if(linkError != null)
							throw IGException.Create(linkError);
					}

					if (serializationCache == null) {
						SerializationCache.EnsureInitialized(ref serializationCache);
					}

					// Built from the shared cache, the options above, the launch spec (null for
					// High priority) and the configured workerCount.
					var newWorker = ProxyHandle<IGeckoWorker>.Create<GeckoWorker>(serializationCache, newoptions, launchSpec, true, this.workerCount);
					newWorker.SetEnabled(true);
					ConnectionOptions.ApplyDefaults<IGeckoWorker>(options, newWorker);
					// The ??= keeps one handler delegate for the process, so each new worker gets
					// the same OnRetry instance.
					newWorker.AddListener(RetryHandlerHolder.RetryHandler ??= new ReportEventHandler(OnRetry));
					this.worker = newWorker;

					this.instanceGuard.Acquire(newoptions.GetFilePath());
				} finally {
					// If creation failed before worker was set, the increment is undone; once a
					// worker exists, the usage stays held for the caller to release.
					if (this.worker == null) {
						Interlocked.Decrement(ref this.usageCount);
					}
				}
			}
			return true;
		}
		public void ReleaseUsage()
		{
			Interlocked.Decrement(ref this.usageCount);
		}
		/// <summary>
		/// Recreates the directory on demand when RunRequest has disposed it; this path does not
		/// call OpenLock.
		/// </summary>
		public string GetProfileBase()
		{
			lock(this.GetSyncRoot()) {
				if (this.tempDirectory == null) {
					this.tempDirectory = new TemporaryDirectory(ManifestStrings.ResolveString(-42183536));
					this.tempDirectory.SetRetained(true);
				}
				return this.tempDirectory.GetDirectoryPath();
			}
		}
		/// <summary>
		/// Carries the located runtime file as its source name and the argument string as its
		/// target name; it holds only these strings, so Dispose does nothing and IsOpen is false.
		/// </summary>
		internal sealed class GeckoLaunchSpec : ITextSession, IDisposable {
			private string executablePath;
			private string arguments;
			public GeckoLaunchSpec(string executablePath, string arguments)
			{
				this.executablePath = executablePath;
				this.arguments = arguments;
			}
			void IDisposable.Dispose()
			{
			}
			public string GetSourceName()
			{
				return this.executablePath;
			}
			public string GetTargetName()
			{
				return this.arguments;
			}
			public bool IsOpen()
			{
				return false;
			}
		}
		internal static class RetryHandlerHolder {
			public static ReportEventHandler RetryHandler;
		}
	}
	/// <summary>
	/// In background mode Run produces chunks on a task while the caller consumes them through
	/// FillBuffers, and Refresh and TakeNextChunk pass each batch across. In inline mode chunks go
	/// into chunkList and are read by index.
	/// </summary>
	internal sealed class GeckoImageStream : IStreamWriter, IBufferSink, IEnabledState, CallbackSink, IDisposable {
		public GeckoRuntime host;
		public string imageUrl;
		public byte[] optionsData;
		public double scaleX;
		public double scaleY;
		/// <summary>
		/// Set to 1 while a background stream holds a usage from Start; Run's finally and Dispose
		/// clear it with Exchange, so ReleaseUsage runs at most once.
		/// </summary>
		private int holdsUsage;
		/// <summary>
		/// 0 means running, 1 means the producer is parked in Refresh waiting on resumeEvent, -1
		/// means disposed and -2 means closed by MarkClosed. A negative value makes a parked or
		/// later Refresh throw.
		/// </summary>
		private int streamState;
		private AutoResetEvent resumeEvent;
		private Task workerTask;
		/// <summary>
		/// Used only in background mode; when it is null, every method takes the chunkList path.
		/// </summary>
		private BlockingCollection<PendingImageChunk> chunkQueue;
		/// <summary>
		/// Refresh cancels it to wake the consumer, and TakeNextChunk replaces it for each new
		/// batch.
		/// </summary>
		private CancellationTokenSource cancellation;
		/// <summary>
		/// The first chunk of a batch, taken by Start or TakeNextChunk; the next FillBuffers hands
		/// it out first.
		/// </summary>
		private PendingImageChunk pendingChunk;
		private List<PendingImageChunk> chunkList;
		private int chunkIndex;
		private GCHandle[] pinnedHandles;
		public GeckoImageStream(GeckoRuntime host, string url, byte[] options, double start, double stop)
		{
			this.host = host;
			this.imageUrl = url;
			this.optionsData = options;
			this.scaleX = start;
			this.scaleY = stop;
		}
		public void Dispose()
		{
			// Moves 0 to -1, and a parked producer's 1 to -1 as well, so a Refresh woken below
			// sees a negative state and throws; -2 from MarkClosed is kept.
			if (Interlocked.CompareExchange(ref this.streamState, -1, 0) == 1) {
				Interlocked.CompareExchange(ref this.streamState, -1, 1);
			}
			if(this.chunkQueue != null) {
				this.chunkQueue.Dispose();
			}
			if(this.pinnedHandles != null) {
				// Handles are allocated from slot 0 upward, so the allocated ones form a prefix
				// and the loop can stop at the first free slot.
				for(int i = 0; i < this.pinnedHandles.Length && this.pinnedHandles[i].IsAllocated; i++) {
					NativeInterop.FreeGCHandle(ref this.pinnedHandles[i]);
				}
			}
			AutoResetEvent cut, cut2;
			// Wakes a parked producer and waits up to one second for the task, at most five times,
			// so Dispose can block for about five seconds.
			for(int num = 0; num < 5; num++) {
				cut2 = Interlocked.CompareExchange<AutoResetEvent>(ref this.resumeEvent, null, null);
				if(cut2 != null)
					cut2.Set();
				if(this.workerTask == null || this.workerTask.Wait(1000))
					break;
			}
			Interlocked.Exchange<GeckoRuntime>(ref this.host, null);
			if(Interlocked.Exchange(ref this.holdsUsage, 0) != 0) {
				GeckoRuntime.state.ReleaseUsage();
			}
			cut = Interlocked.CompareExchange<AutoResetEvent>(ref this.resumeEvent, null, null);
			if(cut != null) {
				cut.Dispose();
			}
			if(this.cancellation != null) {
				this.cancellation.Dispose();
			}
		}
		/// <summary>
		/// Setting -2 makes a parked or later Refresh throw OperationAbortException; with keepHost
		/// false, later errors from Run are no longer recorded.
		/// </summary>
		public void MarkClosed(bool keepHost)
		{
			if(!keepHost)
				Interlocked.Exchange<GeckoRuntime>(ref this.host, null);
			Interlocked.Exchange(ref this.streamState, -2);
		}
		/// <summary>
		/// Installs a new event only if none exists yet; the spare is disposed when another thread
		/// won the exchange or the field was already set.
		/// </summary>
		private void EnsureResumeEvent()
		{
			AutoResetEvent autoResetEvent = null;
			try {
				autoResetEvent = new AutoResetEvent(false);
				Interlocked.CompareExchange<AutoResetEvent>(ref this.resumeEvent, autoResetEvent, null);
			} finally {
				if (autoResetEvent != this.resumeEvent) {
					autoResetEvent.Dispose();
				}
			}
		}
		/// <summary>
		/// Moves to the next batch after a Refresh. It waits until the producer parks (cancelling
		/// the token) or the task ends, then swaps in a fresh queue and token, resumes the producer
		/// and takes its first chunk. It returns false when there is no running task, the buffer
		/// size is not positive, or no Refresh parked the producer.
		/// </summary>
		public bool TakeNextChunk()
		{
			if(this.workerTask == null || this.workerTask.IsCompleted || GeckoRuntime.state.GetWorker().GetBufferSize() <= 0) {
				return false;
			}
			// The previous batch's error is set aside so the new batch starts without one; it is
			// put back only if the batch does not continue and nothing newer was recorded.
			Exception ex = this.host.lastException;
			this.host.lastException = null;
			this.chunkQueue.Dispose();
			this.EnsureResumeEvent();
			WaitHandle.WaitAny(new WaitHandle[]
			{
				this.cancellation.Token.WaitHandle,
				((IAsyncResult)this.workerTask).AsyncWaitHandle
			});
			// If the exchange finds 0, no Refresh parked the producer, so the wait ended because
			// the task finished.
			if(this.workerTask.IsCompleted || Interlocked.Exchange(ref this.streamState, 0) == 0) {
				if(ex != null && this.host.lastException == null) {
					this.host.lastException = ex;
				}
				return false;
			}
			this.chunkQueue = new BlockingCollection<PendingImageChunk>();
			this.cancellation.Dispose();
			this.cancellation = new CancellationTokenSource();
			// The producer parked in Refresh wakes here and continues writing into the new queue.
			this.resumeEvent.Set();
			try {
				this.pendingChunk = this.chunkQueue.Take(this.cancellation.Token);
			} catch(Exception ex2) {
				if(this.host.lastException == null) {
					this.host.lastException = ex2;
				}
			}
			return true;
		}
		/// <summary>
		/// Background mode keeps its usage until Run or Dispose releases it, and blocks until the
		/// first chunk arrives. Inline mode runs Run on this thread into chunkList and releases the
		/// usage when it returns.
		/// </summary>
		public void Start(bool runInBackground)
		{
			var imageOptions = new GeckoWorker.AddImageUrlOptions();
			if(runInBackground) {
				GeckoRuntime.state.StartWorker(this.host.options);
				this.holdsUsage = 1;
				this.host.ApplyOptions(imageOptions);
				this.chunkQueue = new BlockingCollection<PendingImageChunk>();
				this.cancellation = new CancellationTokenSource();
				this.workerTask = Task.Factory.StartNew(Run, imageOptions, TaskCreationOptions.LongRunning);
				try {
					// Take throws when Refresh cancels the token or when Run completes an empty
					// queue; the exception is kept only if no earlier error is recorded.
					this.pendingChunk = this.chunkQueue.Take(this.cancellation.Token);
				} catch(Exception ex) {
					if(this.host.lastException == null)
						this.host.lastException = ex;
				}
				return;
			}
			GeckoRuntime.state.StartWorker(this.host.options);
			try {
				this.host.ApplyOptions(imageOptions);
				this.chunkList = new List<PendingImageChunk>();
				this.chunkIndex = 0;
				this.Run(imageOptions);
			} finally {
				GeckoRuntime.state.ReleaseUsage();
			}
		}
		/// <summary>
		/// Runs AddImage with this object as the sink. Errors are recorded on the host read
		/// atomically, since Dispose or MarkClosed can clear it concurrently; with no host, the
		/// error is dropped.
		/// </summary>
		private void Run(object s)
		{
			try {
				var options = (GeckoWorker.AddImageUrlOptions) s;
				options.Options = this.optionsData;
				try {
					GeckoRuntime.state.GetWorker().GetProxy().AddImage(this.imageUrl, this.scaleX, this.scaleY, options, this);
				} catch (CollectiveException ex3) {
					GeckoRuntime owner = Interlocked.CompareExchange<GeckoRuntime>(ref this.host, null, null);
					if(owner != null) {
						string message = owner.FormatCollectiveError(ManifestStrings.ResolveString(-42182839), ex3);
						owner.lastException = IGException.Create(message, owner.lastException);
					}
				} catch (Exception ex4) {
					GeckoRuntime owner = Interlocked.CompareExchange<GeckoRuntime>(ref this.host, null, null);
					if(owner != null) {
						string message2 = owner.FormatError(ManifestStrings.ResolveString(-42182839), ex4);
						owner.lastException = IGException.Create(message2, owner.lastException);
					}
				}
			} catch (Exception ex) {
				GeckoRuntime owner = Interlocked.CompareExchange<GeckoRuntime>(ref this.host, null, null);
				if(owner != null) {
					owner.lastException = ex;
				}
			} finally {
				// Completing the queue lets a consumer blocked in Take stop waiting; the empty
				// catch covers a queue that has already been disposed.
				if(this.chunkQueue != null) {
					try {
						this.chunkQueue.CompleteAdding();
					} catch {
					}
				}
				if(Interlocked.Exchange(ref this.holdsUsage, 0) != 0)
					GeckoRuntime.state.ReleaseUsage();
			}
		}
		/// <summary>
		/// The int at count holds how many buffers are wanted, and at offsets sizeof(int) and
		/// sizeof(int)+sizeof(nint) sit pointers to an address array and an int length array. At
		/// most 16 chunks go out per call: a request for 20 with 3 chunks ready writes 3 entries
		/// and stores 3 back into count.
		/// </summary>
		public void FillBuffers(nint nativeAddress, nint count)
		{
			int num = 0;
			PendingImageChunk olddata;
			int num2 = 0;
			int num3;
			int num4, num5, end;
			int num8 = 0;
			num3 = 0;
			num5 = 0;
			try {
				if(count != IntPtr.Zero) {
					num2 = NativeInterop.ReadInt32At(count);
					if(num2 <= 0)
						return;
					if(this.pinnedHandles == null)
						this.pinnedHandles = new GCHandle[16];
					num8 = Math.Min(num2, this.pinnedHandles.Length);
					num3 = Marshal.SizeOf(typeof(int));
					num5 = Marshal.SizeOf(typeof(nint));
					IntPtr intPtr  = NativeInterop.ReadIntPtrAt(count, num3);
					IntPtr intPtr2 = NativeInterop.ReadIntPtrAt(count, num3 + num5);
					num4 = 0;
					end = 0;
					while(num < num8) {
						if (this.chunkQueue != null) {
							// Only the first slot may block: it uses pendingChunk when that holds
							// data, and otherwise waits on the queue unless it is already
							// completed; later slots take only what is already queued.
							if(num <= 0) {
								if(this.pendingChunk.Data2 != null) {
									olddata = this.pendingChunk;
									this.pendingChunk = default;
								} else if(this.chunkQueue.IsCompleted)
									break;
								else {
									olddata = this.chunkQueue.Take(this.cancellation.Token);
								}
							} else {
								if(!this.chunkQueue.TryTake(out olddata))
									break;
							}
						} else {
							// Inline mode reads chunkList in order and stops at an emptied entry;
							// each consumed entry is reset to default so its array is no longer
							// referenced by the list.
							if (this.chunkIndex >= this.chunkList.Count)
								break;
							olddata = this.chunkList[this.chunkIndex];
							if (olddata.Data2 == null)
								break;
							this.chunkList[this.chunkIndex] = default;
							this.chunkIndex++;
						}

						// Slot handles are reused and retargeted, so each address written for
						// native code stays valid only until the next FillBuffers call retargets
						// or clears that slot, or until Dispose frees it.
						if(!this.pinnedHandles[num].IsAllocated) {
							this.pinnedHandles[num] = NativeInterop.AllocGCHandle(olddata.Data2, GCHandleType.Pinned);
						} else {
							NativeInterop.SetHandleTarget(ref this.pinnedHandles[num], olddata.Data2);
						}
						nint reference = NativeInterop.GetPinnedObjectAddress(ref this.pinnedHandles[num]);
						NativeInterop.WriteIntPtrAt(intPtr, num4, IntPtr.Add(reference, olddata.Offset));
						num4 += num5;

						NativeInterop.WriteInt32At(intPtr2, end, olddata.Length2);
						end += num3;

						++num;
					}
				}
				return;
			} catch(Exception) {
				return;
			} finally {
				int n;
				int size;
				// Only a short fill rewrites count; a full fill leaves the requested number in
				// place.
				if (num != num2) {
					NativeInterop.WriteInt32At(count, num);
				}
				// Unused allocated slots are pointed at null so chunks from earlier calls stop
				// being pinned.
				if (this.pinnedHandles != null) {
					n = num;
					size = this.pinnedHandles.Length;
					while(n < size && this.pinnedHandles[n].IsAllocated) {
						NativeInterop.SetHandleTarget(ref this.pinnedHandles[n], null);
						n++;
					}
				}
			}
		}
		bool IEnabledState.IsCancelled()
		{
			return false;
		}
		void IBufferSink.Flush()
		{
		}
		/// <summary>
		/// Goes through the other Write with mustCopy true, so the data is always copied into a new
		/// array.
		/// </summary>
		void IBufferSink.Write(byte[] data, int offset, int length)
		{
			bool mustCopy = true;
			((IStreamWriter)this).Write(data, offset, length, ref mustCopy);
		}
		void IStreamWriter.Write(byte[] data, int offset, int length, ref bool mustCopy)
		{
			// Negative offsets and writes after CompleteAdding are rejected; in inline mode only
			// the offset is checked.
			if(offset < 0 || (this.chunkQueue != null && this.chunkQueue.IsAddingCompleted)) {
				throw IGException.Create(ManifestStrings.ResolveString(-42182828));
			}
			PendingImageChunk chunk;
			// With mustCopy false the caller's array is kept without copying and the flag is set
			// back to true; otherwise a new array holds a copy of the given range.
			if(!mustCopy) {
				mustCopy = true;
				chunk = new PendingImageChunk(data, offset, length);
			} else {
				chunk = new PendingImageChunk(new byte[length], 0, length);
				Array.Copy(data, offset, chunk.Data2, 0, length);
			}
			if(this.chunkQueue != null) {
				this.chunkQueue.Add(chunk);
				return;
			}
			this.chunkList.Add(chunk);
		}
		/// <summary>
		/// Native memory is always copied into a new array before it is queued or listed.
		/// </summary>
		void IStreamWriter.Write(nint source, int length)
		{
			if(this.chunkQueue != null && this.chunkQueue.IsAddingCompleted) {
				throw IGException.Create(ManifestStrings.ResolveString(-42182828));
			}
			var chunk = new PendingImageChunk(new byte[length], 0, length);
			NativeInterop.CopyArray(source, chunk.Data2, 0, length);
			if(this.chunkQueue != null) {
				this.chunkQueue.Add(chunk);
				return;
			}
			this.chunkList.Add(chunk);
		}
		/// <summary>
		/// In background mode it parks the producer: state 0 becomes 1, the token is cancelled to
		/// wake the consumer, and it waits until TakeNextChunk or Dispose sets resumeEvent. In
		/// inline mode the chunks collected so far are dropped.
		/// </summary>
		void CallbackSink.Refresh()
		{
			if(this.chunkQueue != null) {
				if(Interlocked.CompareExchange(ref this.streamState, 0, 0) >= 0)
					this.EnsureResumeEvent();
				// If the state was already negative, the exchange changes nothing and no wait
				// happens; a negative value read after waking means Dispose (-1) or MarkClosed
				// (-2) ran.
				int num = Interlocked.CompareExchange(ref this.streamState, 1, 0);
				if(num >= 0) {
					this.cancellation.Cancel();
					this.resumeEvent.WaitOne();
					num = Interlocked.CompareExchange(ref this.streamState, 0, 0);
				}
				if(num < 0) {
					if (num == -2)
						throw new OperationAbortException();
					throw IGException.Create(ManifestStrings.ResolveString(-42182734));
				}
			} else {
				this.chunkList.Clear();
				this.chunkIndex = 0;
			}
		}

		/// <summary>
		/// A default value, with Data2 null, means no chunk: FillBuffers treats it as an empty
		/// pendingChunk and as a consumed chunkList entry.
		/// </summary>
		internal struct PendingImageChunk {
			public byte[] Data2;
			public int Offset;
			public int Length2;
			public PendingImageChunk(byte[] data, int pos, int len)
			{
				this.Data2 = data;
				this.Offset = pos;
				this.Length2 = len;
			}
		}
	}
}
