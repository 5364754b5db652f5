namespace WebAlvetor.ImageGlue9 {
	/// <summary>
	/// Application configurations. Controls how ImageGlue read application configuration data.
	/// </summary>
	public sealed class XConfig {

		internal ConfigManager mConfig;

		/// <summary>
		/// Used by XSettings.Config to wrap the manager that AppPaths supplies.
		/// </summary>
		internal XConfig(ConfigManager inConfig) {
			mConfig = inConfig;
		}

		/// <summary>
		/// Uses registry settings.
		/// </summary>
		public XConfig() {
			// Same as XConfig(true).
			mConfig = new ConfigManager(true);
		}

		/// <summary>
		/// Creates a new configuration object.
		/// </summary>
		/// <param name="useRegistrySettings">Whether to use registry settings or Linux-style text files.</param>
		public XConfig(bool useRegistrySettings) {
			// Passing false selects text-file storage instead of the registry.
			mConfig = new ConfigManager(useRegistrySettings);
		}

		/// <summary>
		/// Creates a new configuration object.
		/// </summary>
		/// <param name="inPath">Path to a text configuration on disk. To use registry settings, use XConfig().</param>
		public XConfig(string inPath) {
			mConfig = new ConfigManager(inPath);
		}

		/// <summary>
		/// Creates a new configuration object pointing to a Linux-style config file or the current app config.
		/// </summary>
		/// <param name="inConfiguration">A System.Configuration.Configuration object.</param>
		public XConfig(System.Configuration.Configuration inConfiguration) {
			// Wraps an existing System.Configuration.Configuration, such as one opened through
			// ConfigurationManager.
			mConfig = new ConfigManager(inConfiguration);
		}

		/// <summary>
		/// Read and refresh configurations from most authoritative source.
		/// </summary>
		public void Refresh() {
			// Passes false, as Save() does.
			Refresh(false);
		}

		/// <summary>
		/// Read and refresh configurations from most authoritative source.
		/// </summary>
		/// <param name="deleteDefaultSettings">Whether to use source-defaults when configurations are blank.</param>
		public void Refresh(bool deleteDefaultSettings) {
			mConfig.Reload(deleteDefaultSettings);
		}

		/// <summary>
		/// Save settings back to original source using source-defaults when configurations are blank.
		/// </summary>
		/// <returns>Whether the call succeeded.</returns>
		public bool Save() {
			return Save(false);
		}

		/// <summary>
		/// Save settings back to original source.
		/// </summary>
		/// <param name="setAsDefaultSettings">Whether to use source-defaults when configurations are blank.</param>
		/// <returns>Whether the call succeeded.</returns>
		public bool Save(bool setAsDefaultSettings) {
			return mConfig.Save(setAsDefaultSettings);
		}

		/// <summary>
		/// Whether the configuration is using registry for storage.
		/// </summary>
		public bool UsingRegistry => mConfig.IsDirty();

		/// <summary>
		/// Path to file or other source if this configuration is using a file.
		/// </summary>
		public string FilePath => mConfig.GetFilePath();

		/// <summary>
		/// The maximum size of a file to open.
		/// </summary>
		public int MaxSize {
			// Every access goes through GetSection, so this object caches none of the limits.
			get => mConfig.GetSection().almj();
			set => mConfig.GetSection().almk(value);
		}

		/// <summary>
		/// The maximum size of a text file to open.
		/// </summary>
		public int MaxTxtFile {
			get => mConfig.GetSection().alml();
			set => mConfig.GetSection().almm(value);
		}

		/// <summary>
		/// The operation log configuration.
		/// </summary>
		public XConfigLog OperationLog => new XConfigLog(mConfig);
	}
}
