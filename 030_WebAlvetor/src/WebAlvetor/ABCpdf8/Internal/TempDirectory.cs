/*
 * Creates an empty, randomly named directory under the shared temporary folder from
 * TempFile.GetTempPath, optionally inside a category subfolder. It deletes the directory with its
 * contents on Dispose, or on finalization if Dispose was not called.
 */
namespace WebAlvetor.ABCpdf8.Internal {
	
	using System;
	using System.IO;

	internal sealed class TempDirectory : IDisposable {
        #region Private Members
        private string _dir;
        #endregion

        #region Constructors

        public TempDirectory() : this(null) { }

        public TempDirectory(string category) {
            string root = TempFile.GetTempPath();
            if (!string.IsNullOrEmpty(category)) {
                root = System.IO.Path.Combine(root, category);
            }
            if (!System.IO.Directory.Exists(root)) {
                System.IO.Directory.CreateDirectory(root);
            }
            // The static lock makes the existence check and the creation atomic among instances in
            // this process. Up to five random names are tried before an exception is thrown.
            lock (_sync) {
                // Find a random directory that doesn't already exist
                int count = 0;
                do {
                    _dir = System.IO.Path.Combine(root, System.IO.Path.GetRandomFileName());
                    if (!File.Exists(_dir) && !System.IO.Directory.Exists(_dir)) {
                        break;
                    }
                } while (++count < 5);
                if (File.Exists(_dir) || System.IO.Directory.Exists(_dir)) {
                    // Extremely unlikely
                    throw new Exception("Failed to create temporary directory");
                }
                System.IO.Directory.CreateDirectory(_dir);
            }
        }
        #endregion

        #region Public Properties
        public string Path {
            get { return _dir; }
        }
        #endregion

        #region IDisposable Members
        public void Dispose() {
            try {
                // Delete errors, such as a file still held open inside, are swallowed, so the
                // directory can be left behind.
                System.IO.Directory.Delete(Path, true);
            } catch {}
            GC.SuppressFinalize(this);
        }
        #endregion

        ~TempDirectory() {
            Dispose();
        }

        private static object _sync = new object();
    }
}
