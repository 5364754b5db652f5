/*
 * Wraps one static, process-wide native rendering engine behind per-instance workers that move
 * through Created, Initializing, Started and Closed states. EnterWorker builds the engine from a
 * directory and turns any failure into a negative integer code, with the message placed in an
 * error buffer. GetVersion and AddImageUrl first apply options to the engine, then mark the worker
 * started, call the engine and turn the BrowserKind it returns into an IGException carrying a
 * retry hint. ResolveRuntimePath finds the runtime file, checks the companion files listed in
 * NameHolder entries and caches the outcome in a static field.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using WebAlvetor.ImageGlue;
using WebAlvetor.ImageGlue.Internal;

namespace WebAlvetor.IG.Internal.Gecko
{
	internal sealed partial class GeckoWorker : IGeckoWorker, IDisposable
	{
		/// <summary>
		/// Gathers text from native notify callbacks into one string.
		/// </summary>
		internal sealed class MessageCollector
		{
			public string Messages;

			/// <summary>
			/// If Messages is still empty, the incoming text replaces it, even when that text is
			/// empty. After that, only non-empty texts are appended, each after a resolved
			/// separator. For example, inputs "", "a", "", "b" give "a", then the separator, then
			/// "b".
			/// </summary>
			public void CollectMessage(IntPtr sender, IntPtr message)
			{
				string text = Utilities.PointerToString(message);
				if (string.IsNullOrEmpty(Messages))
				{
					Messages = text;
					return;
				}
				if (!string.IsNullOrEmpty(text))
				{
					Messages = Messages + ManifestStrings.ResolveString(-42056028) + text;
				}
			}

			/// <summary>
			/// Each call creates a new delegate, but every delegate is bound to this collector, so
			/// all of them append to the same Messages.
			/// </summary>
			public NotifyCallback CreateCallback()
			{
				return new NotifyCallback(CollectMessage);
			}
		}

		[StructLayout(LayoutKind.Auto)]
		private partial struct NameHolder
		{
			/// <summary>
			/// Describes one file to check: its name, a check mode, four version parts, the search
			/// flag that enables it and an expected string.
			/// </summary>
			public readonly string FileName;
			public readonly int CheckMode;
			public readonly int Major;
			public readonly int Minor;
			public readonly int Build;
			public readonly int Revision;
			public readonly SearchFlags Kind;
			public readonly string Expected;
			/// <summary>
			/// Used for version-checked entries; Kind is fixed to Core and Expected is set to a
			/// resolved string.
			/// </summary>
			public NameHolder(string fileName, int checkMode, int major, int minor, int build, int revision)
			{
				FileName = fileName;
				CheckMode = checkMode;
				Major = major;
				Minor = minor;
				Build = build;
				Revision = revision;
				Kind = SearchFlags.Core;
				Expected = ManifestStrings.ResolveString(-42175890);
			}
			/// <summary>
			/// Used for entries that have no version; all four version parts are zero.
			/// </summary>
			public NameHolder(string fileName, int checkMode, SearchFlags kind, string expected)
			{
				FileName = fileName;
				CheckMode = checkMode;
				Major = 0;
				Minor = 0;
				Build = 0;
				Revision = 0;
				Kind = kind;
				Expected = expected;
			}
		}

		public static bool SearchOutsideOfFolder;

		/// <summary>
		/// Shared by all workers. EnterWorker sets it, and ApplyOptions throws while it is still
		/// null.
		/// </summary>
		private static NativeImage engine;

		private WorkerState state;

		/// <summary>
		/// Copied from the options on every ApplyOptions call; when it is false, exceptions made by
		/// CreateFactory skip logging.
		/// </summary>
		private bool logError;

		/// <summary>
		/// Null means no cached search has run yet. Empty means the runtime was not found. A value
		/// starting with '&lt;' makes cached lookups return null. Any other value is returned as
		/// the path.
		/// </summary>
		private static string cachedPath;

		public GeckoWorker()
		{
			state = WorkerState.Created;
		}

		/// <summary>
		/// ArgumentNullException must be caught before ArgumentException because it derives from
		/// it. The engine field is assigned before RunRemoteEntry runs, so it stays set even if
		/// that call throws. The method returns 0 only on success.
		/// </summary>
		internal static int EnterWorker([MarshalAs(UnmanagedType.LPWStr)] string wgDir)
		{
			NativeImage image;
			NativeImage.StringBuffer errorBuffer = default(NativeImage.StringBuffer);
			try
			{
				image = new NativeImage(wgDir, ref errorBuffer);
				engine = image;
				RemoteProcessHost.RunRemoteEntry(0, null, image.GetNames());
			}
			catch (ArgumentNullException ex)
			{
				errorBuffer.SetText(ex.Message);
				return -2147467261;
			}
			catch (ArgumentException ex2)
			{
				errorBuffer.SetText(ex2.Message);
				return -2147024809;
			}
			catch (ExternalException ex3)
			{
				errorBuffer.SetText(ex3.Message);
				// The ExternalException's own code is passed through only when it is negative;
				// otherwise the generic failure code is returned.
				return BitFlags2.IsNegative(ex3.ErrorCode) ? ex3.ErrorCode : (-2147467259);
			}
			catch (Exception ex4)
			{
				errorBuffer.SetText(ex4.Message);
				return -2147467259;
			}
			return 0;
		}

		public void Dispose()
		{
			// The engine is static and shared, so disposing any started worker resets it for all
			// workers. Reset errors are ignored so that disposal does not throw.
			if (state == WorkerState.Started && engine != null)
			{
				try
				{
					engine.Reset();
				}
				catch (Exception)
				{
				}
				state = WorkerState.Closed;
			}
			GC.SuppressFinalize(this);
		}

		private IGException.ExceptionFactory CreateFactory()
		{
			IGException.ExceptionFactory result = default(IGException.ExceptionFactory);
			if (!logError)
			{
				result.SkipLog = true;
			}
			return result;
		}

		/// <summary>
		/// Returns null when the kind is the default one, which callers treat as success. The path
		/// returned by GetRuntimePath is null after a completed check, so that case falls through
		/// to the generic description.
		/// </summary>
		private IGException CreateError(BrowserKind kind, string detail, BaseOptions options)
		{
			IGException iGException = null;
			string text;
			if (kind == BrowserKind.RuntimeNotFound && (text = GetRuntimePath(options)) != null)
			{
				// An empty or whitespace path gives the not-found wording; otherwise the message
				// names the folder of the runtime file. It also includes the detail, when there is
				// one, and this assembly's version.
				return (IGException)CreateFactory().CreateException(ManifestStrings.ResolveString(-42281160) + (string.IsNullOrWhiteSpace(text) ? ManifestStrings.ResolveString(-42183525) : ManifestStrings.ResolveString(-42281134) + Path.GetDirectoryName(text) + ManifestStrings.ResolveString(-42281049)) + (string.IsNullOrEmpty(detail) ? string.Empty : (detail + ManifestStrings.ResolveString(-42056028))) + ManifestStrings.ResolveString(-42281027) + Assembly.GetExecutingAssembly().GetName().Version?.ToString() + ManifestStrings.ResolveString(-42046708));
			}
			if (!BrowserArgumentBuilder.IsDefaultKind(kind))
			{
				iGException = (IGException)CreateFactory().CreateException(BrowserArgumentBuilder.GetKindDescription(kind, detail, options));
				// Retry hints are 3 for both timeouts, 2 for a crash and 1 for start-up, runtime,
				// memory and render failures; other kinds keep the default value.
				switch (kind)
				{
				case BrowserKind.Timeout:
				case BrowserKind.NavigationTimeout:
					iGException.RetryTask = 3;
					break;
				case BrowserKind.InitFailed:
				case BrowserKind.RuntimeNotFound:
				case BrowserKind.OutOfMemory:
				case BrowserKind.RenderFailed:
					iGException.RetryTask = 1;
					break;
				case BrowserKind.Crashed:
					iGException.RetryTask = 2;
					break;
				}
			}
			return iGException;
		}

		/// <summary>
		/// The profile, runtime folder and preference file reach the engine only while the worker
		/// is Initializing. Once a caller moves it to Started, later options change only logError.
		/// </summary>
		private void ApplyOptions(BaseOptions options)
		{
			if (engine == null)
			{
				throw CreateFactory().CreateException(ManifestStrings.ResolveString(-42280991));
			}
			logError = options.LogError;
			if (state == WorkerState.Created)
			{
				state = WorkerState.Initializing;
			}
			if (state == WorkerState.Initializing)
			{
				if (!string.IsNullOrEmpty(options.ProfileBase))
				{
					engine.Open(options.ProfileBase);
				}
				if (!string.IsNullOrEmpty(options.XULRunnerDir))
				{
					engine.Select(options.XULRunnerDir);
				}
				if (!string.IsNullOrEmpty(options.GeckoPrefFile))
				{
					engine.Remove(options.GeckoPrefFile);
				}
			}
		}

		public Version GetVersion(BaseOptions options)
		{
			if (options == null)
			{
				throw new ArgumentNullException(ManifestStrings.ResolveString(-42281019));
			}
			ApplyOptions(options);
			if (state == WorkerState.Initializing)
			{
				state = WorkerState.Started;
			}
			int major = 0;
			int minor = 0;
			int build = 0;
			int revision = 0;
			string text = null;
			// The version parts stay at 0 unless the engine fills them in, and text receives the
			// engine's detail message.
			BrowserKind kind = engine.GetDimensions(out major, out minor, out build, out revision, out text);
			IGException iGException = CreateError(kind, text, options);
			if (iGException != null)
			{
				throw iGException;
			}
			return new Version(major, minor, build, revision);
		}

		public void AddImageUrl(string url, double width, double height, AddImageUrlOptions options, IStreamWriter writer)
		{
			if (options == null)
			{
				throw new ArgumentNullException(ManifestStrings.ResolveString(-42281008));
			}
			ApplyOptions(options);
			if (state == WorkerState.Initializing)
			{
				state = WorkerState.Started;
			}
			string text = null;
			// The adapter passes each data chunk from the engine on to the writer while Process
			// runs.
			ChunkCallbackAdapter adapter = new ChunkCallbackAdapter(writer);
			BrowserKind kind = engine.Process(url, width, height, options.Options, new DataCallback(adapter.HandleChunk), IntPtr.Zero, out text);
			IGException iGException = CreateError(kind, text, options);
			if (iGException != null)
			{
				throw iGException;
			}
		}

		void IGeckoWorker.AddImage(string url, double width, double height, AddImageUrlOptions options, IStreamWriter writer)
		{
			AddImageUrl(url, width, height, options, writer);
		}

		Version IGeckoWorker.ResolveVersion(BaseOptions options)
		{
			return GetVersion(options);
		}

		/// <summary>
		/// With null options, the method returns the file path of an already loaded module named by
		/// a resolved string, or null. Otherwise it first tries a subfolder path under XULRunnerDir
		/// and then, if allowed, under the folder of the module path returned for a zero handle.
		/// </summary>
		private static string FindRuntimeFile(BaseOptions options, bool searchModuleFolder)
		{
			string text;
			if (options == null)
			{
				IntPtr intPtr = ExcelNativeMethods.GetModuleHandle(ManifestStrings.ResolveString(-42281937));
				if (intPtr == IntPtr.Zero)
				{
					return null;
				}
				text = ExcelNativeMethods.GetModuleFileName(intPtr);
				if (!string.IsNullOrEmpty(text))
				{
					return text;
				}
				return null;
			}
			ReadOnlySpan<char> readOnlySpan = ManifestStrings.ResolveString(-42183327);
			char c = Path.DirectorySeparatorChar;
			string text2 = string.Concat(readOnlySpan, new ReadOnlySpan<char>(in c), ManifestStrings.ResolveString(-42194226));
			if (!string.IsNullOrEmpty(options.XULRunnerDir))
			{
				text = Path.Combine(options.XULRunnerDir, text2);
				if (FileIO.FileExists(text))
				{
					return text;
				}
			}
			if (searchModuleFolder)
			{
				text = ExcelNativeMethods.GetModuleFileName(IntPtr.Zero);
				text = Path.GetDirectoryName(text);
				if (string.IsNullOrEmpty(text))
				{
					return null;
				}
				text = Path.Combine(text, text2);
				if (FileIO.FileExists(text))
				{
					return text;
				}
			}
			return null;
		}

		/// <summary>
		/// Always uses cache mode and discards any error text.
		/// </summary>
		private static string GetRuntimePath(BaseOptions options)
		{
			string error = null;
			return ResolveRuntimePath(options, SearchFlags.UseCache, ref error);
		}

		/// <summary>
		/// Returns null after a completed check, empty when no runtime file is found, and the found
		/// path when checking stops early. Without UseCache and without AnyComponent it returns
		/// null at once.
		/// </summary>
		public static string ResolveRuntimePath(BaseOptions options, SearchFlags flags, ref string error)
		{
			if ((flags & SearchFlags.UseCache) == 0)
			{
				if ((flags & SearchFlags.AnyComponent) == 0)
				{
					return null;
				}
			}
			else if (cachedPath != null)
			{
				if (cachedPath.Length > 0 && cachedPath[0] == '<')
				{
					return null;
				}
				return cachedPath;
			}
			string text = FindRuntimeFile(options, (flags & SearchFlags.UseCache) != 0);
			if (text == null)
			{
				if ((flags & SearchFlags.UseCache) != 0)
				{
					cachedPath = string.Empty;
				}
				return string.Empty;
			}
			NameHolder[] array = NameHolder.Entries;
			// If the first entry is not the runtime file itself, or is not interned, the found
			// path is returned with no checks.
			if (array[0].FileName != ManifestStrings.ResolveString(-42194226) || !array[0].IsInterned())
			{
				return text;
			}
			string str = null;
			string path = text;
			int i = 0;
			try
			{
				for (i = 0; i < array.Length; i++)
				{
					// An entry whose Kind is not in the flags is skipped, except entry 0 in cache
					// mode. Without AnyComponent, the first such entry sets i to the length, which
					// ends the loop as a success.
					if ((flags & array[i].Kind) == 0 && (i != 0 || (flags & SearchFlags.UseCache) == 0))
					{
						if ((flags & SearchFlags.AnyComponent) != 0)
						{
							continue;
						}
						i = array.Length;
						break;
					}
					// Entries after 0 are looked for in the runtime file's folder; entry 0 is
					// checked at the found path itself.
					if (i != 0)
					{
						if (str == null)
						{
							str = Path.GetDirectoryName(text);
						}
						path = Path.Combine(str, array[i].FileName);
					}
					// Interned entries are version-checked by ValidateFile, and a failure there
					// lands in the catch below. In cache mode, entry 0 is instead matched against
					// a resolved string.
					if (array[i].IsInterned())
					{
						if (i != 0 || (flags & SearchFlags.UseCache) == 0)
						{
							FileValidator.ValidateFile(path, array[i].Major, array[i].Minor, array[i].Build, array[i].Revision, array[i].Expected, array[i].CheckMode);
							continue;
						}
						error = FileValidator.CheckFileMatch(path, ManifestStrings.ResolveString(-42281947), array[i].CheckMode);
						if (error != null)
						{
							break;
						}
						continue;
					}
					error = FileValidator.CheckFileMatch(path, array[i].Expected, array[i].CheckMode);
					if (error != null)
					{
						break;
					}
				}
			}
			catch (Exception ex2)
			{
				// Exception text is kept only outside cache mode; the inner message is added
				// unless it is already included. Either way, i stays at the failing entry.
				if ((flags & SearchFlags.UseCache) == 0)
				{
					error = ex2.Message;
					if (ex2.InnerException != null && !error.Contains(ex2.InnerException.Message))
					{
						error = error + ManifestStrings.ResolveString(-42056028) + ex2.InnerException.Message;
					}
				}
			}
			// Reaching the end of the loop means every checked entry passed.
			if (i >= array.Length)
			{
				if ((flags & SearchFlags.UseCache) != 0)
				{
					cachedPath = ManifestStrings.ResolveString(-42053623) + text;
				}
				return null;
			}
			// In cache mode, the found path is stored as the failure result. Outside cache mode,
			// if no error text was set, a message is built from the failing file's name and
			// folder.
			if ((flags & SearchFlags.UseCache) != 0)
			{
				cachedPath = text;
			}
			else if (error == null)
			{
				error = ManifestStrings.ResolveString(-42182056) + Path.GetFileName(path) + ManifestStrings.ResolveString(-42182025) + Path.GetDirectoryName(path) + ManifestStrings.ResolveString(-42182077);
			}
			return text;
		}
	}
}
