/*
 * Hosts a native page-rendering engine behind a static NativeBridge that every GeckoWorker
 * instance shares. EnterWorker builds that bridge and starts GeckoInit, turning exceptions into
 * HRESULT-style return codes. Each public call first runs Prepare, which applies the option paths
 * to the bridge, then calls the bridge and converts any non-none result code into an IGException
 * with a RetryTask value. Rendered bytes flow back through ImageSinkAdapter into the caller's
 * IBufferWriter. LocateGeckoLibrary finds the engine module, walks the StringMatch entries to load
 * or check companion modules, and caches probe results in a static field.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using WebAlvetor.ImageGlue.Internal;

namespace WebAlvetor.IG.Internal.Gecko {
	internal sealed partial class GeckoWorker : WorkerBase, IDisposable {
		public static bool SearchOutsideOfFolder;
		private static NativeBridge cortexPro;

		private WorkerState state;
		private bool logError;

		private static string cachedGeckoPath;

		public GeckoWorker() {
			state = WorkerState.Initial;
		}

		/// <summary>
		/// The bridge is stored in cortexPro before GeckoInit.Start runs, so it stays set even if
		/// that start throws. The catch order matters: ArgumentNullException derives from
		/// ArgumentException, so it must be caught first to get its own code.
		/// </summary>
		internal static int EnterWorker([MarshalAs(UnmanagedType.LPWStr)] string requestedVersion) {
			NativeBridge.ConnectionInfo error = default(NativeBridge.ConnectionInfo);
			try {
				NativeBridge bridge = new NativeBridge(requestedVersion, ref error);
				cortexPro = bridge;
				GeckoInit.Start(0, null, bridge.GetNameList());
			} catch (ArgumentNullException ex) {
				error.Fail(ex.Message);
				return unchecked((int)0x80004003);
			} catch (ArgumentException ex) {
				error.Fail(ex.Message);
				return unchecked((int)0x80070057);
			} catch (ExternalException ex) {
				error.Fail(ex.Message);
				// A negative ErrorCode is already a failure HRESULT and is passed through; zero or
				// positive codes are replaced by the generic failure code so callers never see
				// success.
				return BitHelper.IsNegative(ex.ErrorCode) ? ex.ErrorCode : unchecked((int)0x80004005);
			} catch (Exception ex) {
				error.Fail(ex.Message);
				return unchecked((int)0x80004005);
			}
			return 0;
		}

		/// <summary>
		/// The bridge is reset only when this worker reached Active, and errors from Reset are
		/// swallowed. The state becomes Disposed only on that path.
		/// </summary>
		public void Dispose() {
			if (state == WorkerState.Active && cortexPro != null) {
				try {
					cortexPro.Reset();
				}
				catch (Exception) { }
				state = WorkerState.Disposed;
			}
			GC.SuppressFinalize(this);
		}

		private IGException.ErrorInfo MakeErrorInfo() {
			IGException.ErrorInfo result;
			result = default(IGException.ErrorInfo);
			// An ErrorInfo built here suppresses logging unless the last Prepare call set logError
			// from the options.
			if (!this.logError) result.SuppressLog = true;
			return result;
		}

		private IGException CreateError(GeckoErrorCode code, string message, GeckoWorker.BaseOptions o) {
			IGException result = null;
			string h;
			IGException.ErrorInfo info;

			// A load failure first re-probes the install. A null probe result means the module
			// checks passed, so the generic message is used. An empty result means no module was
			// found, which selects the short text. Otherwise the message names the module's
			// directory and this assembly's version.
			if (code == GeckoErrorCode.LoadFailed) {
				if ((h = GeckoWorker.ProbeGeckoDirectory(o)) != null) {
					info = this.MakeErrorInfo();
					return (IGException)info.Create(StringTable.Get(1990215190) + (string.IsNullOrWhiteSpace(h) ? StringTable.Get(1990641077) : StringTable.Get(1990215292) + Path.GetDirectoryName(h) + StringTable.Get(1990215305)) + (string.IsNullOrEmpty(message) ? string.Empty : message + StringTable.Get(1990514570)) + StringTable.Get(1990215315) + Assembly.GetExecutingAssembly().GetName().Version?.ToString() + StringTable.Get(1990523426));
				}
			}
			if (!GeckoErrorMessages.IsNone(code)) {
				info = this.MakeErrorInfo();
				result = (IGException)info.Create(GeckoErrorMessages.DescribeError(code, message, o));
				// Codes not listed here leave RetryTask at whatever Create produced.
				switch (code) {
					case GeckoErrorCode.InvalidUrl:
					case GeckoErrorCode.Unsupported:
						result.RetryTask = 3;
						break;
					case GeckoErrorCode.Timeout:
					case GeckoErrorCode.LoadFailed:
					case GeckoErrorCode.Busy:
					case GeckoErrorCode.Aborted:
						result.RetryTask = 1;
						break;
					case GeckoErrorCode.Crashed:
						result.RetryTask = 2;
						break;
				}
			}
			return result;
		}

		private void Prepare(GeckoWorker.BaseOptions o) {
			// This check runs before any state change, so a worker used before EnterWorker stays
			// in Initial.
			if (cortexPro == null) throw this.MakeErrorInfo().Create(StringTable.Get(1990215375));

			this.logError = o.LogError;

			if (this.state == WorkerState.Initial) this.state = WorkerState.Preparing;
			// Option paths are applied only while Preparing. Callers move the state to Active
			// right after Prepare, so this happens on the first call only. If a Load call throws,
			// the state stays Preparing and the next call retries.
			if (this.state != WorkerState.Preparing) return;

			if (!string.IsNullOrEmpty(o.ProfileBase)) cortexPro.LoadByName(o.ProfileBase);
			if (!string.IsNullOrEmpty(o.XULRunnerDir)) cortexPro.LoadByTitle(o.XULRunnerDir);
			if (!string.IsNullOrEmpty(o.GeckoPrefFile)) cortexPro.LoadByUrl(o.GeckoPrefFile);
		}

		public Version GetVersion(BaseOptions o) {
			if (o == null) throw new ArgumentNullException(StringTable.Get(1990215403));
			this.Prepare(o);
			if (this.state == WorkerState.Preparing) this.state = WorkerState.Active;

			IGException e;
			int v1 = 0, v2 = 0, v3 = 0, v4 = 0;
			string err = null;
			// The four out values become Version components in order. For example, 1, 2, 3, 0
			// gives 1.2.3.0.
			GeckoErrorCode r = cortexPro.GetPageInfo(out v1, out v2, out v3, out v4, out err);
			e = this.CreateError(r, err, o);
			if (e != null) throw e;
			return new Version(v1, v2, v3, v4);
		}

		public void AddImageFromUrl(string url, double width, double height, AddImageUrlOptions o, IBufferWriter hooks) {
			if (o == null) throw new ArgumentNullException(StringTable.Get(1990215422));
			this.Prepare(o);
			if (this.state == WorkerState.Preparing) this.state = WorkerState.Active;

			string err = null;
			GeckoErrorCode r;
			IGException e;

			ImageSinkAdapter d = new ImageSinkAdapter(hooks);
			// The adapter delivers the image as it arrives, and its callback completes the sink
			// when the engine signals the end.
			r = cortexPro.RenderPage(url, width, height, o.Options, d.ReceiveData, IntPtr.Zero, out err);
			e = this.CreateError(r, err, o);

			if (e != null) throw e;
		}

		private sealed class ImageSinkAdapter {

			public ImageSinkAdapter(IBufferWriter sink) { this.sink = sink; }
			/// <summary>
			/// Both lengths zero or negative is the end-of-data signal. Otherwise the main block is
			/// written before the extra block. Exceptions become negative return codes so that
			/// failures reach the native caller as results rather than exceptions.
			/// </summary>
			public int ReceiveData(IntPtr context, IntPtr data, int length, IntPtr extra, int extraLength) {
				try {
					if (length <= 0 && extraLength <= 0) {
						this.sink.Complete();
						return 0;
					}
					if (length > 0) this.sink.Write(data, length);
					if (extraLength > 0) this.sink.Write(extra, extraLength);
				}
				catch (ExternalException ex) { return ex.ErrorCode < 0 ? ex.ErrorCode : unchecked((int)0x80004005); }
				catch { return unchecked((int)0x80004005); }
				return 0;
			}

			private IBufferWriter sink;
		}

		/// <summary>
		/// With null options, this returns the file of a module already loaded under a fixed name.
		/// Otherwise it tries the configured XULRunnerDir first, then, when searchNearExecutable is
		/// set, the directory of the module path returned for a zero handle.
		/// </summary>
		private static string FindGeckoModule(BaseOptions o, bool searchNearExecutable) {
			string result, c;
			if (o == null) {
				IntPtr module = NativeFileApi.GetModuleHandle(StringTable.Get(1990214913));
				if (module == IntPtr.Zero) return null;
				result = NativeFileApi.GetModuleFileName(module);
				if (!string.IsNullOrEmpty(result)) return result;
				return null;
			}
			c = string.Concat(StringTable.Get(1990640719), Path.DirectorySeparatorChar.ToString(), StringTable.Get(1990638560));
			if (!string.IsNullOrEmpty(o.XULRunnerDir)) {
				result = Path.Combine(o.XULRunnerDir, c);
				if (FileUtilities.FileExists(result)) return result;
			}
			if (searchNearExecutable) {
				result = NativeFileApi.GetModuleFileName(IntPtr.Zero);
				// GetDirectoryName returns null if the input is null or an empty string
				result = Path.GetDirectoryName(result);
				if (string.IsNullOrEmpty(result)) return null;
				result = Path.Combine(result, c);
				if (FileUtilities.FileExists(result)) return result;
			}
			return null;
		}

		private static string ProbeGeckoDirectory(BaseOptions o) {
			string ignore = null;
			return GeckoWorker.LocateGeckoLibrary(o, LookupFlags.Probe, ref ignore);
		}

		public static string LocateGeckoLibrary(BaseOptions o, LookupFlags dryRun, ref string error) {
			// Without Probe, the call does nothing unless an AnyCheck flag is present. With Probe,
			// a cached result short-circuits the search: a cached value starting with '<' means
			// success and yields null.
			if ((dryRun & LookupFlags.Probe) == 0) {
				if ((dryRun & LookupFlags.AnyCheck) == 0) return null;
			}
			else if (GeckoWorker.cachedGeckoPath != null) {
				if (GeckoWorker.cachedGeckoPath.Length > 0 && GeckoWorker.cachedGeckoPath[0] == '<') return null;
				return GeckoWorker.cachedGeckoPath;
			}

			int v;
			GeckoWorker.StringMatch[] geckoSearch;

			string xulRunner = GeckoWorker.FindGeckoModule(o, (dryRun & LookupFlags.Probe) != 0);
			if (xulRunner == null) {
				// An empty cached string records that no module was found, and ProbeGeckoDirectory
				// then returns empty.
				if ((dryRun & LookupFlags.Probe) != 0) GeckoWorker.cachedGeckoPath = string.Empty;
				return string.Empty;
			}

			geckoSearch = GeckoWorker.StringMatch.Entries;
			// The checks run only when the first entry names the same file used in FindGeckoModule
			// and that entry matches. Otherwise the found path is returned without validation.
			if (geckoSearch[0].Name != StringTable.Get(1990638560) || !geckoSearch[0].IsMatch())
				return xulRunner;

			string currentSearch;
			string parent = null;

			currentSearch = xulRunner;
			v = 0;

			try {
				for (; v < geckoSearch.Length; v++) {
					// An entry whose flags miss the requested set is skipped under AnyCheck.
					// Otherwise v is forced to Length, so the search ends as a success. Entry 0 is
					// exempt in probe mode.
					if ((geckoSearch[v].Flags & dryRun) == 0) {
						if (v != 0 || (dryRun & LookupFlags.Probe) == 0) {
							if ((dryRun & LookupFlags.AnyCheck) != 0) continue;
							v = geckoSearch.Length;
							break;
						}
					}
					// Entry 0 checks the module itself. Later entries are resolved as sibling
					// files in the module's directory.
					if (v != 0) {
						if (parent == null) parent = Path.GetDirectoryName(xulRunner);
						currentSearch = Path.Combine(parent, geckoSearch[v].Name);
					}
					if (geckoSearch[v].IsMatch()) {
						if (v != 0 || (dryRun & LookupFlags.Probe) == 0) {
							ModuleLoader.Load(currentSearch, geckoSearch[v].Major, geckoSearch[v].Minor, geckoSearch[v].Build, geckoSearch[v].Revision, geckoSearch[v].Description, geckoSearch[v].MinimumVersion);
							continue;
						}
						error = ModuleLoader.Check(currentSearch, StringTable.Get(1990214923), geckoSearch[v].MinimumVersion);
						if (error == null) continue;
						break;
					}
					error = ModuleLoader.Check(currentSearch, geckoSearch[v].Description, geckoSearch[v].MinimumVersion);
					if (error != null) break;
				}
			} catch (Exception ex) {
				// In probe mode exceptions are swallowed and v keeps the failing index, so the
				// probe caches the path as a failure.
				if ((dryRun & LookupFlags.Probe) == 0) {
					error = ex.Message;
					// The inner message is appended only if the outer message does not already
					// contain it, which avoids duplicated text.
					if (ex.InnerException != null && !error.Contains(ex.InnerException.Message)) error += StringTable.Get(1990514570) + ex.InnerException.Message;
				}
			}

			// Reaching the end of the entries is success: a probe caches a marked string and the
			// method returns null.
			if (v >= geckoSearch.Length) {
				if ((dryRun & LookupFlags.Probe) != 0) GeckoWorker.cachedGeckoPath = StringTable.Get(1990508839) + xulRunner;
				return null;
			}
			if ((dryRun & LookupFlags.Probe) != 0) {
				GeckoWorker.cachedGeckoPath = xulRunner;
			}
			else if (error == null) {
				// A failure with no recorded error gets a default message naming the file and
				// directory of the entry that stopped the loop.
				error = StringTable.Get(1990642550) + Path.GetFileName(currentSearch) + StringTable.Get(1990642521) + Path.GetDirectoryName(currentSearch) + StringTable.Get(1990642541);
			}
			return xulRunner;
		}

		[StructLayout(LayoutKind.Auto)]
		private partial struct StringMatch {

			public readonly string Name;
			public readonly int MinimumVersion;
			public readonly int Major;
			public readonly int Minor;
			public readonly int Build;
			public readonly int Revision;
			public readonly LookupFlags Flags;
			public readonly string Description;

			/// <summary>
			/// Entries built this way carry explicit version parts, use Standard flags and a fixed
			/// description.
			/// </summary>
			public StringMatch(string name, int minimumVersion, int major, int minor, int build, int revision) {
				this.Name = name;
				this.MinimumVersion = minimumVersion;
				this.Major = major;
				this.Minor = minor;
				this.Build = build;
				this.Revision = revision;
				this.Flags = LookupFlags.Standard;
				this.Description = StringTable.Get(1990648640);
			}
			/// <summary>
			/// Entries built this way have zero version parts and take caller-supplied flags and
			/// description.
			/// </summary>
			public StringMatch(string name, int minimumVersion, LookupFlags flags, string description) {
				this.Name = name;
				this.MinimumVersion = minimumVersion;
				this.Major = 0;
				this.Minor = 0;
				this.Build = 0;
				this.Revision = 0;
				this.Flags = flags;
				this.Description = description;
			}
		}
	}
}
