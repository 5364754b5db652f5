/*
 * Public wrapper over a ConfigurationStore, built from an existing store, a flag, a file path or a
 * System.Configuration.Configuration. The parameterless form passes true. Refresh and Save pass
 * false when called without arguments. MaxSize and MaxTxtFile go through GetConfigSection on every
 * access. OperationLog builds a new XConfigLog from the store each time.
 */
namespace WebAlvetor.ImageGlue8 {
    public sealed class XConfig {
        internal ConfigurationStore mConfig;
        internal XConfig(ConfigurationStore inConfig) {
            mConfig = inConfig;
        }
        public XConfig() {
            mConfig = new ConfigurationStore(true);
        }
        public XConfig(bool useRegistrySettings) {
            mConfig = new ConfigurationStore(useRegistrySettings);
        }
        public XConfig(string inPath) {
            mConfig = new ConfigurationStore(inPath);
        }
        public XConfig(System.Configuration.Configuration inConfiguration) {
            mConfig = new ConfigurationStore(inConfiguration);
        }

        public void Refresh() => Refresh(false);
        public void Refresh(bool deleteDefaultSettings) {
            mConfig.ReloadConfiguration(deleteDefaultSettings);
        }
        public bool Save() => Save(false);
        public bool Save(bool setAsDefaultSettings) {
            return mConfig.SaveConfiguration(setAsDefaultSettings);
        }
        public bool UsingRegistry {
            get {
                return mConfig.IsUsingCustomFile();
            }
        }
        public string FilePath {
            get {
                return mConfig.GetConfigFilePath();
            }
        }

        /// <summary>
        /// Nothing is cached here; each get and set fetches the section again.
        /// </summary>
        public int MaxSize {
            get { return mConfig.GetConfigSection().GetMaxSize(); }
            set { mConfig.GetConfigSection().SetMaxSize(value); }
        }
        public int MaxTxtFile {
            get { return mConfig.GetConfigSection().GetMaxTextFileSize(); }
            set { mConfig.GetConfigSection().SetMaxTextFileSize(value); }
        }
        public XConfigLog OperationLog {
            get {
                return new XConfigLog(mConfig);
            }
        }
    }
}
