/*
 * Holds logging options as a configuration element: a switch, a minimum time, a directory, a size
 * limit and three log file names, each stored through the base indexer under its key. Every getter
 * and setter takes the same per-instance lock. Clone copies the options one by one into a new
 * instance.
 */
using System;
using System.Configuration;
using System.IO;

internal sealed partial class LogSettings : ConfigurationElement, ICloneable {
	/// <summary>
	/// The lock is per instance and guards each property access on its own, not a sequence of
	/// accesses.
	/// </summary>
	private object objLock = new object();
	public LogSettings() {
	}
	[ConfigurationProperty("Logging", DefaultValue="FALSE")]
	public Boolean Logging {
		get {
			lock(objLock) {
				return ((Boolean)this[ManifestStrings.ResolveString(-42400948)]);
			}
		}
		set {
			lock(objLock) {
				this[ManifestStrings.ResolveString(-42400948)] = value;
			}
		}
	}
	[ConfigurationProperty("MinTime", DefaultValue="1000")]
	public int MinTime {
		get {
			lock(objLock) {
				return ((int)this[ManifestStrings.ResolveString(-42400930)]);
			}
		}
		set {
			lock(objLock) {
				this[ManifestStrings.ResolveString(-42400930)] = value;
			}
		}
	}
	[ConfigurationProperty("Directory", DefaultValue="%SYSTEMROOT%\\Temp\\")]
	public String Directory {
		get {
			lock(objLock) {
				return ((String)this[ManifestStrings.ResolveString(-42400856)]);
			}
		}
		// Appends the platform separator unless the value already ends with it, or with the
		// alternate separator where the two differ. On Windows, C:\Logs becomes C:\Logs\ while
		// C:/Logs/ is kept as given.
		set {
			lock(objLock) {
				this[ManifestStrings.ResolveString(-42400856)] = value
					.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal) ||
					(Path.DirectorySeparatorChar != Path.AltDirectorySeparatorChar &&
					value.EndsWith(Path.AltDirectorySeparatorChar.ToString(), StringComparison.Ordinal))
						? value
						: (value + Path.DirectorySeparatorChar);
			}
		}
	}
	[ConfigurationProperty("MaxFileSize", DefaultValue="0xFFFF")]
	public int MaxFileSize {
		get {
			lock(objLock) {
				return ((int)this[ManifestStrings.ResolveString(-42400840)]);
			}
		}
		set {
			lock(objLock) {
				this[ManifestStrings.ResolveString(-42400840)] = value;
			}
		}
	}
	[ConfigurationProperty("SaveAsFile", DefaultValue="SaveAs.log")]
	public String SaveAsFile {
		get {
			lock(objLock) {
				return ((String)this[ManifestStrings.ResolveString(-42400882)]);
			}
		}
		set {
			lock(objLock) {
				this[ManifestStrings.ResolveString(-42400882)] = value;
			}
		}
	}
	[ConfigurationProperty("OperationFile", DefaultValue="Operation.log")]
	public String OperationFile {
		get {
			lock(objLock) {
				return ((String)this[ManifestStrings.ResolveString(-42400865)]);
			}
		}
		set {
			lock(objLock) {
				this[ManifestStrings.ResolveString(-42400865)] = value;
			}
		}
	}
	[ConfigurationProperty("CanvasFile", DefaultValue="Canvas.log")]
	public String CanvasFile {
		get {
			lock(objLock) {
				return ((String)this[ManifestStrings.ResolveString(-42400797)]);
			}
		}
		set {
			lock(objLock) {
				this[ManifestStrings.ResolveString(-42400797)] = value;
			}
		}
	}
	/// <summary>
	/// Each value is read under the source's lock and written under the clone's lock one property
	/// at a time, so a concurrent change can land between reads. Directory passes through its
	/// setter again, which leaves an already terminated path unchanged.
	/// </summary>
	public Object Clone() {
		LogSettings clone = new LogSettings();
		clone.Logging = this.Logging;
		clone.MinTime = this.MinTime;
		clone.Directory = this.Directory;
		clone.MaxFileSize = this.MaxFileSize;
		clone.SaveAsFile = this.SaveAsFile;
		clone.OperationFile = this.OperationFile;
		clone.CanvasFile = this.CanvasFile;
		return clone;
	}
}
