/*
 * Limits how many ConversionSession objects may be live at once, finds a native library file by
 * probing a fixed sequence of directories, and provides a seekable Stream over a native memory
 * block. Acquire polls until the pool has room and registers the new session with no cache.
 * Refresh then attaches the session's SharedFileCache, and Release removes the session and waits
 * on that cache through ReleaseHandle. GetLibraryPath and GetDataPath cache the probe result in
 * static fields. NativeImageStream keeps a committed offset, a lazily computed pointer at that
 * offset and a pending int delta, and folds the delta in only when a bulk copy needs a pointer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using WebAlvetor.ImageGlue.Internal;

internal sealed class NativeSessionPool
{
	private NativeSessionPool()
	{
		// The limit is read once from settings when the singleton is built, and SetMaxEntries can
		// change it afterwards.
		int value = ImageGlueSettings.GetInt(ManifestStrings.ResolveString(-42172481));
		maxActiveDownloads = value;
	}

	private int maxActiveDownloads;
	/// <summary>
	/// Maps each live session to its cache; the value stays null from Acquire until Refresh stores
	/// the session's job.
	/// </summary>
	private Dictionary<ConversionSession, SharedFileCache> activeDownloads = new Dictionary<ConversionSession, SharedFileCache>();
	/// <summary>
	/// Set on the first successful Acquire; nothing in this class sets it back to false.
	/// </summary>
	private bool activeDownloadsExist = false;
	private static string imgglue;

	private static string imgdiag;

	/// <summary>
	/// One lock guards both the dictionary and the flag, and instance and static members share it.
	/// </summary>
	private static readonly object anyActiveDownload = new object();
	public static readonly NativeSessionPool Instance = new NativeSessionPool();

	public bool GetEntryAdded()
	{
		lock (anyActiveDownload)
		{
			return activeDownloadsExist;
		}
	}

	public static bool IsSupported()
	{
		return true;
	}

	public int GetMaxEntries()
	{
		return maxActiveDownloads;
	}

	public void SetMaxEntries(int max)
	{
		// Atomic store. Acquire reads the limit under the lock, so a raised limit admits waiting
		// callers on their next poll, and a lowered one only blocks new entries without evicting
		// existing ones.
		Interlocked.Exchange(ref maxActiveDownloads, max);
	}

	public ConversionSession Acquire(PropertyBag streamInfo, int progressPeriod, ConnectionOptions internetOpener)
	{
		ConversionSession current;
		ConversionSession downloader;
		// Polls until a slot is free, with no timeout, so with a limit of zero or less this loop
		// never exits.
		while (true)
		{
			lock (anyActiveDownload)
			{
				if(activeDownloads.Count< maxActiveDownloads)
				{
					current = new ConversionSession(streamInfo, progressPeriod, internetOpener);
					activeDownloads.Add(current, null);
					activeDownloadsExist = true;
					downloader = current;
					break;
                }
			}
			// The sleep happens outside the lock so Release and Refresh can run meanwhile.
			Thread.Sleep(200);
		}
		return downloader;
	}

	public int CountEntries()
	{
		lock (anyActiveDownload)
		{
			if (activeDownloads == null) return 0;
			else return activeDownloads.Count;
		}
	}

	public void Refresh(ConversionSession downloader)
	{
		lock (anyActiveDownload)
		{
			if (activeDownloads.ContainsKey(downloader))
			{
				// Replaces the cache stored for a session that is still pooled; a session already
				// released is ignored.
				activeDownloads[downloader] = downloader.GetJob();
			}
		}
	}

	public bool Release(ConversionSession downloader)
	{
		try
		{
			// ReleaseHandle runs while this lock is held, so Acquire, Refresh and CountEntries
			// wait until its polling finishes.
			lock (anyActiveDownload)
			{
				if (activeDownloads.ContainsKey(downloader))
				{
					try
					{
						SharedFileCache download = activeDownloads[downloader];
						activeDownloads.Remove(downloader);
						ReleaseHandle(download);
						return true;
					}
					catch
					{
					}
				}
			}
		}
		catch { }
		// Reached when the session is not in the pool or the removal threw.
		return false;
	}

	public static int ReleaseAll()
	{
		int removed = 0;
		lock (anyActiveDownload)
		{
			// Passes every cached value to ReleaseHandle but leaves the entries in the dictionary;
			// the count includes entries whose cache is still null.
			foreach (var pair in Instance.activeDownloads)
			{
				ReleaseHandle(pair.Value);
				removed++;
			}
		}
		return removed; 
	}

	public static void ReleaseHandle(SharedFileCache download)
	{
		if (download == null)
		{
			return;
		}
		try
		{
			if (download.IsSignaled())
			{
				// wait for up to 2 seconds and then release it
				int retryCount = 0;
				while (download.IsSignaled())
				{
					// After 10 sleeps of 200 ms the cache is released once; if that Release
					// throws, the loop keeps sleeping and tries again on each later pass.
					if (retryCount >= 10)
					{
						try
						{
							download.Release(1u);
							break;
						}
						catch
						{
						}
					}
					Thread.Sleep(200);
					retryCount++;
				}
			}
		}
		catch
		{
		}
	}

	public static string GetLibraryPath()
	{
		// Threads racing on first use may each run the probe, and the last store wins; the barrier
		// keeps the string from being published before it is fully built.
		if (imgglue == null)
		{
			string retVal = GetGlueDirectoryWorker();
			Thread.MemoryBarrier();
			imgglue = retVal;
		}
		return imgglue;
	}

	public static string GetDataPath()
	{
		if (imgdiag == null)
		{
			// Runs the probe again instead of reading imgglue, then builds a path inside the
			// directory that holds the found library file.
			string retVal = Path.Combine(Path.GetDirectoryName(GetGlueDirectoryWorker()), ManifestStrings.ResolveString(-42418346));
			Thread.MemoryBarrier();
			imgdiag = retVal;
		}
		return imgdiag;
	}

	private static string GetNativeLibraryPath()
	{
		System.Reflection.Assembly thisAssembly = System.Reflection.Assembly.GetAssembly(typeof(NativeSessionPool));
		// The escaped code base is turned into a local path, and if no file exists there, Location
		// is returned instead.
		Uri eUri = new Uri(thisAssembly.EscapedCodeBase);
		if (!FileIO.TryFileExists(eUri.LocalPath))
		{
			return thisAssembly.Location;
		}
		return eUri.LocalPath;
	}

	private static string GetGlueDirectoryWorker()
	{
		string thisPath = GetNativeLibraryPath();
		List<string> paths = new List<string>();
		// The product directory setting is made absolute before probing; a null or empty value
		// passes through unchanged.
		string productDir = Sanitize(ImageGlueSettings.GetString(ManifestStrings.ResolveString(-42175826)));
		string result = GetGlueDirectoryWorker(ManifestStrings.ResolveString(-42418245), ManifestStrings.ResolveString(-42217255), thisPath, productDir, paths);
		if (result == null)
        {
			// The probed candidate paths are added to the error message only when a setting is
			// nonzero.
			string extra = ImageGlueSettings.GetInt(ManifestStrings.ResolveString(-42418291)) != 0 ? ManifestStrings.ResolveString(-42173040) + string.Join(ManifestStrings.ResolveString(-42070574), paths) + ManifestStrings.ResolveString(-42046708) : string.Empty;
			throw IGException.Create(ManifestStrings.ResolveString(-42418195) + extra);
        }
		return result;
	}

	private static string Sanitize(string candidate)
	{
		if (string.IsNullOrEmpty(candidate)) return candidate;
		return PathUtilities.GetFullPathSafe(candidate);
	}

	/// <summary>
	/// Tries candidate directories in a fixed order, appends dotnetdlladdon and then dotnetdir to
	/// each, and returns the first file that exists. The order is a configured path, the directory
	/// of igimagedllpath, productDir, the current directory, the 32-bit system folder, the Windows
	/// folder, a path under the nearest ancestor of the application base that has a marker
	/// subdirectory, and then each entry of an environment variable.
	/// </summary>
	private static string GetGlueDirectoryWorker(string dotnetdir, string dotnetdlladdon, string igimagedllpath, string productDir, List<string> paths)
	{
		string path;
		string r = null;
		// pathStart is the index in r where the next unread entry of the variable's list begins.
		int pathStart = 0;
		int nextPathEnd = -1;
		bool explicitPath = false;
		StringBuilder buffer = null;
		for (int k = 0; ; k++)
        {
			explicitPath = false;
			switch (k)
			{
				case 0:
					path = Sanitize(ImageGlueSettings.GetString(ManifestStrings.ResolveString(-42418233)));
					break;
				case 1:
					path = Path.GetDirectoryName(igimagedllpath);
					break;
				case 2:
					// Path.Combine with a single argument returns productDir unchanged.
					path = string.IsNullOrEmpty(productDir) ? null : Path.Combine(productDir);
					break;
				case 3:
					path = Environment.CurrentDirectory;
					break;
				case 4:
					path = ExcelNativeMethods.GetFolderPath(ExcelNativeMethods.FolderId.SystemX86, IntPtr.Zero, ref buffer);
					break;
				case 5:
					path = ExcelNativeMethods.GetFolderPath(ExcelNativeMethods.FolderId.Windows, IntPtr.Zero, ref buffer);
					break;
				case 6:
					path = null;
					// Walks from the application base directory up to the root. The first ancestor
					// containing the marker subdirectory decides the path, and if none has it,
					// path stays null.
					for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
					{
						if (Directory.Exists(Path.Combine(dir.FullName, ManifestStrings.ResolveString(-42183231))))
						{
							string relative = ManifestStrings.ResolveString(-42419156);
							path = Path.GetFullPath(Path.Combine(dir.FullName, relative));
							break;
						}
					}
					break;
				case 7:
					path = null;
					r = NativeInterop.GetEnvironmentVariableValue(ManifestStrings.ResolveString(-42175680));
					if (r != null)
					{
						// Example with r = "A;B" and ';' as separator: this step yields "A" and
						// sets pathStart to 2, the next pass yields "B" and sets it to 3, and the
						// pass after that returns null.
						pathStart = r.IndexOf(Path.PathSeparator);
						if (pathStart < 0)
						{
							pathStart = r.Length;
							path = r;
						}
						else
						{
							path = r.Substring(0, pathStart);
							pathStart++;
						}
						// Only this first entry is marked explicit and passed through Sanitize;
						// the default branch uses later entries as written.
						explicitPath = true;
					}
					break;
                default:
					// A missing or empty variable, or a fully consumed list, ends the search with
					// null; until then k keeps rising past 7.
					if (string.IsNullOrEmpty(r)|| pathStart >= r.Length) return null;
					nextPathEnd = r.IndexOf(Path.PathSeparator, pathStart);
					if (nextPathEnd < 0)
                    {
						path = r.Substring(pathStart);
						pathStart = r.Length;
					}
					else
                    {
						path = r.Substring(pathStart, nextPathEnd - pathStart);
						pathStart = nextPathEnd + 1;
                    }
					break;
			}
			// skip empty candidates; explicit paths are normalized first
			if (!string.IsNullOrEmpty(path))
            {
				if (explicitPath)
                {
					path = Sanitize(path);
                }
				// Empty list entries, as in "A;;B", produce an empty path and are skipped by the
				// check above.
				path = Path.Combine(path, dotnetdlladdon);
				string trypath = Path.Combine(path, dotnetdir);

				// log paths considered for troubleshooting
				// keep adding to list even if file exists
				if (paths != null)
                {
					paths.Add(trypath);
                }
				if (FileIO.TryFileExists(trypath))
				{
					return trypath;
				}
			}
		}
	}
}

/// <summary>
/// Read/write seekable stream over a MemoryHandle block of length bytes; writes past the end grow
/// the block through SetLength.
/// </summary>
internal sealed class NativeImageStream : Stream
{
	private MemoryHandle mem;

	/// <summary>
	/// Cached pointer at the committed position, or zero when it must be recomputed from the block
	/// base.
	/// </summary>
	private nint ptr;

	private long length;

	/// <summary>
	/// Committed offset from the block start; ptr, when set, points here.
	/// </summary>
	private long position;

	/// <summary>
	/// Pending movement relative to ptr. Position reports position plus delta, so single-byte reads
	/// and small seeks need not recompute the pointer.
	/// </summary>
	private int delta;

	/// <summary>
	/// Wraps an existing block without allocating; length is taken as given.
	/// </summary>
	public NativeImageStream(MemoryHandle mem, long length)
	{
		this.mem = mem;
		this.length = length;
	}

	public NativeImageStream() : this(0L)
	{
	}

	public NativeImageStream(long length)
	{
		string msg = null;
		// Allocation reports failure through msg, which is turned into an IGException.
		mem = MemoryHandle.Allocate(length, out msg);
		if (msg != null)
		{
            throw IGException.Create(msg);
		}
		this.length = length;
	}

	internal nint GetHandlePointer()
    {
		return mem.DangerousGetHandle();
    }

	internal void SetHandlePointer(nint p)
    {
		mem.SetHandle(p);
    }

	public override bool CanRead => true;
	public override bool CanWrite => true;
	public override bool CanSeek => true;

	public override long Length => length;

	public override long Position
	{
		get => position + delta;
		set
        {
			if (mem.IsSatisfied()) throw new ObjectDisposedException(this.GetType().FullName);
			if(value < 0)
            {
				throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42067436));
			}
			SetPos(value);
        }
	}

	~NativeImageStream()
	{
		Dispose(false);
	}

	protected override void Dispose(bool disposing)
	{
		// The finalizer takes this same path with disposing false; the handle's Commit is called
		// before the field is cleared.
		mem.Commit();
		mem = default(MemoryHandle);
		base.Dispose(disposing);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Drops the cached pointer and folds the pending delta into position, so the next access
	/// recomputes the pointer from the block base.
	/// </summary>
	private void Commit()
	{
		ptr = IntPtr.Zero;
		position += delta;
		delta = 0;
	}

	/// <summary>
	/// With a cached pointer, a move within int range is stored as delta, and a larger move drops
	/// the pointer. Example: position 100 and target 40 give delta -60, while a target
	/// 3,000,000,000 bytes away sets position directly.
	/// </summary>
	private void SetPos(long l)
	{
		if (ptr == IntPtr.Zero)
		{
			position = l;
			return;
		}
		long d = l - position;
		if (d >= int.MinValue && d <= int.MaxValue)
		{
			delta = (int)d;
			return;
		}
		ptr = IntPtr.Zero;
		position = l;
		delta = 0;
	}

	public override void SetLength(long value)
	{
		if (mem.IsSatisfied()) throw new ObjectDisposedException(this.GetType().FullName);
		nint oldPtr = mem.DangerousGetHandle();
		mem.Resize(value, out string msg);
		if (msg != null)
        {
			throw IGException.Create(msg);
		}
		length = value;
		// When Resize moves the block, the cached pointer is stale, so it is discarded and the
		// position is clamped to the new length; otherwise only a Position beyond the new end is
		// pulled back.
		if (mem.DangerousGetHandle() != oldPtr)
		{
			// pointer changed, so we need to fix positioning
			Commit();
			if (position > length)
			{
				position = length;
			}
		}
		else if (Position > length)
		{
			SetPos(length);
		}
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		long test;
		switch (origin)
		{
			case SeekOrigin.Begin:
				test = 0;
				break;
			case SeekOrigin.End:
				test = Length;
				break;
			case SeekOrigin.Current:
				test = this.Position;
				break;
			default:
				throw new ArgumentException(ManifestStrings.ResolveString(-42301607), ManifestStrings.ResolveString(-42301529));
		}

		// Rejects a target below zero and a sum that would overflow. Example: origin End with
		// Length 10 and offset -3 gives Position 7, while offset -11 throws.
		if (offset < -test || offset > long.MaxValue - test)
		{
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42301518));
		}
		return this.Position = test + offset;
	}

	/// <summary>
	/// Nothing is buffered, so Flush has no work.
	/// </summary>
	public override void Flush()
    {
    }

	/// <summary>
	/// Pointer for single-byte access, computed once from the base plus position; callers add delta
	/// themselves.
	/// </summary>
	private nint GetPointer()
    {
		if (ptr == IntPtr.Zero)
		{
			ptr = (position == 0 ? mem.DangerousGetHandle() : NumericHelper.OffsetPointer(mem.DangerousGetHandle(), position));
		}
		return ptr;
    }

	private nint GetPointerForReadOrWrite()
    {
		// Applies delta to both position and ptr so a bulk copy starts at the current Position.
		// Example: position 100 with delta 5 becomes position 105, ptr advanced by 5 and delta 0.
		if(delta != 0)
        {
			//save changes
			position += delta;
			ptr = (position == 0 ? mem.DangerousGetHandle() : IntPtr.Add(ptr, delta));
			delta = 0;
        }
		else if(ptr == IntPtr.Zero)
        {
			//get pointer for current position
			ptr = (position == 0 ? mem.DangerousGetHandle() : NumericHelper.OffsetPointer(mem.DangerousGetHandle(), position));
		}
		return ptr;
	}

	private byte ReadByteHelper()
	{
		// Reads at ptr plus delta. When delta reaches int.MaxValue it is committed into position
		// first, so the increment cannot overflow.
		byte b = NativeInterop.ReadByteAt(GetPointer(), delta);

		if (delta >= int.MaxValue)
		{
			Commit();
		}
		delta++;
		return b;
	}

	public override int ReadByte()
	{
		if (mem.IsSatisfied()) throw new ObjectDisposedException(this.GetType().FullName);
		if (Position >= length) return -1;

		return ReadByteHelper();
	}

	public override int Read(byte[] bytes, int offset, int count)
	{
		if (bytes == null)
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42301559));
		if (offset < 0)
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42301564));
		if (count < 0)
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42301549));
		if (offset > bytes.Length || count > bytes.Length - offset)
			throw new ArgumentException(ManifestStrings.ResolveString(-42057493), ManifestStrings.ResolveString(-42057530));

		if (mem.IsSatisfied()) throw new ObjectDisposedException(this.GetType().FullName);

		long l = Position;
		// Clamps count to the bytes left, so a Position at or beyond length yields 0.
		if (count > length - l)
		{
			count = (int)(length - l);
		}
		if (count <= 0)
			return 0;
		// A single byte takes the delta-only path without committing.
		if (count == 1)
		{
			bytes[offset] = ReadByteHelper();
		}
		else
		{
			NativeInterop.CopyArray(GetPointerForReadOrWrite(), bytes, offset, count);
			delta += count;
		}
		
		return count;
	}

	public override int Read(Span<byte> buffer)
	{
		if (mem.IsSatisfied()) throw new ObjectDisposedException(this.GetType().FullName);

		long l = Position;
		int count = buffer.Length > (length - l) ? (int)(length - l) : buffer.Length;
		if (count <= 0)
			return 0;
		if (count == 1)
		{
			buffer[0] = ReadByteHelper();
		}
		else
		{
			MemoryHandle.ReadInto(buffer, GetPointerForReadOrWrite(), count);
			delta += count;
		}

		return count;
	}

	public override void WriteByte(byte value)
	{
		if (mem.IsSatisfied()) throw new ObjectDisposedException(this.GetType().FullName);
		long l = Position;
		if (l >= length)
		{
			// At or past the end, the block is grown so that it ends just after the byte being
			// written.
			if (l >= long.MaxValue)
			{
				throw new IOException(ManifestStrings.ResolveString(-42301458));
			}
			SetLength(l + 1);
		}
		NativeInterop.WriteByteAt(GetPointer(), delta, value);
		delta++;
	}

	public override void Write(byte[] bytes, int offset, int count)
	{
		if (bytes == null)
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42301491));
		if (offset < 0)
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42301480));
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42301481));
		}
		if (offset > bytes.Length || count > bytes.Length - offset)
			throw new ArgumentException(ManifestStrings.ResolveString(-42057493), ManifestStrings.ResolveString(-42057530));

		// One-byte writes go through WriteByte, which handles growth itself.
		if (count == 1)
		{
			WriteByte(bytes[offset]);
			return;
		}

		if (mem.IsSatisfied()) throw new ObjectDisposedException(this.GetType().FullName);
		long l = Position;
		// Grows the block so the copy fits; the overflow check guards the sum of l and count.
		if (count > length - l)
		{
			if (count > long.MaxValue - l)
			{
				throw new IOException(ManifestStrings.ResolveString(-42301458));
			}
			SetLength(l + count);
		}

		NativeInterop.CopyArray(bytes, offset, GetPointerForReadOrWrite(), count);
		delta = count;
	}

	public override void Write(ReadOnlySpan<byte> buffer)
	{
		if (buffer.Length == 1)
		{
			WriteByte(buffer[0]);
			return;
		}

		if (mem.IsSatisfied()) throw new ObjectDisposedException(this.GetType().FullName);
		long l = Position;
		if (buffer.Length > length - l)
		{
			if (buffer.Length > long.MaxValue - l)
			{
				throw new IOException(ManifestStrings.ResolveString(-42301458));
			}
			SetLength(l + buffer.Length);
		}

		MemoryHandle.WriteFrom(GetPointerForReadOrWrite(), buffer.Length, buffer);
		delta = buffer.Length;
	}
}
