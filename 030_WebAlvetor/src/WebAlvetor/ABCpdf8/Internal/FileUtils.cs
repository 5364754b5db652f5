using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;

namespace WebAlvetor.ABCpdf8.Internal {
	internal static class FileUtils {
		/// <summary>
		/// Tests whether the given path name is likely to be a valid
		/// path.
		/// </summary>
		/// <param name="path">full file path.</param>
		/// <returns>true if valid path, else false.</returns>
		public static bool FilePathIsValid(string path) {
			if (string.IsNullOrEmpty(path)) {
				return false;
			}
			// ':' is only allowed when followed by '\'
			for (int i = 0; i < path.Length; i++) {
				// Rejects characters that Windows does not allow in paths; a colon is allowed only
				// as a drive separator before a backslash.
				switch (path[i]) {
				case ':':
				if (i + 1 >= path.Length || path[i + 1] != '\\') {
						return false;
					}
					break;
				case '"':
				case '*':
				case '<':
				case '>':
				case '?':
				case '|':
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Checks whether a file exists.
		/// </summary>
		/// <param name="path">the file to check.</param>
		/// <returns>true if it exists, else false.</returns>
		public static bool FileExists(string path) {
			try {
				// The assert lets callers with fewer rights test for the file; any failure,
				// including a denied path, reads as not existing.
				new FileIOPermission(FileIOPermissionAccess.Read, XPath.GetFullPath(path)).Assert();
				return File.Exists(path);
			} catch { }
			return false;
		}

		/// <summary>
		/// Streams one stream to another.
		/// Requires both streams to allow read and write.
		/// </summary>
		/// <param name="inSrc">source stream.</param>
		/// <param name="inDst">destination stream.</param>
		public static void StreamToStream(Stream inSrc, Stream inDst) {
			// -1 means the length is unknown, which makes the overload below copy until Read
			// returns 0.
			long length = -1;
			if (inSrc.CanSeek) {
				length = inSrc.Length - inSrc.Position;
				if (length <= 0) {
					return;
				}
			}
			StreamToStream(inSrc, inDst, length);
		}

		/// <summary>
		/// Streams one stream to another.
		/// Requires both streams to allow read and write.
		/// </summary>
		/// <param name="inSrc">source stream.</param>
		/// <param name="inDst">destination stream.</param>
		/// <param name="inLen">length to read.</param>
		public static void StreamToStream(Stream inSrc, Stream inDst, long inLen) {
			byte[] buffer;
			if (inLen == -1) {
				buffer = new byte[32768];
				int read;
				while ((read = inSrc.Read(buffer, 0, 32768)) > 0) {
					inDst.Write(buffer, 0, read);
				}
			} else if (inLen > 0) {
				buffer = new byte[Math.Min(inLen, 32768)];
				int got;
				// Read may return fewer bytes than asked, so only the bytes read are written.
				while (inLen > 0 && (got = inSrc.Read(buffer, 0, (int)Math.Min(inLen, 32768))) > 0) {
					inDst.Write(buffer, 0, got);
					inLen -= got;
				}
			}
		}

		/// <summary>
		/// Write a number of bytes from a source to a destination.
		/// </summary>
		/// <param name="dest">the stream to write to.</param>
		/// <param name="data">the source to copy.</param>
		/// <param name="len">the number of bytes to copy.</param>
		public unsafe static void WriteDataToStream(Stream dest, IntPtr data, int len) {
			byte[] temp = null;
			// Copies in 32768-byte blocks so a large native buffer never needs a managed array of
			// the same size.
			if (len > 32768) {
				temp = new byte[32768];
				do {
					Marshal.Copy(data, temp, 0, 32768);
					dest.Write(temp, 0, 32768);
					data = new IntPtr((byte*)data.ToPointer() + 32768);
					len -= 32768;
				} while (len > 32768);
			}
			if (len > 0) {
				if (temp == null) {
					temp = new byte[len];
				}
        			Marshal.Copy(data, temp, 0, len);
		        	dest.Write(temp, 0, len);
			}
		}

		/// <summary>
		/// Reads all the data from a named file.
		/// </summary>
		/// <param name="inPath">the path to the file.</param>
		/// <returns>its contents.</returns>
		public static byte[] ReadDataFromFile(string inPath) {
			// Special paths, such as named streams, go through the native CreateFile; everything
			// else uses File.ReadAllBytes.
			if (XPath.DemandIfSpecial(FileIOPermissionAccess.Read, ref inPath)) {
				byte[] buffer;
				int read;
				using (FileStream inFile = MakeFileStream(inPath, FileMode.Open, FileAccess.Read)) {
					buffer = new byte[inFile.Length];
					read = inFile.Read(buffer, 0, buffer.Length);
				}
				if (read != buffer.Length) {
					throw new IOException("Could not read all data from file.");
				}
				return buffer;
			}
			return File.ReadAllBytes(inPath);
		}

		/// <summary>
		/// Reads the first inLen bytes of data from a file.
		/// </summary>
		/// <param name="inPath">the path to the file.</param>
		/// <param name="inLen">the number of bytes to read.</param>
		/// <returns>the data read.</returns>
		public static byte[] ReadPartialDataFromFile(string inPath, int inLen) {
			using (FileStream inFile = CreateFileStream(inPath, FileMode.Open, FileAccess.Read)) {
				long theLen = Math.Min(inFile.Length, inLen);
				// Reads at most inLen bytes, fewer for a shorter file; one Read call is trusted to
				// fill the buffer.
				byte[] buffer = new byte[theLen];
				inFile.Read(buffer, 0, buffer.Length);
				return buffer;
			}
		}

		/// <summary>
		/// Read all the data from a stream -- except for the position.
		/// </summary>
		/// <param name="inStream">the stream to read from.</param>
		/// <returns>the data read.</returns>
		public static byte[] ReadDataFromStream(Stream inStream) {
			// Reads from the current position while sizing by the full length, so the stream has
			// to start at 0 for the length check to pass.
			byte[] buffer = new byte[inStream.Length];
			int read = inStream.Read(buffer, 0, buffer.Length);
			if (read != buffer.Length) {
				throw new IOException("Could not read all data from stream.");
			}
			return buffer;
		}

		/// <summary>
		/// A utility to do a check for a safe handle in platform and version independent fashion.
		/// </summary>
		/// <param name="stream">The stream to check.</param>
		/// <returns>The SafeFileHandle if it exists, else null.</returns>
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static SafeFileHandle GetSafeFileHandle(FileStream stream) {
			try {
				return stream.SafeFileHandle;
			}
			catch {}
			return null;
		}

		public static FileStream CreateFileStream(string inPath, FileMode inMode, FileAccess inAccess) {
			if (XPath.DemandIfSpecial(inMode, inAccess, ref inPath)) {
				return MakeFileStream(inPath, inMode, inAccess);
			}
			return new FileStream(inPath, inMode, inAccess, FileShare.Read);
		}

		private static FileStream MakeFileStream(string inPath, FileMode inMode, FileAccess inAccess) {
			uint access;
			switch (inAccess) {
			// GENERIC_READ and GENERIC_WRITE access rights; ReadWrite needs both.
			case FileAccess.Read: access = 0x80000000; break;
			case FileAccess.Write: access = 0x40000000; break;
			default: access = 0x80000000 | 0x40000000; break;
			}
			// Append can only write, as FileStream itself requires.
			if (inMode == FileMode.Append && (access & 0x80000000) != 0) {
				throw PDFException.Create("Read access with append mode is invalid.");
			}
			// Share mode 1 lets others read, matching FileShare.Read in the normal path; Append
			// opens or creates and then seeks to the end, and 0x80 is FILE_ATTRIBUTE_NORMAL.
			SafeFileHandle handle = CreateFile(inPath, access, 1, IntPtr.Zero, (uint)((inMode == FileMode.Append) ? FileMode.OpenOrCreate : inMode), 0x80, IntPtr.Zero);
			if (handle.IsInvalid) {
				int gle = Marshal.GetLastWin32Error();
				if (gle == 2) {
					throw new FileNotFoundException("File stream not found.", inPath);
				} else if (gle == 123) {
					throw new IOException("Unable to create named stream. Check that volume is NTFS formatted.");
				} else {
					throw new Win32Exception(gle);
				}
			}
			FileStream file = new FileStream(handle, inAccess);
			if (inMode == FileMode.Append) {
				try {
					// If the seek fails the new stream is disposed, so the handle does not leak
					// before the exception goes on.
					file.Seek(0, SeekOrigin.End);
				} catch {
					file.Dispose();
					throw;
				}
			}
			return file;
		}

		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		[SuppressUnmanagedCodeSecurity]
		private static extern SafeFileHandle CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);
	}
}
