/*
 * Manages temporary files inside one process-wide folder. SetTempPath chooses the folder, or
 * GetTempPath resolves it lazily, falling back through NSettings.TempDir to a subfolder of the
 * system temp directory that is purged of entries over a day old. Each instance lazily picks a
 * GUID file name there and lazily opens a read-write FileStream on it. Dispose or the finalizer
 * closes the stream and deletes the file, unless Detach has handed the path to the caller.
 */
namespace WebAlvetor.ABCpdf8.Internal {

    using System;
    using System.IO;
    using System.Security.Permissions;
    using System.Runtime.InteropServices;

    internal sealed class TempFile : IDisposable {

		private static string sTempPath = null;

		public static void SetTempPath(string inPath, bool inTest) {
			// An empty path changes nothing. A trailing backslash is added because GetTempFileName
			// appends the file name directly to the folder.
			if (inPath.Length > 0) {
				if (inPath[inPath.Length - 1] != '\\') {
					inPath += "\\";
				}
                lock (typeof(TempFile)) {
                    // With inTest set, the folder is probed only when the path actually changes: a
                    // temp file is created there and then disposed, which deletes it. An error
                    // opening the file propagates to the caller.
                    if (inTest) {
                        inTest = (sTempPath != inPath);
                    }
                    sTempPath = inPath;
				}
				if (inTest) {
					using (TempFile tmp = new TempFile()) {
						tmp.GetFileStream();
					}
				}
			}
		}

        public static TempFile FromStream(string fileExtension, Stream stream) {
            TempFile file = new TempFile(fileExtension);
            // With a null stream or null data no FileStream is opened, so no file exists on disk
            // until something calls GetFileStream.
            if (stream != null) {
                CopyStream(stream, file.GetFileStream());
            }
            file.CloseStream();
            return file;
        }

        public static TempFile FromData(string fileExtension, byte[] data) {
            TempFile file = new TempFile(fileExtension);
            if (data != null) {
                file.GetFileStream().Write(data, 0, data.Length);
            }
            file.CloseStream();
            return file;
        }

        private static void CopyStream(Stream stream, Stream destStream) {
            const int BufferSize = 8192;
            int bufferSize = BufferSize;
            // A seekable source is copied from its start, and the buffer shrinks to its length; an
            // empty stream gets a zero-length buffer and the first Read returns 0. Other streams
            // are read from their current position.
            if (stream.CanSeek) {
                stream.Seek(0, SeekOrigin.Begin);
                if (bufferSize > stream.Length) {
                    bufferSize = (int)stream.Length;
                }
            }
            byte[] buffer = new byte[bufferSize];
            while (true) {
                int count = stream.Read(buffer, 0, bufferSize);
                if (count <= 0) {
                    break;
                }
                destStream.Write(buffer, 0, count);
            }
        }
		private string mExt = ".txt";
		
		public TempFile() {
			mPath = null;
			mStream = null;
		}
		
		public TempFile(string ext) {
			mPath = null;
			mStream = null;
			// Adds a missing leading dot, so "pdf" becomes ".pdf".
			mExt = ext.StartsWith(".", StringComparison.OrdinalIgnoreCase) ? ext: "."+ext;
		}
		
		~TempFile() {
			Dispose(false);
		}
		
		public void Dispose() {
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		
		bool mDisposed = false;
		private void Dispose(bool disposing) {
			// The flag makes cleanup run only once, and errors while closing or deleting are
			// swallowed.
			if (!mDisposed) {
				mDisposed = true;
				try {
					CloseStream();
					DeleteFile();
				} catch {}
			}
		}

        public string Detach() {
            // Reading Path first ensures a name exists. Clearing mPath stops Dispose from deleting
            // the file, and a later Path read would pick a new name.
            string path = Path;
            CloseStream();
            mPath = null;
            return path;
        }
		
		string mPath = null;
		public string Path {
			get {
				if (mPath == null) {
					mPath = GetTempFileName(mExt);
				}
				return mPath;
			}
		}

        string mUri = null;
        public string Uri {
            get {
                if (mUri == null) {
                    mUri = new System.Uri(Path).AbsoluteUri;
                }
                return mUri;
            }
        }

		FileStream mStream = null;
		public FileStream GetFileStream() {
			if (mStream == null) {
				mStream = new FileStream(Path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
			}
			return mStream;
		}

		public bool Writable {
			get
			{
                FileStream s = null;
                try {
                    // Opening the stream is the test itself, so a true result leaves the stream
                    // open and the file created.
                    s = GetFileStream();
                } catch { }
                return (s != null);
			}
		}

		public void CloseStream() {
			if (mStream != null) {
				try {
					mStream.Close();
				} catch (Exception x) {
					try {
						Log.UniqueError("Unable to close temporary file \"", mPath + "\". " + x.Message);
					} catch { }
				}
				mStream = null;
			}
		}

		private void DeleteFile() {
			if (mPath != null) {
				DeleteFile(mPath);
				mPath = null;
			}
		}

		public static void DeleteFile(string path) {
			try {
				File.Delete(path);
			} catch (Exception x) {
				try {
					// Only a failure that leaves the file in place is logged.
					if (File.Exists(path)) {
						Log.UniqueError("Unable to delete temporary file \"", path + "\". " + x.Message);
					}
				} catch { }
			}
		}

		private static string GetTempFileName(string ext) {
			return GetTempPath()+Guid.NewGuid().ToString()+ext;
		}

        internal static string GetTempPath() {
			lock (typeof(TempFile)) {
				if (sTempPath == null || sTempPath.Length == 0) {
					sTempPath = NSettings.TempDir;
				}
				// This default folder and its one-day purge are used only while no path is set.
				// Later calls reuse the stored sTempPath, so the purge runs at most once per
				// process.
				if (sTempPath == null || sTempPath.Length == 0) {
					string sCommon = XPath.GetLongPath(System.IO.Path.GetTempPath());
					sTempPath = System.IO.Path.Combine(sCommon, "ImageGlueTemp\\");
					try {
						if (!Directory.Exists(sTempPath)) {
							Directory.CreateDirectory(sTempPath);
						}
                        // We attempt to clear out all files and dirs that are more than a day old
                        try {
                            TimeSpan sOverdue = TimeSpan.FromDays(1);
                            foreach (string path in Directory.GetFiles(sTempPath)) {
                                try {
                                    if (DateTime.Now.Subtract(File.GetCreationTime(path)) > sOverdue) {
                                        File.Delete(path);
                                    }
                                } catch { }
                            }
                            foreach (string path in Directory.GetDirectories(sTempPath)) {
                                try {
                                    if (DateTime.Now.Subtract(Directory.GetCreationTime(path)) > sOverdue) {
                                        Directory.Delete(path, true);
                                    }
                                } catch { }
                            }
                        } catch { }
					} catch (Exception x) {
						Log.UniqueError("Unable to create temporary directory \"", sTempPath + "\". " + x.Message);
						// If the subfolder cannot be created, the system temp directory itself is
						// used.
						sTempPath = sCommon;
					}
				}
			}
			return sTempPath;
        }

    }

}
