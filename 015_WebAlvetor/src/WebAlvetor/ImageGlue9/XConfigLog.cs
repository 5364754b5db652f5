namespace WebAlvetor.ImageGlue9 {

	/// <summary>
	/// Holds configuration for application-wide logging to file.
	/// </summary>
	public sealed class XConfigLog {

		ConfigManager mConfig;

		/// <summary>
		/// A fresh instance is created on each XConfig.OperationLog get. Instances share the
		/// manager and hold no values of their own.
		/// </summary>
		internal XConfigLog(ConfigManager inConfig) {
			mConfig = inConfig;
		}

		/// <summary>
		/// Whether to log operations.
		/// </summary>
		public bool Logging {
			// Each property reads and writes through GetSection().almn() on every access, so a
			// read reflects the section current at that moment.
			get => mConfig.GetSection().almn().ampo;
			set => mConfig.GetSection().almn().ampo = value;
		}

		/// <summary>
		/// The minimum time in milliseconds, that an operation must take to be logged.
		/// </summary>
		public int MinTime {
			// The value is stored as given, with no range check.
			get => mConfig.GetSection().almn().ampp;
			set => mConfig.GetSection().almn().ampp = value;
		}

		/// <summary>
		/// The folder where output files should go.
		/// </summary>
		public string Directory {
			get => mConfig.GetSection().almn().ampq;
			set => mConfig.GetSection().almn().ampq = value;
		}

		/// <summary>
		/// The maximum size of a file to save.
		/// </summary>
		public int MaxFileSize {
			get => mConfig.GetSection().almn().ampr;
			set => mConfig.GetSection().almn().ampr = value;
		}

		/// <summary>
		/// Alternate target file name.
		/// </summary>
		public string SaveAsFile {
			get => mConfig.GetSection().almn().amps;
			set => mConfig.GetSection().almn().amps = value;
		}

		/// <summary>
		/// Alternate operations file name.
		/// </summary>
		public string OperationFile {
			get => mConfig.GetSection().almn().ampt;
			set => mConfig.GetSection().almn().ampt = value;
		}

		/// <summary>
		/// Alternate bitmap file folder name.
		/// </summary>
		public string BitmapFile {
			get => mConfig.GetSection().almn().ampu;
			set => mConfig.GetSection().almn().ampu = value;
		}
	}
}
