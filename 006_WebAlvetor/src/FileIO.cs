/*
 * Static helpers for validating paths and moving bytes between files, streams and unmanaged
 * memory. Reads and opens first pass the path through PathUtilities.TryNormalizeDrivePath. When it
 * accepts and rewrites the path, the file is opened by OpenNativeFileStream, which gets a handle
 * from ExcelNativeMethods.amex and wraps it in a FileStream; otherwise the System.IO APIs are
 * used. Copies run in 32768-byte chunks. CopyStream uses the source's ability to seek to choose
 * between reading to end of stream and reading a known byte count. ReadStreamHead restores the
 * stream position, while the copy and full-read helpers leave it advanced.
 */
using System;
using WebAlvetor.ImageGlue;
using WebAlvetor.ImageGlue.Internal;

static class FileIO
{
    public static bool IsValidPath(string path)
    {
        // Non-strict check: a colon may come after any number of leading characters, as long as a
        // separator follows it directly.
        return FileIO.IsValidPath(path, false);
    }

    /// <summary>
    /// Scans each character once and rejects the path at the first problem: a reserved character, a
    /// separator in last position, or a colon that is last or not followed by a separator. With
    /// strictDrive, a colon must also sit at index 0 or 1 unless a separator has already appeared.
    /// So "C:\x" passes, "ab:\x" fails strict but passes non-strict, and "a:b" fails both.
    /// </summary>
    public static bool IsValidPath(string path, bool strictDrive)
    {
        if (string.IsNullOrEmpty(path))
        {
            return false;
        }
        bool hasSeparator = false;
        for (int index = 0; index < path.Length; index++)
        {
            switch (path[index])
            {
                case '"':
                case '*':
                case '<':
                case '>':
                case '?':
                case '|':
                    return false;
                case '/':
                case '\\':
                    // A separator needs something after it, so "dir\" is rejected; once seen, it
                    // also lifts the strict colon rule for later characters.
                    if (index + 1 >= path.Length)
                    {
                        return false;
                    }
                    hasSeparator = true;
                    break;
                case ':':
                    if (index + 1 >= path.Length || ((path[index + 1] != '\\' && path[index + 1] != '/') || (strictDrive && !hasSeparator && index > 1)))
                    {
                        return false;
                    }
                    break;
            }
        }
        return true;
    }

    /// <summary>
    /// Any exception from the existence check is swallowed and reported as false, so callers cannot
    /// tell a missing file from an error.
    /// </summary>
    public static bool TryFileExists(string path)
    {
        try
        {
            return FileIO.FileExists(path);
        }
        catch
        {
        }
        return false;
    }

    public static bool FileExists(string path)
    {
        return System.IO.File.Exists(path);
    }

    public static void ValidatePathArgument(string path, string argumentName)
    {
        // Rejects null, empty and one specific resolved string; the message puts the path and the
        // argument name between resolved fragments.
        if (string.IsNullOrEmpty(path) || path == ManifestStrings.ResolveString(-42046708))
        {
            throw IGException.Create(ManifestStrings.ResolveString(-42181808) + path + ManifestStrings.ResolveString(-42181702) + argumentName + ManifestStrings.ResolveString(-42046708));
        }
    }

    /// <summary>
    /// Drops one trailing backslash unless the character before it is also a backslash. "C:\dir\"
    /// becomes "C:\dir", while a doubled backslash and a lone backslash stay as they are; forward
    /// slashes are left alone.
    /// </summary>
    public static string TrimTrailingSeparator(string path)
    {
        if (path.Length > 1 && path[path.Length - 1] == '\\' && path[path.Length - 2] != '\\')
        {
            return path.Substring(0, path.Length - 1);
        }
        return path;
    }

    /// <summary>
    /// Returns null when the source can already seek, so only a non-seekable source is copied into
    /// a new NativeImageStream. The copy is rewound to 0 so it reads from the start.
    /// </summary>
    public static NativeImageStream CopyToSeekableStream(System.IO.Stream source)
    {
        if (source.CanSeek)
        {
            return null;
        }
        NativeImageStream val = new NativeImageStream();
        FileIO.CopyStream(source, val);
        val.Position = 0L;
        return val;
    }

    /// <summary>
    /// File.Create truncates any existing file, and the FileStream is disposed even when the copy
    /// throws.
    /// </summary>
    public static void SaveStreamToFile(System.IO.Stream source, string path)
    {
        using (System.IO.FileStream fs = System.IO.File.Create(path))
        {
            FileIO.CopyStream(source, fs);
        }
    }

    /// <summary>
    /// For a seekable source, only the bytes from the current position to the end are counted, and
    /// nothing is written if that count is zero or less. A non-seekable source passes -1, so the
    /// other overload reads until end of stream. maxLength is long.MaxValue here, which leaves the
    /// size limit effectively off.
    /// </summary>
    public static void CopyStream(System.IO.Stream source, System.IO.Stream destination)
    {
        long length = -1L;
        if (source.CanSeek)
        {
            length = source.Length - source.Position;
            if (length <= 0L)
            {
                return;
            }
        }
        FileIO.CopyStream(source, destination, length, long.MaxValue);
    }

