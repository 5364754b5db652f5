using System;
using System.IO;
using System.Threading;

internal sealed class TempFile : IDisposable
{

	private bool disposed;
	private string filePath;
	private string fileUri;
	private FileStream fileStream;
	private string extension = ManifestStrings.ResolveString(-42175600);

	public TempFile()
	{
		filePath = null;
		fileStream = null;
	}

	public TempFile(string ext)
	{
		filePath = null;
		fileStream = null;
		// The extension gets the separator prefix only when it lacks one, so "x" and the prefixed
		// form give the same result.
		extension = ext.StartsWith(ManifestStrings.ResolveString(-42046708), StringComparison.OrdinalIgnoreCase) ? ext : ManifestStrings.ResolveString(-42046708) + ext;
	}

	private static bool cleanupPending = true;
	private static string tempDirectory = null;

	public static void SetTempDirectory(string dir, bool check)
	{
		if (dir.Length > 0)
		{
			// The directory must end with a backslash so file names can be appended directly.
			if (dir[dir.Length - 1] != '\\') dir = dir + ManifestStrings.ResolveString(-42292584);
			lock (typeof(TempFile))
			{
				// With check set, a probe file is opened only when the directory really changes,
				// so a bad path fails here and not later.
				if (check) check = tempDirectory != dir;
				tempDirectory = dir;
			}
			if (check)
			{
				using (TempFile tmp = new TempFile())
				{
					tmp.Open();
				}
			}
		}
	}

	/// <summary>
	/// Create a new file with the specified data.
	/// </summary>
	/// <param name="ext">The file extension to use for the new file.</param>
	/// <param name="data">The file data to be written.</param>
	/// <returns>A new TempFile object.</returns>
	public static TempFile FromStream(string ext, System.IO.Stream data)
	{
		TempFile result = new TempFile(ext);

		if (data != null)
		{
			System.IO.Stream md = result.Open();
			TempFile.CopyStream(data, md);
			// The stream is closed but the file is kept; it is deleted only on Dispose unless
			// TakePath runs first.
			result.CloseStream();
		}

		return result;

	}

	/// <summary>
	/// Create a new file with the specified data.
	/// </summary>
	/// <param name="ext">The file extension to use for the new file.</param>
	/// <param name="data">The file data to be written.</param>
	/// <returns>A new TempFile object.</returns>
	public static TempFile FromBytes(string ext, byte[] data)
	{
		TempFile result = new TempFile(ext);

		if (data != null)
		{
			System.IO.Stream md = result.Open();
			md.Write(data, 0, data.Length);
			result.CloseStream();
		}

		return result;
	}

	private static void CopyStream(System.IO.Stream src, System.IO.Stream dst)
	{

		int bufsize = 8192;

		// block size is no bigger than the remaining data
		if (src.CanSeek)
		{
			src.Seek(0, System.IO.SeekOrigin.Begin);
			// A seekable source is rewound and the buffer cut to its length, so an empty seekable
			// source gives a zero-length buffer whose Read returns 0.
			if (bufsize > src.Length) bufsize = (int)src.Length;
		}

		byte[] buf = new byte[bufsize];

		for (; ; )
		{
			int wantread = bufsize;
			int read = src.Read(buf, 0, wantread);

			if (read <= 0) break;

			dst.Write(buf, 0, read);
		}

	}

	~TempFile()
	{
		// The finalizer also deletes the file, so a TempFile dropped without Dispose still removes
		// it later.
		Dispose(false);
	}

	public void Dispose()
	{
		Dispose(true);
		System.GC.SuppressFinalize(this);
	}

	private void Dispose(bool disposing)
	{
		if (!disposed)
		{
			// Set before cleanup so a failing close or delete is never tried twice; every error is
			// swallowed.
			disposed = true;
			try
			{
				CloseStream();
				this.DeleteFile();
			}
			catch
			{
			}
		}
	}

	// Return the file name and delete our reference to it.
	public string TakePath()
	{
		string result = GetPath();
		CloseStream();
		// Clearing the path hands the file to the caller so Dispose won't delete it.
		filePath = null;
		return result;
	}

	// Return the file name.
	public string GetPath()
	{
		if (filePath == null)
		{
			filePath = TempFile.CreateTempName(extension);
		}
		return filePath;
	}

