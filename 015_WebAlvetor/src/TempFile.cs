using System;
using System.Threading;
using System.IO;
/// <summary>
/// A pipe to a temp file.
/// </summary>
internal sealed class TempFile : IDisposable
{
    /// <summary>
    /// Disposed yet?
    /// </summary>
    private bool disposed = false;

    /// <summary>
    /// Desired filename.
    /// </summary>
    private string filePath = null;

    /// <summary>
    /// Final URL for the file in question.
    /// </summary>
    private string fileUri = null;

    /// <summary>
    /// Opened stream.
    /// </summary>
    private System.IO.FileStream stream = null;

    /// <summary>
    /// Filename extension.
    /// </summary>
    private string extension = StringTable.adwg(1990648510);

    public TempFile()
    {
        filePath = null;
        stream = null;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="fileExtension">Extension of the desired filename, with or without a leading '.'.</param>
    public TempFile(string fileExtension)
    {
        filePath = null;
        stream = null;
        // The dot prefix is added only when missing, so "png" and ".png" give the same extension.
        extension = (fileExtension.StartsWith(StringTable.adwg(1990523426), StringComparison.OrdinalIgnoreCase) ? fileExtension : (StringTable.adwg(1990523426) + fileExtension));
    }

    /// <summary>
    /// The folder where the temporary files are created.
    /// </summary>
    private static string tempDirectory = null;

    /// <summary>
    /// True to perform cleanup once.
    /// </summary>
    private static bool cleanupPending = true;
    /// <summary>
    /// Changes the location of the internal temp directory. If requested and the location changed, a file is opened there once.
    /// </summary>
    public static void SetTempDirectory(string directory, bool verify)
    {
        // An empty directory string is ignored and keeps the current location.
        if (directory.Length > 0)
        {
            if (directory[directory.Length - 1] != '\\')
                directory += StringTable.adwg(1990212534);
            lock (typeof(TempFile))
            {
                // The test file is made only when the location really changed; the check runs
                // under the lock together with the update.
                if (verify)
                    verify = tempDirectory != directory;
                tempDirectory = directory;
            }
            if (verify)
            {
                // Opens a file in the new folder, so an unwritable folder throws to the caller
                // here; dispose deletes it again.
                using (var file = new TempFile())
                {
                    file.GetStream();
                }
            }
        }
    }

    /// <summary>
    /// Creates a temporary file, copies a stream's contents into it, and returns the temporary file object.
    /// </summary>
    /// <param name="fileExtension">Extension of the desired filename, with or without a leading '.'.</param>
    /// <param name="source">The stream to copy.</param>
    /// <returns></returns>
    public static TempFile FromStream(string fileExtension, System.IO.Stream source)
    {
        var file = new TempFile(fileExtension);
        if (source != null)
        {
            CopyStream(source, file.GetStream());
            // The stream is closed after copying so the file can be opened elsewhere, and it is
            // still deleted on dispose.
            file.CloseStream();
        }
        return file;
    }

    /// <summary>
    /// Creates a temporary file, copies a byte array's contents into it, and returns the temporary file object.
    /// </summary>
    /// <param name="fileExtension">Extension of the desired filename, with or without a leading '.'.</param>
    /// <param name="data">The bytes to copy.</param>
    /// <returns></returns>
    public static TempFile FromBytes(string fileExtension, byte[] data)
    {
        var file = new TempFile(fileExtension);
        if (data != null)
        {
            file.GetStream().Write(data, 0, data.Length);
            file.CloseStream();
        }
        return file;
    }

    private static void CopyStream(System.IO.Stream source, System.IO.Stream destination)
    {
        // The buffer is 8192 bytes at most and is shrunk to fit a shorter seekable source; a
        // seekable source is copied from its start.
        var size = 8192;
        if (source.CanSeek)
        {
            source.Seek(0, System.IO.SeekOrigin.Begin);
            if (size > source.Length)
                size = (int)source.Length;
        }
        var buffer = new byte[size];
        int read;
        // An empty seekable source gives a zero-size buffer, so Read returns 0 and the loop ends
        // at once.
        while ((read = source.Read(buffer, 0, size)) > 0)
            destination.Write(buffer, 0, read);
    }

    ~TempFile()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Runs only once; errors are swallowed, since this also runs from the finalizer.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (!disposed)
        {
            disposed = true;
            try
            {
                CloseStream();
                DeleteFile();
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Closes the stream, returns the complete file path. The file is no longer deleted by this object.
    /// </summary>
    /// <returns></returns>
    public string ReadPathAndClose()
    {
        var result = GetPath();
        CloseStream();
        // Clearing the path leaves the file on disk when disposed; the caller now owns it.
        filePath = null;
        return result;
    }

    /// <summary>
    /// Returns the complete path to the temp file.
    /// </summary>
    public string GetPath()
    {
        // The name is chosen lazily and stays the same until the file is deleted or handed off.
        if (filePath == null)
            filePath = CreateTempPath(extension);
        return filePath;
    }

    /// <summary>
    /// Returns the complete path to the temp file as a URL.
    /// </summary>
    public string GetUri()
    {
        if (fileUri == null)
            fileUri = new System.Uri(GetPath()).AbsoluteUri;
        return fileUri;
    }

    /// <summary>
    /// Opens the file for reading and writing. Subsequent calls return the same stream.
    /// </summary>
    public FileStream GetStream()
    {
        if (stream == null)
            stream = new System.IO.FileStream(GetPath(), System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
        return stream;
    }

    /// <summary>
    /// Returns a bool indicating whether the file can be written to.
    /// </summary>
    public bool CanOpen()
    {
        System.IO.FileStream st = null;
        // A failed open is swallowed and reported only as false.
        try { st = GetStream(); }
        catch (System.Exception) { }
        return st != null;
    }

    /// <summary>
    /// Closes the file if it's open.
    /// </summary>
    public void CloseStream()
    {
        if (stream != null)
        {
            try
            {
                stream.Close();
            }
            catch (System.Exception e)
            {
                try
                {
                    ErrorLog.LogOnce(StringTable.adwg(1990279526), filePath + StringTable.adwg(1990642565) + e.Message);
                }
                catch
                { } // Shutdown.

            }
            // Cleared even when closing failed, so a later call will not close it again.
            stream = null;
        }
    }

    /// <summary>
    /// Deletes the file if it exists.
    /// </summary>
    private void DeleteFile()
    {
        if (filePath != null)
        {
            DeletePath(filePath);
            filePath = null;
        }
    }

    /// <summary>
    /// Deletes a file off the temporary file system. For other, temp files. Not intended for general use.
    /// </summary>
    public static void DeletePath(string path)
    {
        try
        {
            System.IO.File.Delete(path);
        }
        catch (System.Exception e)
        {
            try
            {
                if (System.IO.File.Exists(path))
                    ErrorLog.LogOnce(StringTable.adwg(1990279565), path + StringTable.adwg(1990642565) + e.Message);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Returns the absolute path to a temp file in the local temp directory
    /// with the specified extension.
    /// </summary>
    private static string CreateTempPath(string fileExtension)
    {
        var f = GetTempDirectory();
        if (f.Length > 0 && !f.EndsWith(StringTable.adwg(1990212534), StringComparison.InvariantCulture))
            f += StringTable.adwg(1990212534);
        string fname = null;
        // Up to 1000 tries with an 80 ms pause after each name that is taken; an exception uses up
        // 99 tries instead.
        var foop = 1000;
        do
        {
            try
            {
                while (foop-- > 0)
                {
                    fname = f + System.Guid.NewGuid().ToString() + fileExtension;
                    if (!FileUtilities.FileExists(fname))
                        return fname;
                    System.Threading.Thread.Sleep(80);
                }
            }
            catch
            {
                if (foop <= 99)
                    break;
                foop -= 99;
                System.Threading.Thread.Sleep(80);
            }
        } while (foop > 0);
        // If no free name is found, an unchecked GUID name is returned anyway.
        if (fname == null)
            fname = f + System.Guid.NewGuid().ToString() + fileExtension;
        return fname;
    }

    /// <summary>
    /// Returns the root directory where the temporary files are made.
    /// </summary>
    internal static string GetTempDirectory()
    {
        lock (typeof(TempFile))
        {
            // The order is the configured folder, then afic, then a subfolder of the system temp
            // path; a folder that cannot be created falls back to the system temp path itself.
            if (string.IsNullOrEmpty(tempDirectory))
                tempDirectory = LicenseCheck.afic();
            if (string.IsNullOrEmpty(tempDirectory))
                tempDirectory = System.IO.Path.Combine(NativeFileApi.amky(System.IO.Path.GetTempPath()), StringTable.adwg(1990279605));
            try
            {
                if (!System.IO.Directory.Exists(tempDirectory))
                    System.IO.Directory.CreateDirectory(tempDirectory);
            }
            catch (Exception foop)
            {
                ErrorLog.LogOnce(StringTable.adwg(1990279618), tempDirectory + StringTable.adwg(1990642565) + foop.Message);
                tempDirectory = NativeFileApi.amky(System.IO.Path.GetTempPath());
            }
        }
        return tempDirectory;
    }

    /// <summary>
    /// Deletes files older than 1 day in our temp folder.
    /// </summary>
    internal static void CleanOldFiles()
    {
        try
        {
            // Cleanup runs once per process; the flag is cleared in finally even when the cleanup
            // fails.
            if (cleanupPending)
            {
                try
                {
                    // Entries created more than one day before now are removed; local time is
                    // compared with local creation times.
                    var earlierThan = System.DateTime.Now.Subtract(System.TimeSpan.FromDays(1));
                    var dir = GetTempDirectory();
                    DeleteOldEntries(dir, earlierThan);
                    DeleteOldEntries(System.IO.Path.Combine(dir, StringTable.adwg(1990641086)), earlierThan);
                    DeleteOldEntries(System.IO.Path.Combine(dir, StringTable.adwg(1990279671)), earlierThan);
                    DeleteOldEntries(System.IO.Path.Combine(dir, StringTable.adwg(1990648433)), earlierThan);
                }
                catch (System.Exception)
                {
                }
                finally
                {
                    cleanupPending = false;
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Utility method for CleanOldFiles.
    /// </summary>
    private static void DeleteOldEntries(string directory, System.DateTime earlierThan)
    {
        try
        {
            if (!System.IO.Directory.Exists(directory))
                return;
            foreach (string da in Directory.GetFiles(directory))
            {
                try
                {
                    if (IsTempEntry(da) && (File.GetCreationTime(da) < earlierThan))
                        File.Delete(da);
                }
                catch
                {
                }
            }
            foreach (var fda in Directory.GetDirectories(directory))
            {
                try
                {
                    if (IsTempEntry(fda) && System.IO.Directory.GetCreationTime(fda) < earlierThan && System.IO.Directory.GetLastWriteTime(fda) < earlierThan)
                    {
                        // The folder is moved to a random name before the recursive delete, so the
                        // old name is no longer in use while the delete runs.
                        var temp = System.Guid.NewGuid().ToString();
                        var info = new DirectoryInfo(fda);
                        info.MoveTo(System.IO.Path.Combine(info.Parent.FullName, temp));
                        info.Delete(true);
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

    /// <summary>
    /// Utility method for CleanOldFiles.
    /// </summary>
    private static bool IsTempEntry(string path)
    {
        var fname = Path.GetFileName(path);
        // Matches long names holding the marker, 12-character folder names with a dot at index 8,
        // folders named by an 8-character part after an optional numeric prefix and underscore, or
        // the marked extension.
        if (fname.Length > 30 && fname.Contains(StringTable.adwg(1990201137)))
            return true;
        if (Directory.Exists(path) && fname.Length == 12 && fname.IndexOf('.') == 8)
            return true;
        if (Directory.Exists(path))
        {
            var superposed = string.Empty;
            var datename = fname;
            var brokeAt = datename.IndexOf('_');
            if (brokeAt >= 0)
            {
                superposed = datename.Substring(0, brokeAt);
                datename = datename.Substring(brokeAt + 1);
            }
            int id = 0;
            bool id2 = superposed.Length == 0 || Int32.TryParse(superposed, out id);
            bool date = datename.Length == 8;
            if (id2 && date)
                return true;
        }
        if (string.Compare(Path.GetExtension(path), StringTable.adwg(1990209307), StringComparison.OrdinalIgnoreCase) == 0)
            return true;
        return false;
    }
}
