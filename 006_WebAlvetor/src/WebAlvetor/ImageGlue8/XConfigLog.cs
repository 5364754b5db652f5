/*
 * Exposes the operation log settings held by a ConfigurationStore. Each property calls
 * GetConfigSection and GetOperationLog again, then reads or writes one member there.
 */
namespace WebAlvetor.ImageGlue8 {
    public sealed class XConfigLog {
        ConfigurationStore mConfig;
        internal XConfigLog(ConfigurationStore inConfig) {
            mConfig = inConfig;
        }
        public bool Logging {
            get {
                return mConfig.GetConfigSection().GetOperationLog().Logging;
            }
            set {
                mConfig.GetConfigSection().GetOperationLog().Logging = value;
            }
        }
        public int MinTime {
            get {
                return mConfig.GetConfigSection().GetOperationLog().MinTime;
            }
            set {
                mConfig.GetConfigSection().GetOperationLog().MinTime = value;
            }
        }
        public string Directory {
            get {
                return mConfig.GetConfigSection().GetOperationLog().Directory;
            }
            set {
                mConfig.GetConfigSection().GetOperationLog().Directory = value;
            }
        }
        public int MaxFileSize {
            get {
                return mConfig.GetConfigSection().GetOperationLog().MaxFileSize;
            }
            set {
                mConfig.GetConfigSection().GetOperationLog().MaxFileSize = value;
            }
        }
        public string SaveAsFile {
            get {
                return mConfig.GetConfigSection().GetOperationLog().SaveAsFile;
            }
            set {
                mConfig.GetConfigSection().GetOperationLog().SaveAsFile = value;
            }
        }
        public string OperationFile {
            get {
                return mConfig.GetConfigSection().GetOperationLog().OperationFile;
            }
            set {
                mConfig.GetConfigSection().GetOperationLog().OperationFile = value;
            }
        }
        /// <summary>
        /// Maps to the log's CanvasFile member.
        /// </summary>
        public string BitmapFile {
            get {
                return mConfig.GetConfigSection().GetOperationLog().CanvasFile;
            }
            set {
                mConfig.GetConfigSection().GetOperationLog().CanvasFile = value;
            }
        }
    }
}
