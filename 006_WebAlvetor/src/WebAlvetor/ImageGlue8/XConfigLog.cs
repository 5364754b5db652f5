namespace WebAlvetor.ImageGlue8 {
    /// <summary>
    /// Keeps no values of its own. Every accessor fetches the log-operations section from the store
    /// at call time, so reads follow the store, including after a Refresh.
    /// </summary>
    public sealed class XConfigLog {
        ConfigurationStore mConfig;
        internal XConfigLog(ConfigurationStore inConfig) {
            mConfig = inConfig;
        }
        public bool Logging {
            get {
                return mConfig.GetConfigSection().GetLogOperations().Logging;
            }
            set {
                mConfig.GetConfigSection().GetLogOperations().Logging = value;
            }
        }
        public int MinTime {
            get {
                return mConfig.GetConfigSection().GetLogOperations().MinTime;
            }
            set {
                mConfig.GetConfigSection().GetLogOperations().MinTime = value;
            }
        }
        /// <summary>
        /// Passed through as given: a null or missing folder is not rejected here.
        /// </summary>
        public string Directory {
            get {
                return mConfig.GetConfigSection().GetLogOperations().Directory;
            }
            set {
                mConfig.GetConfigSection().GetLogOperations().Directory = value;
            }
        }
        /// <summary>
        /// No range check is made here, so zero or negative values are stored as given.
        /// </summary>
        public int MaxFileSize {
            get {
                return mConfig.GetConfigSection().GetLogOperations().MaxFileSize;
            }
            set {
                mConfig.GetConfigSection().GetLogOperations().MaxFileSize = value;
            }
        }
        public string SaveAsFile {
            get {
                return mConfig.GetConfigSection().GetLogOperations().SaveAsFile;
            }
            set {
                mConfig.GetConfigSection().GetLogOperations().SaveAsFile = value;
            }
        }
        public string OperationFile {
            get {
                return mConfig.GetConfigSection().GetLogOperations().OperationFile;
            }
            set {
                mConfig.GetConfigSection().GetLogOperations().OperationFile = value;
            }
        }
        public string BitmapFile {
            get {
                return mConfig.GetConfigSection().GetLogOperations().CanvasFile;
            }
            set {
                mConfig.GetConfigSection().GetLogOperations().CanvasFile = value;
            }
        }
    }
}
