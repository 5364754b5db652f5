/*
 * Holds the logging settings as a configuration element: an enabled flag, a minimum time, an
 * output directory, a maximum file size and three log file names. Each property reads and writes
 * the base element's indexer under a per-instance lock, so a single get or set is atomic with
 * respect to the others on the same element. The directory setter normalises its input to end in a
 * separator. Clone builds a new element through the public setters, so the copied directory passes
 * through that normalisation again.
 */
using System;
using System.Configuration;
using System.IO;

internal sealed class LogSettingsElement : ConfigurationElement, ICloneable
{
  /// <summary>
  /// Each property accessor of this element locks this object, and different instances never share
  /// it, so it does not order access across clones.
  /// </summary>
  private object syncRoot = new object ();

  public LogSettingsElement () {
  }

  [System.Configuration.ConfigurationPropertyAttribute ("Logging", DefaultValue = "FALSE")]
  public bool LogEnabled {
    get {
      lock (syncRoot) {
        return ((bool)(base["Logging"]));
      }
    }
    set {
      lock (syncRoot) {
        base["Logging"] = value;
      }
    }
  }

  [System.Configuration.ConfigurationPropertyAttribute ("MinTime", DefaultValue = "1000")]
  public int MinTimeMs {
    get {
      lock (syncRoot) {
        return ((int)(base["MinTime"]));
      }
    }
    set {
      lock (syncRoot) {
        base["MinTime"] = value;
      }
    }
  }

  /// <summary>
  /// The stored string is returned as-is, and no environment-variable expansion happens in this
  /// class.
  /// </summary>
  [System.Configuration.ConfigurationPropertyAttribute ("Directory", DefaultValue = "%SYSTEMROOT%\\Temp\\")]
  public string Directory {
    get {
      lock (syncRoot) {
        return ((string)(base["Directory"]));
      }
    }
    set {
      lock (syncRoot) {
        // A value is kept if it already ends in the main or the alternate separator; otherwise the
        // main separator is appended, e.g. "C:\Logs" becomes "C:\Logs\" on Windows, while
        // "C:/Logs/" is kept. A null value throws inside EndsWith.
        base["Directory"] = (value.EndsWith (Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal) || (Path.DirectorySeparatorChar != Path.AltDirectorySeparatorChar && value.EndsWith (Path.AltDirectorySeparatorChar.ToString(), StringComparison.Ordinal))) ? value : (value + Path.DirectorySeparatorChar.ToString());
      }
    }
  }

  [System.Configuration.ConfigurationPropertyAttribute ("MaxFileSize", DefaultValue = "0xFFFF")]
  public int MaxFileSize {
    get {
      lock (syncRoot) {
        return ((int)(base["MaxFileSize"]));
      }
    }
    set {
      lock (syncRoot) {
        base["MaxFileSize"] = value;
      }
    }
  }

  [System.Configuration.ConfigurationPropertyAttribute ("SaveAsFile", DefaultValue = "SaveAs.log")]
  public string SaveAsFileName {
    get {
      lock (syncRoot) {
        return ((string)(base["SaveAsFile"]));
      }
    }
    set {
      lock (syncRoot) {
        base["SaveAsFile"] = value;
      }
    }
  }

  [System.Configuration.ConfigurationPropertyAttribute ("OperationFile", DefaultValue = "Operation.log")]
  public string OperationFileName {
    get {
      lock (syncRoot) {
        return ((string)(base["OperationFile"]));
      }
    }
    set {
      lock (syncRoot) {
        base["OperationFile"] = value;
      }
    }
  }

  [System.Configuration.ConfigurationPropertyAttribute ("CanvasFile", DefaultValue = "Canvas.log")]
  public string CanvasFileName {
    get {
      lock (syncRoot) {
        return ((string)(base["CanvasFile"]));
      }
    }
    set {
      lock (syncRoot) {
        base["CanvasFile"] = value;
      }
    }
  }

  /// <summary>
  /// Each field is read and written under separate lock acquisitions, so the copy is not one atomic
  /// snapshot of the source.
  /// </summary>
  public object Clone () {
    var copy = new LogSettingsElement ();
    copy.LogEnabled = this.LogEnabled;
    copy.MinTimeMs = this.MinTimeMs;
    copy.Directory = this.Directory;
    copy.MaxFileSize = this.MaxFileSize;
    copy.SaveAsFileName = this.SaveAsFileName;
    copy.OperationFileName = this.OperationFileName;
    copy.CanvasFileName = this.CanvasFileName;
    return copy;
  }
}