	// Return the file name in the form of a URL.
	public string GetUri()
	{
		if (fileUri == null)
		{
			fileUri = new System.Uri(GetPath()).AbsoluteUri;
		}
		return fileUri;
	}


	// Return our file stream definition, creating one if necessary.
	public System.IO.FileStream Open()
	{
		if (fileStream == null)
		{
			// OpenOrCreate reuses an existing file, and its old bytes stay past whatever is
			// written.
			fileStream = new System.IO.FileStream(GetPath(), System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
		}
		return fileStream;
	}

	// Test whether our file stream can be opened.
	public bool TryOpen()
	{
		System.IO.FileStream fs = null;
		try
		{
			fs = Open();
		}
		catch
		{
		}
		return (fs != null);
	}

	// Close our file stream, if any.
	public void CloseStream()
	{
		if (fileStream != null)
		{
			try
			{
				fileStream.Close();
			}
			catch (System.Exception x)
			{
				try
				{
					EventLogger.LogOnce(ManifestStrings.ResolveString(-42217400), filePath + ManifestStrings.ResolveString(-42181973) + x.Message);
				}
				catch
				{
				}
			}
			// The reference is dropped even when Close fails, so the next Open makes a new stream.
			fileStream = null;
		}
	}

	// Delete our file, if any.
	private void DeleteFile()
	{
		// Don't bother if we don't have a file.
		if (filePath != null)
		{
			TempFile.DeleteFile(filePath);
			filePath = null;
		}
	}

	public static void DeleteFile(string name)
	{
		try
		{
			System.IO.File.Delete(name);
		}
		catch (System.Exception x)
		{
			try
			{
				// Only logs when the file still exists, so deleting a file that is already gone
				// stays quiet.
				if (System.IO.File.Exists(name))
				{
					EventLogger.LogOnce(ManifestStrings.ResolveString(-42217309), name + ManifestStrings.ResolveString(-42181973) + x.Message);
				}
			}
			catch
			{
			}
		}
	}

	// Returns a unique file name in the temp directory which uses the specified extension.
	private static string CreateTempName(string ext)
	{
		string tempdir = GetTempDirectory();

		if (tempdir.Length > 0 && !tempdir.EndsWith(ManifestStrings.ResolveString(-42292584), StringComparison.InvariantCulture)) tempdir = tempdir + ManifestStrings.ResolveString(-42292584);

		string tempName = null;

		int passCount = 1000;

		do
		{
			try
			{
				// Up to 1000 names are tried, waiting 80 ms after each clash.
				while (passCount-- > 0)
				{

					tempName = tempdir + System.Guid.NewGuid().ToString() + ext;

					// If we've got a valid name, return it
					if (!FileIO.FileExists(tempName)) return tempName;

					// Since we failed in finding a unique file, wait a few milliseconds before trying again
					System.Threading.Thread.Sleep(80);
				}
			}
			catch
			{

				// An exception costs 99 passes, so repeated failures give up after about ten
				// errors instead of 1000 waits.
				if (passCount <= 99) break;

				// Take a few passes off of our pass count so that we're not getting hung finding a unique name
				passCount -= 99;

				// Wait a few milliseconds before trying again
				Thread.Sleep(80);
			}
		}
		while (passCount > 0);

		// In the event that we can't dial back in to find a unique file name for a while, we just return the last best known name
		if (tempName == null)
		{
			tempName = tempdir + System.Guid.NewGuid().ToString() + ext;
		}

		return tempName;
	}

	internal static string GetTempDirectory()
	{
		lock (typeof(TempFile))
		{
			// Order: explicit setting, then configured value, then a subfolder of the system temp
			// path.
			if (string.IsNullOrEmpty(tempDirectory))
			{
				tempDirectory = ImageGlueSettings.GetTempDirectory();
			}
			if (string.IsNullOrEmpty(tempDirectory))
			{
				tempDirectory = System.IO.Path.Combine(ExcelNativeMethods.NormalizePath(System.IO.Path.GetTempPath()), ManifestStrings.ResolveString(-42217317));
			}
			try
			{
				if (!System.IO.Directory.Exists(tempDirectory))
				{
					System.IO.Directory.CreateDirectory(tempDirectory);
				}
			}
			catch (System.Exception x)
			{
				EventLogger.LogOnce(ManifestStrings.ResolveString(-42217236), tempDirectory + ManifestStrings.ResolveString(-42181973) + x.Message);
				// When the folder can't be created, the bare system temp path is used and
				// remembered for later calls.
				tempDirectory = ExcelNativeMethods.NormalizePath(System.IO.Path.GetTempPath());
			}
		}
		return tempDirectory;
	}

	// Delete old internal files from the temp directory, once per process.
	internal static void CleanupOldFiles()
	{
		try
		{
			if (cleanupPending)
			{
				try
				{
					// Only entries older than one day by local time are removed.
					DateTime oldest = System.DateTime.Now.Subtract(System.TimeSpan.FromDays(1));
					string dir = GetTempDirectory();
					PruneDirectory(dir, oldest);
					PruneDirectory(System.IO.Path.Combine(dir, ManifestStrings.ResolveString(-42183536)), oldest);
					PruneDirectory(System.IO.Path.Combine(dir, ManifestStrings.ResolveString(-42217255)), oldest);
					PruneDirectory(System.IO.Path.Combine(dir, ManifestStrings.ResolveString(-42175649)), oldest);
				}
				catch (System.Exception)
				{
				}
				finally
				{
					// Set in finally so pruning runs at most once per process even if it fails;
					// the flag is read without a lock.
					cleanupPending = false;
				}
			}
		}
		catch
		{
		}
	}

	private static void PruneDirectory(string dir, DateTime oldest)
	{
		// Remove old files and directories from old implementations.
		try
		{

			// Silently fail if we're not able to see or work in the directory.
			if (!System.IO.Directory.Exists(dir)) return;

			foreach (string oldfile in System.IO.Directory.GetFiles(dir))
			{
				try
				{
					if (IsOwnTempEntry(oldfile))
					{
						if (System.IO.File.GetCreationTime(oldfile) < oldest) System.IO.File.Delete(oldfile);
					}
				}
				catch
				{
				}
			}

			foreach (string olddir in System.IO.Directory.GetDirectories(dir))
			{
				try
				{
					if (IsOwnTempEntry(olddir))
					{
						if (System.IO.Directory.GetCreationTime(olddir) < oldest &&
						System.IO.Directory.GetLastWriteTime(olddir) < oldest)
						{
							// The folder is renamed to a fresh GUID before the recursive delete,
							// so its old name is freed at once and a locked folder fails at the
							// move, not halfway through the delete.
							string olddirmove = System.Guid.NewGuid().ToString();
							System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(olddir);
							di.MoveTo(System.IO.Path.Combine(di.Parent.FullName, olddirmove));
							di.Delete(true);
						}
					}
				}
				catch
				{
				}
			}


		}
		catch
		{
		}
	}

	private static bool IsOwnTempEntry(string path)
	{

		string nodir = System.IO.Path.GetFileName(path);

		// Names over 30 characters containing the marker string count as this library's entries.
		if (nodir.Length > 30 && nodir.Contains(ManifestStrings.ResolveString(-42295777)))
		{
			return true;
		}

		// Directories named like 8.3 short names, 12 characters with the dot at index 8, count
		// too.
		if (System.IO.Directory.Exists(path) && nodir.Length == 12 && nodir.IndexOf('.') == 8)
		{
			return true;
		}

		if (System.IO.Directory.Exists(path))
		{
			string id = string.Empty;
			string nid = nodir;

			int pos = nodir.IndexOf('_');
			if (pos >= 0)
			{
				id = nodir.Substring(0, pos);
				nid = nodir.Substring(pos + 1);
			}

			int idval = 0;
			// Directories named with an optional numeric prefix and underscore before an
			// 8-character part also count.
			bool idtest = id.Length == 0 || Int32.TryParse(id, out idval);
			bool nidtest = nid.Length == 8;

			if (idtest && nidtest)
			{
				return true;
			}
		}

		if (0 == string.Compare(System.IO.Path.GetExtension(path), ManifestStrings.ResolveString(-42287563), System.StringComparison.OrdinalIgnoreCase))
		{
			return true;
		}

		return false;
	}


}
