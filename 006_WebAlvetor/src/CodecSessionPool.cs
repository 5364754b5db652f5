/*
 * Wraps codec image handles in an encoder that can pad dimensions to powers of two and write the
 * image to a file or a Base64 string, and runs a process-wide pool of converter sessions plus the
 * search for codec files. The encoder opens or builds its input at construction, and each save
 * then builds a fresh output from that input using the saved stack frame and transforms. The pool
 * keeps its state under a lock on the single Instance: a null list means inactive, Activate or
 * AcquireSession brings it up, leases mark entries busy, and the timer and ReleaseSessions dispose
 * idle entries and finally drop the list. The remaining small types help with unmanaged memory,
 * expression evaluation and snapshot ids.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Security;
using System.Text;
using WebAlvetor.ImageGlue.Internal;
using System.Reflection;

#pragma warning disable 414, 649
#pragma warning disable 1591

/// <summary>
/// Each operation creates a fresh codec T through its parameterless constructor; Dispose releases
/// only imMe.
/// </summary>
internal sealed class TiledImageEncoder<T, T2> : IDisposable
	where T : PdfImageSupport.ICodec<T, T2>, new() {

	private int savedWidth = 0;
	private int savedHeight = 0;
	private int width = 0;
	private int height = 0;
	private bool mirrored = false;

	private DisposableBase imMe;
	private StateStack<T, T2>.StackFrame stackFrame;
	private AffineMatrix3 parentTransform;
	private AffineMatrix3 transform;

	public TiledImageEncoder(string pathIn, int wNew, int hNew, int flags, ImageFormat2 share = ImageFormat2.None) {
		stackFrame = new StateStack<T, T2>.StackFrame();
		parentTransform = new AffineMatrix3();
		transform = new AffineMatrix3();
		SetTransformationPlan(wNew, hNew, false);

		T ic = (T)Activator.CreateInstance(typeof(T));

		// pathIn must be Base64 text, decoded into the raw bytes handed to Open; invalid text
		// throws FormatException after the transforms are already set.
		byte[] pathInAsBytes = Convert.FromBase64String(pathIn);
		imMe = ic.Open(share, pathInAsBytes);
	}

	public TiledImageEncoder(string pathIn) {
		ImageFormat2 share;
		// ToLower makes the check case-insensitive, so "PHOTO.JPG" maps to Read and ".imgasl" to
		// None; any other extension, including none, throws before a codec is created.
		string extension = Path.GetExtension(pathIn).ToLower();
		if (extension == ".imgasl") {
			share = ImageFormat2.None;
		} else if (extension == ".jpg" || extension == ".jpeg") {
			share = ImageFormat2.Read;
		} else {
			throw new CacheException("Path must be a local .jpg, .jpeg, or .imgasl");
		}

		T ic = new T();
		// The image is opened first because its width and height feed SetTransformationPlan below.
		imMe = ic.Open(share, pathIn);

		stackFrame = new StateStack<T, T2>.StackFrame();
		parentTransform = new AffineMatrix3();
		transform = new AffineMatrix3();
		SetTransformationPlan(imMe.GetWidth(), imMe.GetHeight(), false);
	}

	public TiledImageEncoder(DeferredTag tag, PdfImageSupport.ImageFlags flags, StateStack<T, T2>.StackFrame frame, AffineMatrix3 matrix, bool t) {
		parentTransform = new AffineMatrix3(tag.GetFilter().NativeMatrix, tag.GetFilter());
		transform = matrix.Clone();
		// The caller's matrix is folded into the parent transform only when it is not clipped;
		// either way the clone is also kept in transform and applied later through SetTransform.
		if (!transform.IsClipped()) { parentTransform.Append(transform); }
		stackFrame = new StateStack<T, T2>.StackFrame(frame);
		// Must run before CreateInput, which compares the padded and true sizes to decide whether
		// to repad the pixels; the tag's component count and bits per component are used as width
		// and height.
		SetTransformationPlan(tag.GetComponentCount(), tag.GetBitsPerComponent(), t);

		PdfImageSupport.ImageEncoderFactory.ColorSettings settings = PdfImageSupport.ImageEncoderFactory.ResolveColorSpace(flags, tag.Descriptor, tag);
		PixelBuffer pixels = tag.GetResources();
		imMe = CreateInput(settings.Resource, settings.Space, pixels.Packed, PdfImageSupport.ImageEncoderFactory.IsSupportedFilterSet(tag), pixels);
	}

	public TiledImageEncoder(PathSegment2 segment, StateStack<T, T2>.StackFrame frame, AffineMatrix3 matrix, bool t) {
		parentTransform = new AffineMatrix3(segment.GetFilter().NativeMatrix, segment.GetFilter());
		transform = matrix.Clone();
		if (!transform.IsClipped()) { parentTransform.Append(transform); }
		stackFrame = new StateStack<T, T2>.StackFrame(frame);
		savedWidth = segment.GetComponentCount();
		savedHeight = segment.GetBitsPerComponent();
		width = BestOptimeFactor(savedWidth);
		height = BestOptimeFactor(savedHeight);

		// This call sets all four sizes again from the same values, so padding here still depends
		// on t.
		SetTransformationPlan(segment.GetComponentCount(), segment.GetBitsPerComponent(), t);

		PixelBuffer pixels = segment.GetResources();
		imMe = CreateInput(segment.CreateDecodeSource(), segment.GetColorSpace(), pixels.Packed, PdfImageSupport.ImageEncoderFactory.IsSupportedFilterSet(segment), pixels);
	}

	private DisposableBase CreateInput(PixelBuffer2 decodeSource, ColorSpaceKind colorSpace, bool force32BitsPerPixel, bool supportedFilters, PixelBuffer pixels) {
		int stride = pixels.GetStride();
		byte[] buffer = pixels.ReadPixels();
		// Padding allocates a zeroed buffer of height rows at 4 bytes per pixel when
		// force32BitsPerPixel is set, else 3, and copies each of the savedHeight source rows to
		// the start of its padded row, leaving extra columns and rows zero. Example: 100x60 at 3
		// bytes padded to 128x64 gives stride 384 and a 24576-byte buffer, with rows 60 to 63
		// blank.
		if (savedWidth != width || savedHeight != height) {
			if (force32BitsPerPixel) {
				stride = width * 4;
			} else {
				stride = width * 3;
			}
			buffer = new byte[height * stride];
			int newIdx = 0;
			int idx = 0;
			for (int h = 0; h < savedHeight; h++) {
				Array.Copy(pixels.ReadPixels(), idx, buffer, newIdx, pixels.GetStride());
				idx += pixels.GetStride();
				newIdx += stride;
			}
		}

		T ic = (T)Activator.CreateInstance(typeof(T));
		// The codec input is described with the padded size, a fixed resolution of 96 and the
		// buffer and stride chosen above.
		PdfImageSupport.ImageParameters parameters = new PdfImageSupport.ImageParameters(
			width, height,
			96.0, colorSpace,
			force32BitsPerPixel, supportedFilters,
			decodeSource, buffer, stride);
		return ic.NewImageInput(in parameters);
	}

	public void Dispose() {
		if (imMe != null) {
			imMe.Dispose();
		}
	}

	public bool SaveToFile(string pathOut, in ImageOutput.ExportOptions options, ImageFormat2 format) {
		// An empty path returns false without creating output, while a null path throws
		// NullReferenceException; once writing starts, failures surface as exceptions, not false.
		// FileMode.Create replaces any existing file.
		if (pathOut.Length == 0) { return false; }
		using (GeometryOperation io = CreateOutput(format))
		using (ImageOutput proxy = io.CreateProxy(options.Resource, width, height)) {
			using (FileStream fs = new FileStream(pathOut, FileMode.Create, FileAccess.Write)) { proxy.WriteTo(fs, in options); }
		}
		return true;
	}

	public string EncodeToBase64(bool format, in ImageOutput.ExportOptions options, ImageFormat2 imageFormat) {
		string resultHead;
		MemoryStream ms;
		// The stream is filled while the proxy is alive and read after both usings end; GetBuffer
		// with ms.Length encodes only the written bytes, not the array's spare capacity.
		using (GeometryOperation io = CreateOutput(imageFormat))
		using (ImageOutput proxy = io.CreateProxy(options.Resource, width, height)) {
			ms = new MemoryStream();
			proxy.WriteTo(ms, in options);
			// With format true the result is a data URI whose MIME part the proxy supplies for
			// these options; otherwise it is bare Base64.
			if (format) {
				resultHead = "data:image/" + proxy.GetMimeType(in options) + ";base64,";
			} else {
				resultHead = String.Empty;
			}
		}

		return resultHead + Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length, Base64FormattingOptions.None);
	}

	public int GetPaddedWidth() {
		return width;
	}

	public int GetPaddedHeight() {
		return height;
	}

	public int GetWidth() {
		return savedWidth;
	}

	public int GetHeight() {
		return savedHeight;
	}

	internal ValueHolder<T2> CreateOutput(ImageFormat2 format) {
		T ic = (T)Activator.CreateInstance(typeof(T));
		// Bounds use the unpadded size; the new output then receives the stack frame, parent
		// transform, the first flag for ImageFormat2.None, transform and mirror setting. Callers
		// dispose it, as both save methods do with using.
		ValueHolder<T2> io = ic.Create(imMe, new Bounds3(0d, 0d, savedWidth, savedHeight));
		io.LoadFrom<T>(stackFrame);
		io.SetParentTransform(parentTransform);
		if (format == ImageFormat2.None) {
			io.SetFirstFlag();
		}
		io.SetTransform(transform);
		io.SetMirrored(mirrored);
		return io;
	}

	private void SetTransformationPlan(int wNew, int hNew, bool t) {
		// With t false the encoded size equals the input; with t true each side is rounded up, so
		// 100x60 becomes 128x64.
		savedWidth = wNew;
		savedHeight = hNew;
		if (t) {
			width = BestOptimeFactor(savedWidth);
			height = BestOptimeFactor(savedHeight);
		} else {
			width = savedWidth;
			height = savedHeight;
		}
	}

	private static int BestOptimeFactor(int org) {
		// Rounds up to a power of two by smearing the highest set bit of org-1 into all lower bits
		// and adding one: 100 gives 99 (0b1100011), smeared to 127, then 128. Exact powers stay
		// put, 0 gives 0, and inputs above 2^30 overflow to int.MinValue.
		org -= 1;
		org |= org >> 1;
		org |= org >> 2;
		org |= org >> 4;
		org |= org >> 8;
		org |= org >> 16;
		org += 1;
		return org;
	}

}

/// <summary>
/// Pairs a numeric id with a copy of the options taken by Clone at construction; the digest set
/// from that id doubles as ToString.
/// </summary>
internal sealed class SnapshotReference : HashedNameBase {
	private uint uniqueId;
	private ImageOptions inputCopy;

	public SnapshotReference(ImageOptions ii, uint u) {
		uniqueId = u;
		inputCopy = (ImageOptions)ii.Clone();
		SetDigestFromUint(uniqueId);
	}

	public override string ToString() {
		return GetDigest();
	}

	public uint GetSnapshotId() {
		return uniqueId;
	}

	public ImageOptions GetSnapshot() {
		return inputCopy;
	}
}

internal sealed class CodecSessionPool {

	private static SerializationCache formatterCache;
	/// <summary>
	/// A null list means the pool is inactive; each entry serves up to threadCount leases,
	/// pendingCount of them in use.
	/// </summary>
	private List<HtmlToPdfConverter> list;
	private int capacity;
	/// <summary>
	/// Milliseconds, used both as the timer period and as the idle age limit; -1 turns off both.
	/// cleanupTicks holds the same span in Stopwatch ticks.
	/// </summary>
	private long cacheCheckInterval;
	private long cleanupTicks;
	private Timer cacheTimer;
	/// <summary>
	/// Counts consecutive timer ticks that found no sessions.
	/// </summary>
	private int timerUnknownUsers;
	/// <summary>
	/// Activations not yet released; the pool deactivates only when this is zero and no sessions
	/// remain.
	/// </summary>
	private int userCount;
	/// <summary>
	/// Credentials copied from the last activation options, disposed when the pool deactivates or
	/// is reactivated.
	/// </summary>
	private LicenseState? licenseState;

	private CodecSessionPool() {
		// The default interval of 600000 ms is ten minutes.
		capacity = ImageGlueSettings.GetInt32(ManifestStrings.ResolveString(-42172481));
		cacheCheckInterval = 600000L;
		cleanupTicks = ToStopwatchTicks(cacheCheckInterval);
	}

	public static readonly CodecSessionPool Instance = new CodecSessionPool();

	private static Dictionary<CodecKind, string> codecPaths = new Dictionary<CodecKind, string>();

	/// <summary>
	/// Paths are cached per kind under a lock, so concurrent callers wait for one search;
	/// FindCodecPath throws rather than returning null, so a failed search is not cached and runs
	/// again on the next call.
	/// </summary>
	public static string GetCodecPath(CodecKind kind) {
		if (kind == CodecKind.None || kind == CodecKind.Internal || kind == CodecKind.Vector) {
			throw new Exception(ManifestStrings.ResolveString(-42172539));
		}
		string path = null;
		lock (codecPaths) {
			codecPaths.TryGetValue(kind, out path);
			if (path == null) {
				path = FindCodecPath(kind);
				codecPaths[kind] = path;
			}
		}
		return path;
	}

	private static string FindCodecPath(CodecKind kind) {
		string path;
		string assemblyPath = GetAssemblyPath();
		List<string> searched = new List<string>();
		string message;
		// Each supported kind picks an error message plus a file name and subdirectory for
		// SearchCodec; the candidates tried are appended to the message only when a setting is
		// nonzero.
		switch (kind) {
			case CodecKind.Pdf:
				message = ManifestStrings.ResolveString(-42172469);
				path = SearchCodec(kind, ManifestStrings.ResolveString(-42173432), ManifestStrings.ResolveString(-42173422), assemblyPath, GetConfiguredDirectory(), searched);
				break;
			case CodecKind.Xps:
				message = ManifestStrings.ResolveString(-42173344);
				path = SearchCodec(kind, ManifestStrings.ResolveString(-42173279), ManifestStrings.ResolveString(-42173301), assemblyPath, GetConfiguredDirectory(), searched);
				break;
			case CodecKind.Html:
				message = ManifestStrings.ResolveString(-42173287);
				path = SearchCodec(kind, ManifestStrings.ResolveString(-42173188), ManifestStrings.ResolveString(-42173241), assemblyPath, GetConfiguredDirectory(), searched);
				break;
			case CodecKind.Raw:
				message = ManifestStrings.ResolveString(-42173142);
				path = SearchCodec(kind, ManifestStrings.ResolveString(-42173175), ManifestStrings.ResolveString(-42173168), assemblyPath, GetConfiguredDirectory(), searched);
				break;
			case CodecKind.Office:
				message = ManifestStrings.ResolveString(-42173081);
				path = SearchCodec(kind, ManifestStrings.ResolveString(-42173094), ManifestStrings.ResolveString(-42173011), assemblyPath, GetConfiguredDirectory(), searched);
				break;
			default:
				throw new Exception(ManifestStrings.ResolveString(-42172539));
		}
		if (path == null) {
			string details = ImageGlueSettings.GetInt32(ManifestStrings.ResolveString(-42173008)) != 0
				? ManifestStrings.ResolveString(-42173040) + string.Join(ManifestStrings.ResolveString(-42070574), searched) + ManifestStrings.ResolveString(-42046708)
				: string.Empty;
			throw IGException.Create(message + details);
		}
		return path;
	}

	/// <summary>
	/// The pool locks on itself, so any outside code locking the instance shares this lock.
	/// </summary>
	internal object GetSyncRoot() { return this; }
	public int GetMaxSessions() { return capacity; }
	/// <summary>
	/// Lowering the limit evicts nothing now; AcquireSession applies it on its next attempt.
	/// </summary>
	public void SetMaxSessions(int v) { Interlocked.Exchange(ref capacity, v); }
	public bool HasActiveSessions() { lock (GetSyncRoot()) return list != null; }

	/// <summary>
	/// Totals the lease slots of all sessions, not the slots in use; 0 while inactive.
	/// </summary>
	public int GetTotalUsage() {
		lock (GetSyncRoot()) {
			if (list == null) return 0;
			int r = 0;
			foreach (HtmlToPdfConverter entry in list) r += entry.threadCount;
			return r;
		}
	}

	/// <summary>
	/// A null interval becomes -1. If a timer exists it is disposed, an immediate cleanup pass runs
	/// (the lock is reentrant) and a timer with the new period replaces it; with no timer none is
	/// started here, since AcquireSession starts one when it adds a session.
	/// </summary>
	private void SetRefreshInterval(long? interval) {

		cacheCheckInterval = interval.GetValueOrDefault(-1L);
		cleanupTicks = ToStopwatchTicks(cacheCheckInterval);

		lock (GetSyncRoot()) {
			if (cacheTimer != null) {
				cacheTimer.Dispose();
				CleanupIdleSessions(null);
			}

			if (cacheTimer != null) {
				cacheTimer = null;
				if (cacheCheckInterval >= 0) {
					cacheTimer = new Timer(new TimerCallback(CleanupIdleSessions), null, cacheCheckInterval, cacheCheckInterval);
				}
			}
		}

	}

	/// <summary>
	/// Each call counts a user even when it returns false because the pool is already active, so
	/// callers pair it with ReleaseActivation. The finally block undoes the count and drops the
	/// license only when the list was never created, as when LicenseState or SetRefreshInterval
	/// throws.
	/// </summary>
	public bool Activate(ConnectionOptions mc) {
		lock (GetSyncRoot()) {
			Interlocked.Increment(ref userCount);
			try {
				if (list != null) { return false; }
				if (mc != null) {
					LicenseState? state = licenseState;
					if (state.HasValue) { state.GetValueOrDefault().Dispose(); }
					licenseState = new LicenseState(mc);
					SetRefreshInterval(mc.TimeoutMilliseconds);
				} else {
					SetRefreshInterval(600000L);
				}

				list = new List<HtmlToPdfConverter>();
			} finally {
				if (list == null) {
					LicenseState? state = licenseState;
					if (state.HasValue) {
						state.GetValueOrDefault().Dispose();
						licenseState = null;
					}
					Interlocked.Decrement(ref userCount);
				}
			}
		}
		return true;
	}

	public void ReleaseActivation() {
		Interlocked.Decrement(ref userCount);
	}

	/// <summary>
	/// The user count is released at once, so the pool stays up only while it holds sessions or
	/// other users.
	/// </summary>
	public static bool ActivateShared(ConnectionOptions mc) {
		bool r = Instance.Activate(mc);
		Instance.ReleaseActivation();
		return r;
	}

	/// <summary>
	/// Clear skips cleanup and only tries to deactivate. Other modes clean every session from the
	/// end, passing true for Whole, so RemoveAt never shifts an unvisited index; removed sessions
	/// add their threadCount to the result, e.g. 4 and 2 slots return 6.
	/// </summary>
	public static int ReleaseSessions(ExecutionKind mode) {
		CodecSessionPool me = Instance;
		int r = 0;
		lock (me.GetSyncRoot()) {
			if (me.list == null) { return r; }
			if (mode != ExecutionKind.Clear) {
				for (int i = me.list.Count; 0 < i;) {
					i--;
					HtmlToPdfConverter ice = me.list[i];
					int threadCount = ice.threadCount;
					ice.Cleanup(mode == ExecutionKind.Whole);
					if (ice.isDisposed) {
						me.list.RemoveAt(i);
						r += threadCount;
					}
				}
			}

			// Deactivation resets userCount in case ReleaseActivation drove it below zero, then
			// drops the license and the list so the next activation starts fresh.
			if (me.userCount <= 0 && me.list.Count <= 0) {
				me.userCount = 0;
				LicenseState? state = me.licenseState;
				if (state.HasValue) {
					state.GetValueOrDefault().Dispose();
					me.licenseState = null;
				}

				me.list = null;
			}
		}
		return r;
	}

	public void Invalidate(LeaseHandle lease) {
		// A marked session is removed by CleanupIdleSessions or AcquireSession once its pending
		// leases reach zero.
		lease.GetLease().hasLaunched = true;
	}

	/// <summary>
	/// Runs on timer threads and from SetRefreshInterval. While inactive or empty it counts ticks
	/// and disposes the timer after 100 in a row, about 1000 minutes at the default interval.
	/// </summary>
	private void CleanupIdleSessions(object state) {
		lock (GetSyncRoot()) {
			if (list == null || list.Count <= 0) {

				if (cacheTimer != null && ++timerUnknownUsers >= 100) {
					timerUnknownUsers = 0;
					cacheTimer.Dispose();
					cacheTimer = null;
				}
				return;
			}

			timerUnknownUsers = 0;

			long curTime = Stopwatch.GetTimestamp();
			for (int i = list.Count; 0 < i;) {
				i--;
				HtmlToPdfConverter ice = list[i];
				if (ice.pendingCount > 0) { continue; }

				// An idle session is cleaned when older than cleanupTicks (skipped at -1), when
				// HasProcessExited returns false, or when hasLaunched is set; one Cleanup leaves
				// undisposed stays listed.
				if (!(cleanupTicks >= 0 && curTime - ice.startTicks > cleanupTicks || !ice.HasProcessExited() || ice.hasLaunched)) { continue; }

				ice.Cleanup(true);
				if (ice.isDisposed) { list.RemoveAt(i); }
			}
		}
	}

	/// <summary>
	/// Retries every 200 ms, sleeping outside the lock, until a lease is found or the elapsed
	/// milliseconds exceed arguments.Count(), then throws TimeoutException; a capacity of 0 or less
	/// throws at once.
	/// </summary>
	public LeaseHandle AcquireSession(PropertyBag arguments, ConnectionOptions options) {
		DateTime i = DateTime.Now;
		LeaseHandle r;

		do {
			lock (GetSyncRoot()) {
				r = null;
				if (list != null) {
					// Scans from the end, dropping idle sessions that meet the removal condition
					// and leasing the first session with a free slot whose arguments and options
					// match.
					for (int j = list.Count; 0 < j;) {
						j--;
						HtmlToPdfConverter ice = list[j];

						if (ice.pendingCount <= 0 && (!ice.HasProcessExited() || ice.hasLaunched)) {
							ice.Cleanup(true);
							if (!ice.isDisposed) { continue; }
							list.RemoveAt(j);
							continue;
						}

						if (ice.pendingCount < ice.threadCount && ice.CheckArguments(arguments, options)) {
							ice.pendingCount++;
							r = new LeaseHandle(this, ice);
							break;
						}
					}

					// At capacity with no lease, the first idle session from the front that
					// disposes on cleanup is removed to free a place; busy sessions are never
					// evicted.
					if (r == null && list.Count >= capacity) {
						for (int j = 0; j < list.Count; j++) {
							HtmlToPdfConverter ice = list[j];
							if (ice.pendingCount > 0) continue;
							ice.Cleanup(true);
							if (!ice.isDisposed) continue;
							list.RemoveAt(j);
							break;
						}
					}
				}

				if (r == null) {
					int maxCacheLoc = capacity;
					if (maxCacheLoc <= 0) { throw IGException.Create("No memory to support acquiring image."); }
					if (list == null) { ActivateShared(options); }
					// A session is added when the list is empty or one more fits; with capacity 2
					// and two busy, full sessions nothing is created and the loop sleeps.
					if (list.Count <= 0 || list.Count + 1 <= maxCacheLoc) {
						HtmlToPdfConverter ice = new HtmlToPdfConverter(arguments, options);
						ice.sandboxMode = (LogLevel)options.BufferSize;
						list.Add(ice);

						// The timer may have disposed itself after idle ticks, so it is restarted
						// here when timed cleanup is on.
						if (cacheTimer == null && cacheCheckInterval >= 0) {
							cacheTimer = new Timer(new TimerCallback(CleanupIdleSessions), null, cacheCheckInterval, cacheCheckInterval);
						}
						ice.pendingCount++;
						r = new LeaseHandle(this, ice);
					}
				}

				if (r != null) { return r; }
			}
			Thread.Sleep(200);
			DateTime n = DateTime.Now;
			TimeSpan ts = n.Subtract(i);
			if (ts.TotalMilliseconds > arguments.Count()) { break; }
		}
		while (true);

		throw new TimeoutException("No memory to support acquiring image.");
	}

	public IFileSession OpenImage(CodecKind kind, string path, string domain) {
		// Files are validated only when this setting reads zero; Office and later kinds also
		// require a companion license text file beside the input.
		if (ImageGlueSettings.GetInt32(ManifestStrings.ResolveString(-42175986)) == 0) {
			string product = ManifestStrings.ResolveString(-42175890);
			if (kind >= CodecKind.Office) {
				FileValidator.ValidateFile(path, 146, 0, 12, 0, product, -1);
				FileValidator.ValidateFile(Path.ChangeExtension(path, ".suggestions-license.txt"), 0, 0, 0, 5000, product, -1);
			} else {
				FileValidator.ValidateFile(path, 0, 0, 0, 5000, product, -1);
			}
		}

		ExecutionOptions p = new ExecutionOptions(path);
		p.Domain = domain;
		p.Silent = true;
		// Credentials from the last activation, if any, are copied into the execution options.
		LicenseState? state = licenseState;
		if (state.HasValue) {
			LicenseState license = state.GetValueOrDefault();
			p.UserName = license.licenseCode;
			p.Server = license.licenseName;
			p.Password = license.licensePassword;
			p.UseCredentials = license.requireLicense;
		}
		bool k = ExecutionOptions.IsInteractiveSession(p.Server);
		// The formatter cache is created on first use and shared by later calls; a null session
		// throws instead of being returned.
		if (formatterCache == null) { SerializationCache.EnsureInitialized(ref formatterCache); }
		IFileSession s = p.RunWithContext(formatterCache.CreateFormatter(), k);
		if (s == null) {
			throw new Exception(ManifestStrings.ResolveString(-42175921));
		}
		return s;
	}

	/// <summary>
	/// Prefers the code base's local path when that file exists, otherwise Assembly.Location.
	/// </summary>
	private static string GetAssemblyPath() {
		Assembly a = Assembly.GetAssembly(typeof(CodecSessionPool));
		Uri result = new Uri(a.EscapedCodeBase);
		bool exists = FileIO.TryFileExists(result.LocalPath);
		return exists ? result.LocalPath : a.Location;
	}

	private static string NormalizePath(string path) {
		if (string.IsNullOrEmpty(path)) {
			return path;
		}
		return PathUtilities.GetFullPathSafe(path);
	}

	private static string GetConfiguredDirectory() {
		return NormalizePath(ImageGlueSettings.GetString(ManifestStrings.ResolveString(-42175826)));
	}

	/// <summary>
	/// Converts milliseconds to Stopwatch ticks; negative input gives -1. The integer path is exact
	/// while interval times Frequency fits a long, e.g. 600000 ms at 10,000,000 Hz gives
	/// 6,000,000,000 ticks; larger values use doubles when the result stays within about
	/// long.MaxValue, else -1.
	/// </summary>
	private static long ToStopwatchTicks(long interval) {
		if (interval >= 0L) {
			if (interval <= Int64.MaxValue / Stopwatch.Frequency) {
				return interval * Stopwatch.Frequency / 1000L;
			}
			if (Stopwatch.Frequency <= 1000L || interval <= 9.223372036854776e+21 / Stopwatch.Frequency) {
				return (long)((double)interval * Stopwatch.Frequency / 1000d);
			}
		}
		return -1L;
	}

	/// <summary>
	/// Tries directories in order and returns the first existing directory/subDirectory/fileName: a
	/// per-kind setting with a general fallback, the assembly folder, the configured directory, the
	/// current directory, two system folders, the nearest ancestor of the base directory holding a
	/// marker folder, then each entry of an environment list. Every candidate is added to searched;
	/// null means the list ran out.
	/// </summary>
	private static string SearchCodec(CodecKind kind, string fileName, string subDirectory, string assemblyPath, string configuredDirectory, List<string> searched) {
		StringBuilder folderBuffer = null;
		string searchList = null;
		int position = 0;
		for (int step = 0; ; step++) {
			bool normalize = false;
			string directory;
			switch (step) {
				case 0:
					string setting;
					switch (kind) {
						case CodecKind.Office:
							setting = ImageGlueSettings.GetString(ManifestStrings.ResolveString(-42175809));
							break;
						case CodecKind.Raw:
							setting = ImageGlueSettings.GetString(ManifestStrings.ResolveString(-42175845));
							break;
						case CodecKind.Html:
							setting = ImageGlueSettings.GetString(ManifestStrings.ResolveString(-42175769));
							break;
						case CodecKind.Xps:
							setting = ImageGlueSettings.GetString(ManifestStrings.ResolveString(-42175805));
							break;
						default:
							setting = ImageGlueSettings.GetString(ManifestStrings.ResolveString(-42175698));
							break;
					}
					if (string.IsNullOrWhiteSpace(setting)) {
						setting = ImageGlueSettings.GetString(ManifestStrings.ResolveString(-42175691));
					}
					directory = NormalizePath(setting);
					break;
				case 1:
					directory = Path.GetDirectoryName(assemblyPath);
					break;
				case 2:
					directory = string.IsNullOrEmpty(configuredDirectory) ? null : Path.Combine(configuredDirectory);
					break;
				case 3:
					directory = Environment.CurrentDirectory;
					break;
				case 4:
					directory = ExcelNativeMethods.GetFolderPath(ExcelNativeMethods.FolderId.SystemX86, IntPtr.Zero, ref folderBuffer);
					break;
				case 5:
					directory = ExcelNativeMethods.GetFolderPath(ExcelNativeMethods.FolderId.Windows, IntPtr.Zero, ref folderBuffer);
					break;
				case 6:
					directory = null;
					for (DirectoryInfo parent = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); parent != null; parent = parent.Parent) {
						if (Directory.Exists(Path.Combine(parent.FullName, ManifestStrings.ResolveString(-42175726)))) {
							directory = Path.GetFullPath(Path.Combine(parent.FullName, ManifestStrings.ResolveString(-42175647)));
							break;
						}
					}
					break;
				case 7:
					directory = null;
					// Entries split on Path.PathSeparator, position marking the next start; on
					// Windows "C:\a;D:\b" gives "C:\a" here (position 5), "D:\b" at step 8 and
					// null at step 9. Empty entries are skipped below.
					searchList = NativeInterop.GetEnvironmentVariableValue(ManifestStrings.ResolveString(-42175680));
					if (searchList != null) {
						position = searchList.IndexOf(Path.PathSeparator);
						if (position < 0) {
							position = searchList.Length;
							directory = searchList;
						} else {
							directory = searchList.Substring(0, position);
							position++;
						}
						normalize = true;
					}
					break;
				default:
					if (searchList == null || position >= searchList.Length) {
						return null;
					}
					int next = searchList.IndexOf(Path.PathSeparator, position);
					if (next < 0) {
						directory = searchList.Substring(position);
						position = searchList.Length;
					} else {
						directory = searchList.Substring(position, next - position);
						position = next + 1;
					}
					break;
			}

			if (!string.IsNullOrEmpty(directory)) {
				if (normalize) {
					directory = NormalizePath(directory);
				}
				directory = Path.Combine(directory, subDirectory);
				string candidate = Path.Combine(directory, fileName);
				if (searched != null) {
					searched.Add(candidate);
				}
				if (FileIO.TryFileExists(candidate)) {
					return candidate;
				}
			}
		}
	}

	/// <summary>
	/// The password is a SecureString.Copy, so disposing it leaves the caller's options intact;
	/// struct copies share that reference, so disposing any copy disposes it for all.
	/// </summary>
	private struct LicenseState : IDisposable {
		public string licenseName;
		public string licenseCode;
		public SecureString licensePassword;
		public bool requireLicense;

		public LicenseState(ConnectionOptions options) {
			licensePassword = null;
			licenseName = options.Endpoint;
			licenseCode = options.Account;
			if (options.Password != null) {
				licensePassword = options.Password.Copy();
			}
			requireLicense = options.ValidateCertificate;
		}

		public void Dispose() {
			if (licensePassword != null) {
				licensePassword.Dispose();
			}
		}
	}
}

/// <summary>
/// Memory from Allocate must be released with Free; GetLastError reports the code saved by the last
/// platform call.
/// </summary>
[SecuritySafeCritical]
internal static class NativeMemory {
	public static int GetLastError() {
		return Marshal.GetLastWin32Error();
	}

	public static IntPtr Allocate(int size) {
		return Marshal.AllocHGlobal(size);
	}

	public static void Free(IntPtr ptr) {
		Marshal.FreeHGlobal(ptr);
	}

	public static int ReadInt32(IntPtr ptr, int ofs) {
		return Marshal.ReadInt32(ptr, ofs);
	}

	public static long ReadInt64(IntPtr ptr, int ofs) {
		return Marshal.ReadInt64(ptr, ofs);
	}

	/// <summary>
	/// With fDelete true, Marshal first destroys the structure already at ptr, which must then hold
	/// valid data.
	/// </summary>
	public static void WriteStructure(object o, IntPtr ptr, bool fDelete) {
		Marshal.StructureToPtr(o, ptr, fDelete);
	}
}

internal sealed class ValueNode : FlagBase {
	public readonly Source source;

	private ValueNode(Source s) {
		source = s;
	}

	public override NodeKind CreateShading() { return NodeKind.Family; }

	/// <summary>
	/// Create is the only way to build instances, always with Source.None.
	/// </summary>
	public static ValueNode Create() {
		return new ValueNode(Source.None);
	}
}

internal sealed class VariableFunction : Operation {
	public override string ToString() {
		return "WatermarkFontFamily";
	}

	public override OperatorKind Kind() {
		return OperatorKind.GetVariable;
	}

	/// <summary>
	/// Pops the name, evaluates it and pushes the value; a non-null expression from the pop or from
	/// Evaluate ends the call early through NullToUndefined.
	/// </summary>
	public override Expression2 Accept(Evaluator2 k) {
		string s;
		Expression2 hvar = k.PopString(out s);
		if (hvar != null) { return k.NullToUndefined(hvar); }
		Expression2 hvar2;
		hvar = Evaluate(k, s, out hvar2);
		if (hvar != null) { return k.NullToUndefined(hvar); }
		return k.PushOrNull(hvar2);
	}

	/// <summary>
	/// A non-null return stops evaluation; the value travels in resultVar. A direct target hit
	/// wins; otherwise the text before the last ':' is resolved and the text after it read as a
	/// property. Example: "a:b" resolves "a", then reads "b"; a missing or non-object base gives
	/// Undefined.
	/// </summary>
	public static Expression2 Evaluate(Evaluator2 k, string s, out Expression2 resultVar) {
		Expression2.ScriptObject target;
		Expression2 hvar = k.TryResolveTarget(s, out resultVar, out target);
		if (hvar != null) { return hvar; }
		if (resultVar != null) { return null; }
		int idxC = s.LastIndexOf(':');
		hvar = k.ResolveValueRange(s, (idxC >= 0) ? idxC : s.Length, out resultVar);
		if (hvar != null) { return hvar; }
		if (resultVar == null) {
			resultVar = Expression2.Undefined.Instance;
			return null;
		}
		if (idxC < 0) { return null; }
		Expression2.ScriptObject pobj = resultVar as Expression2.ScriptObject;
		if (pobj == null) {
			resultVar = Expression2.Undefined.Instance;
			return null;
		}

		Expression2.ScriptObject composite;
		return pobj.GetValue(k, pobj, s.Substring(idxC + 1), out resultVar, out composite);
	}
}