    /// <summary>
    /// A length of -1 means read until Read returns 0, checking each chunk against maxLength before
    /// writing it. A positive length copies at most that many bytes and stops early if the source
    /// ends. Any other length, including 0, copies nothing, and maxLength is only checked in the -1
    /// branch.
    /// </summary>
    public static void CopyStream(System.IO.Stream source, System.IO.Stream destination, long length, long maxLength)
    {
        if (length == -1L)
        {
            long total = 0L;
            byte[] array = new byte[32768];
            int read;
            while ((read = source.Read(array, 0, 32768)) > 0)
            {
                // Comparing against maxLength - total avoids forming the sum first. With maxLength
                // 100000 and 98304 bytes already written, a 32768-byte chunk throws before it is
                // written, and the earlier chunks stay in destination.
                if (read > maxLength - total)
                {
                    throw IGException.Create(ManifestStrings.ResolveString(-42181742));
                }
                total += read;
                destination.Write(array, 0, read);
            }
            return;
        }
        if (length > 0L)
        {
            // The buffer is no larger than the requested count; 1000 bytes gets a 1000-byte
            // buffer. Each read asks for the smaller of the remaining length and 32768, which
            // never exceeds the buffer because length only shrinks.
            int bufferSize = (length < 32768L) ? ((int)length) : 32768;
            byte[] buffer = new byte[bufferSize];
            do
            {
                int read = source.Read(buffer, 0, (length < 32768L) ? ((int)length) : 32768);
                if (read <= 0)
                {
                    break;
                }
                destination.Write(buffer, 0, read);
                length -= read;
            }
            while (length > 0L);
            return;
        }
    }

    /// <summary>
    /// Copies from unmanaged memory through a managed buffer, moving the pointer forward 32768
    /// bytes per full chunk. The loop runs only while more than 32768 bytes remain, so a final
    /// chunk of 1 to 32768 bytes is always written after it. For example, 70000 bytes go out as
    /// 32768, 32768 and 4464, and exactly 65536 bytes as two 32768-byte writes. The tail reuses the
    /// full buffer and gets its own tail-sized buffer only when the loop did not run.
    /// </summary>
    public static void WriteUnmanagedBytes(System.IO.Stream destination, IntPtr source, long length)
    {
        if (length <= 0L)
        {
            return;
        }
        byte[] buffer = null;
        if (length > 32768L)
        {
            buffer = new byte[32768];
            do
            {
                NativeInterop.CopyArray(source, buffer, 0, 32768);
                destination.Write(buffer, 0, 32768);
                source = IntPtr.Add(source, 32768);
                length -= 32768L;
            }
            while (length > 32768L);
        }
        int remaining = (int)length;
        if (buffer == null)
        {
            buffer = new byte[remaining];
        }
        NativeInterop.CopyArray(source, buffer, 0, remaining);
        destination.Write(buffer, 0, remaining);
    }

    /// <summary>
    /// When the path normalizes, the file is opened natively and read with one Read call sized to
    /// the file length; a short read throws IOException instead of returning a partial array. All
    /// other paths use File.ReadAllBytes.
    /// </summary>
    public static byte[] ReadAllFileBytes(string path)
    {
        if (PathUtilities.TryNormalizeDrivePath(ref path))
        {
            int read;
            byte[] array;
            using (System.IO.FileStream fileStream = FileIO.OpenNativeFileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                array = new byte[fileStream.Length];
                read = fileStream.Read(array, 0, array.Length);
            }
            if (read != array.Length)
            {
                throw new System.IO.IOException(ManifestStrings.ResolveString(-42181637));
            }
            return array;
        }
        return System.IO.File.ReadAllBytes(path);
    }

