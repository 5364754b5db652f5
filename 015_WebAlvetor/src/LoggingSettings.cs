using System;
using System.Configuration;
using System.IO;
/// <summary>
/// Configuration information related to logging.
/// </summary>
sealed class LoggingSettings : ConfigurationElement, ICloneable {
	/// <summary>
	/// Every property access goes through this lock, so a read or a write of one setting is atomic
	/// with respect to the others.
	/// </summary>
	private object _sync = new object();
	public LoggingSettings() {
	}
	/// <summary>
	/// Whether a log will be written.
	/// </summary>
	[ConfigurationPropertyAttribute("Logging", DefaultValue = "FALSE")]
	public bool LoggingEnabled {
		get {
			lock (_sync) {
				return (bool)base[StringTable.Get(1990431330)];
			}
		}
		set {
			lock (_sync) {
				base[StringTable.Get(1990431330)] = value;
			}
		}
	}
	/// <summary>
	/// The minimum time of an operation, in milliseconds, for it to be written to the log.
	/// </summary>
	[ConfigurationPropertyAttribute("MinTime", DefaultValue = "1000")]
	public int MinTime {
		get {
			lock (_sync) {
				return (int)base[StringTable.Get(1990431344)];
			}
		}
		set {
			lock (_sync) {
				base[StringTable.Get(1990431344)] = value;
			}
		}
	}
	/// <summary>
	/// Where the log files will be placed.
	/// </summary>
	[ConfigurationPropertyAttribute("Directory", DefaultValue = "%SYSTEMROOT%\\Temp\\")]
	public string Directory {
		get {
			lock (_sync) {
				return (string)base[StringTable.Get(1990431366)];
			}
		}
		// A trailing separator is appended unless one is already there. The alternate separator
		// also counts where it differs from the primary, so "C:/logs/" is stored unchanged, while
		// "C:\logs" is stored as "C:\logs\".
		set {
			lock (_sync) {
				// A null value throws NullReferenceException from EndsWith.
				base[StringTable.Get(1990431366)] = (value.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal) || Path.DirectorySeparatorChar != Path.AltDirectorySeparatorChar && value.EndsWith(Path.AltDirectorySeparatorChar.ToString(), StringComparison.Ordinal) ? value : value + Path.DirectorySeparatorChar);
			}
		}
	}
	/// <summary>
	/// The maximum size to grow the log file.
	/// </summary>
	[ConfigurationPropertyAttribute("MaxFileSize", DefaultValue = "0xFFFF")]
	public int MaxFileSize {
		get {
			lock (_sync) {
				return (int)base[StringTable.Get(1990431382)];
			}
		}
		set {
			lock (_sync) {
				base[StringTable.Get(1990431382)] = value;
			}
		}
	}
	/// <summary>
	/// The file name to use as a log when saving.
	/// </summary>
	[ConfigurationPropertyAttribute("SaveAsFile", DefaultValue = "SaveAs.log")]
	public string SaveAsFile {
		get {
			lock (_sync) {
				return (string)base[StringTable.Get(1990431392)];
			}
		}
		set {
			lock (_sync) {
				base[StringTable.Get(1990431392)] = value;
			}
		}
	}
	/// <summary>
	/// The file name to use as a log when dealing with operations. 
	/// </summary>
	[ConfigurationPropertyAttribute("OperationFile", DefaultValue = "Operation.log")]
	public string OperationFile {
		get {
			lock (_sync) {
				return (string)base[StringTable.Get(1990431409)];
			}
		}
		set {
			lock (_sync) {
				base[StringTable.Get(1990431409)] = value;
			}
		}
	}
	/// <summary>
	/// The file name to use as a log when drawing.
	/// </summary>
	[ConfigurationPropertyAttribute("CanvasFile", DefaultValue = "Canvas.log")]
	public string CanvasFile {
		get {
			lock (_sync) {
				return (string)base[StringTable.Get(1990431437)];
			}
		}
		set {
			lock (_sync) {
				base[StringTable.Get(1990431437)] = value;
			}
		}
	}
	/// <summary>
	/// The copy passes through the Directory setter again, which leaves the value as it is because
	/// it already ends in a separator.
	/// </summary>
	public object Clone() {
		return new LoggingSettings{
			LoggingEnabled = LoggingEnabled,
			MinTime = MinTime,
			Directory = Directory,
			MaxFileSize = MaxFileSize,
			SaveAsFile = SaveAsFile,
			OperationFile = OperationFile,
			CanvasFile = CanvasFile
		};
	}
}