    /// <summary>
    /// Opens through OpenFileStream, so the same normalized or native routing applies, and returns
    /// at most maxLength bytes from the start of the file.
    /// </summary>
    public static byte[] ReadFileHead(string path, int maxLength)
    {
        byte[] result;
        using (System.IO.FileStream fileStream = FileIO.OpenFileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
        {
            result = FileIO.ReadStreamHead(fileStream, maxLength);
        }
        return result;
    }

    /// <summary>
    /// Requires a readable, seekable stream. The array is sized to the smaller of Length and
    /// maxLength (10 bytes for a 10-byte stream with maxLength 64) and filled by a single Read. The
    /// original position is restored in finally, even if the read throws.
    /// </summary>
    public static byte[] ReadStreamHead(System.IO.Stream stream, int maxLength)
    {
        if (!stream.CanRead)
        {
            throw new NotSupportedException(ManifestStrings.ResolveString(-42181680));
        }
        if (!stream.CanSeek)
        {
            throw new NotSupportedException(ManifestStrings.ResolveString(-42182605));
        }
        long position = stream.Position;
        byte[] result;
        try
        {
            byte[] array = new byte[(stream.Length < maxLength) ? ((int)stream.Length) : maxLength];
            stream.Read(array, 0, array.Length);
            result = array;
        }
        finally
        {
            stream.Position = position;
        }
        return result;
    }

    /// <summary>
    /// Sizes the array from stream.Length, so the stream must report a length. The loop keeps
    /// reading into the unfilled tail until the array is full or a read returns 0; for a 10-byte
    /// stream that returns 6 and then 4 bytes, total goes 6, then 10. If the stream ends early,
    /// total stays short and IOException is thrown. A zero-length stream returns an empty array.
    /// </summary>
    public static byte[] ReadStreamFully(System.IO.Stream stream)
    {
        if (!stream.CanRead)
        {
            throw new NotSupportedException(ManifestStrings.ResolveString(-42181680));
        }
        byte[] array = new byte[stream.Length];
        int total = stream.Read(array, 0, array.Length);
        for (int read = total; total < array.Length && read > 0; read = stream.Read(array, total, array.Length - total), total += read)
        {
        }
        if (total != array.Length)
        {
            throw new System.IO.IOException(ManifestStrings.ResolveString(-42182638));
        }
        return array;
    }

    /// <summary>
    /// Returns null instead of throwing when the SafeFileHandle property cannot be read.
    /// </summary>
    public static Microsoft.Win32.SafeHandles.SafeFileHandle GetSafeFileHandle(System.IO.FileStream stream)
    {
        try
        {
            return stream.SafeFileHandle;
        }
        catch
        {
        }
        return null;
    }

    /// <summary>
    /// The returned IntPtr is not reference-counted, so it is only usable while the stream stays
    /// open.
    /// </summary>
    public static IntPtr GetRawFileHandle(System.IO.FileStream stream)
    {
        return stream.SafeFileHandle.DangerousGetHandle();
    }

    /// <summary>
    /// The non-native branch opens with FileShare.Read, which lets other readers in but not
    /// writers.
    /// </summary>
    public static System.IO.FileStream OpenFileStream(string path, System.IO.FileMode mode, System.IO.FileAccess access)
    {
        if (PathUtilities.TryNormalizeDrivePath(ref path))
        {
            return FileIO.OpenNativeFileStream(path, mode, access);
        }
        return new System.IO.FileStream(path, mode, access, System.IO.FileShare.Read);
    }

    [System.Security.SecuritySafeCritical]
    private static System.IO.FileStream OpenNativeFileStream(string path, System.IO.FileMode mode, System.IO.FileAccess access)
    {
        // Maps FileAccess to access bits: Read gets only the high bit, Write only the next bit,
        // and ReadWrite, the default case, gets both, 3221225472 being their sum.
        uint dwDesiredAccess;
        switch (access)
        {
            case System.IO.FileAccess.Read:
                dwDesiredAccess = 2147483648U;
                break;
            case System.IO.FileAccess.Write:
                dwDesiredAccess = 1073741824U;
                break;
            default:
                dwDesiredAccess = 3221225472U;
                break;
        }
        // Append is only accepted with write-only access, since Read and ReadWrite both set the
        // read bit.
        if (mode == System.IO.FileMode.Append && (dwDesiredAccess & 2147483648U) != 0U)
        {
            throw IGException.Create(ManifestStrings.ResolveString(-42182583));
        }
        // The FileMode value is passed through as a number. Append is the exception: it is sent as
        // OpenOrCreate and handled afterwards by seeking to the end.
        Microsoft.Win32.SafeHandles.SafeFileHandle safeFileHandle = ExcelNativeMethods.amex(path, dwDesiredAccess, 1U, IntPtr.Zero, (uint)((mode == System.IO.FileMode.Append) ? System.IO.FileMode.OpenOrCreate : mode), 128U, IntPtr.Zero);
        if (safeFileHandle.IsInvalid)
        {
            // Error 2 becomes a FileNotFoundException that carries the path, 123 becomes an
            // IOException, and any other code is wrapped in a Win32Exception.
            int lastWin32Error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
            if (lastWin32Error == 2)
            {
                throw new System.IO.FileNotFoundException(ManifestStrings.ResolveString(-42182472), path);
            }
            if (lastWin32Error == 123)
            {
                throw new System.IO.IOException(ManifestStrings.ResolveString(-42182523));
            }
            throw new System.ComponentModel.Win32Exception(lastWin32Error);
        }
        System.IO.FileStream fileStream = new System.IO.FileStream(safeFileHandle, access);
        // If the seek fails, the stream is disposed before the exception is rethrown, so the
        // handle is released.
        if (mode == System.IO.FileMode.Append)
        {
            try
            {
                fileStream.Seek(0L, System.IO.SeekOrigin.End);
            }
            catch
            {
                fileStream.Dispose();
                throw;
            }
        }
        return fileStream;
    }
}
