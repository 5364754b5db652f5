using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Security;
using System.Security.Permissions;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Codecs;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Operations;
using WebAlvetor.ABCpdf8.Operations.Transforms;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Internal.Atoms;
namespace WebAlvetor.ImageGlue.Internal {
/// <summary>
/// Logging functionality. Intended for diagnostic purposes only.
/// </summary>
internal sealed class IGLog {
    // Static members

    /// <summary>
    /// Header row for canvas log
    /// </summary>
    public static string CanvasHeader {
      get {
        return "Version\tID\tStartTime\tDuration (msec)\tMemory (bytes)";
      }
    }

    /// <summary>
    /// Header row for operation log
    /// </summary>
    public static string OperationHeader {
      get {
        return "Version\tID\tStartTime\tDuration\tType\tCanvas ID\tPath";
      }
    }
    static object mLock = new Object();

    /// <summary>
    /// Log file selector
    /// </summary>
    public enum WhatType {
      CanvasLog,
      OperationLog,
      SaveAsLog
    }
    WhatType mWhat;

    /// <summary>
    /// Returns the log file selector
    /// </summary>
    public WhatType What {
      get {
        return mWhat;
      }
    }

    /// <summary>
    /// Expands variables such as %TEMP% in the configured log directory.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint="ExpandEnvironmentStrings", CharSet=CharSet.Auto, SetLastError=true)] [SuppressUnmanagedCodeSecurity]
    public static extern int ExpandEnvironmentStrings(string lpSrc, StringBuilder lpDst, int nSize);

    /// <summary>
    /// Create a new logging object
    /// </summary>
    /// <param name="inWhat">Log type to write</param>
    public IGLog(WhatType inWhat) {
      mWhat = inWhat;
    }

    /// <summary>
    /// Write a log entry
    /// </summary>
    /// <param name="inWhat">Log type to write</param>
    /// <param name="inObjID">Object ID</param>
    /// <param name="inOperationName">Name of operation</param>
    /// <param name="inStart">Time operation started</param>
    /// <param name="inOpID">Current operation</param>
    public static void Write(WhatType inWhat, Guid inObjID, string inOperationName, DateTime inStart, int inOpID) {
      IGLog aLog = new IGLog(inWhat);
      aLog.Write(inObjID, inOperationName, inStart, inOpID);
    }

    /// <summary>
    /// Write out a log entry
    /// </summary>
    /// <param name="inObjID">Object ID</param>
    /// <param name="inOperationName">Name of operation</param>
    /// <param name="inStart">Time operation started</param>
    /// <param name="inOpID">Current operation</param>
    public void Write(Guid inObjID, string inOperationName, DateTime inStart, int inOpID) {
			Write(inObjID, inOperationName, inStart, inOpID, null);
		}

		/// <summary>
		/// Write out a log entry
		/// </summary>
		/// <param name="inObjID">Object ID</param>
		/// <param name="inOperationName">Name of operation</param>
		/// <param name="inStart">Time operation started</param>
		/// <param name="inOpID">Current operation</param>
		/// <param name="inPath">Path to associated file</param>
		public void Write(Guid inObjID, string inOperationName, DateTime inStart, int inOpID, string inPath) {
			DateTime aNow = DateTime.Now;
			TimeSpan aSpan = aNow.Subtract(inStart);
			long aMsec = (long)aSpan.TotalMilliseconds;
			// Save-as entries are always written whatever their duration; canvas and operation
			// entries are dropped when they took less than the configured minimum time, e.g. with
			// MinTime 50 a 30 ms operation is skipped.
			if ((mWhat == WhatType.SaveAsLog) || (aMsec >= IGSettings.Config.Values.OperationLog.MinTime)) {
				// Seven tab-separated fields in the order of OperationHeader, with a null path
				// written as an empty field. Invariant number formatting keeps the duration free
				// of culture-specific grouping.
				Write(String.Format(NumberFormatInfo.InvariantInfo, "{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", IGSettings.Version, inOpID, inStart, aMsec, inOperationName, inObjID, (inPath == null) ? "" : inPath));
			}
    }

    /// <summary>
    /// Write out a line
    /// </summary>
    /// <param name="inText">Text to append</param>
    public void Write(string inText) {
      try {
        // One static lock serializes all instances, so concurrent entries do not interleave and
        // the size check, delete, create and append act as one step.
        lock (mLock) {
          // Save-as logging ignores the Logging switch; the other log types write nothing while it
          // is off.
          if (!((mWhat == WhatType.SaveAsLog) || IGSettings.Config.Values.OperationLog.Logging)) {
            return;
          }
          string aFile = GetLogFile();
          XPath.DemandSpecial(FileIOPermissionAccess.Write, ref aFile);
          // A file that has reached MaxFileSize is deleted and restarted with a fresh header
          // rather than trimmed. A size of zero or less disables the limit.
          if (File.Exists(aFile) && (IGSettings.Config.Values.OperationLog.MaxFileSize > 0) && ((new FileInfo(aFile).Length >= IGSettings.Config.Values.OperationLog.MaxFileSize))) {
            File.Delete(aFile);
          }
          if (!File.Exists(aFile)) {
            CreateFile(aFile);
          }
          File.AppendAllText(aFile, inText + "\r\n");
        }
      }
      catch (Exception e) {
        string aFullEx = PDFException.GetFullMessage(e);
        Log.UniqueError("Unable to write to log file. Without logging, image previews and performance monitoring in IGSettings will not work. " + aFullEx);
      }
    }

    /// <summary>
    /// Writes the header row for this log type, creating the directory if needed. Save-as logs
    /// share the operation header because they carry the same fields.
    /// </summary>
    void CreateFile(string inFile) {
      string aMessage = null;
      switch (mWhat) {
        case WhatType.CanvasLog:
          aMessage = CanvasHeader;
          break;
        case WhatType.OperationLog:
          aMessage = OperationHeader;
          break;
        case WhatType.SaveAsLog:
          aMessage = OperationHeader;
          break;
      }
      if (aMessage == null) return;
      // This lock covers only this instance; callers reach this method while holding the static
      // lock in Write.
      lock (this) {
        string aDir = Path.GetDirectoryName(inFile);
        if (!Directory.Exists(aDir)) {
          Directory.CreateDirectory(aDir);
        }
        using (StreamWriter aStream = File.CreateText(inFile)) {
          aStream.WriteLine(aMessage);
        }
      }
    }

    /// <summary>
    /// Builds the full path from the configured directory, with environment variables expanded, and
    /// the file name for this log type.
    /// </summary>
    string GetLogFile() {
      string aFileRoot = null;
      switch (What) {
        case WhatType.CanvasLog:
          aFileRoot = IGSettings.Config.Values.OperationLog.CanvasFile;
          break;
        case WhatType.OperationLog:
          aFileRoot = IGSettings.Config.Values.OperationLog.OperationFile;
          break;
        case WhatType.SaveAsLog:
          aFileRoot = IGSettings.Config.Values.OperationLog.SaveAsFile;
          break;
        default:
          throw IGException.Create(String.Format("Unrecognized What type: {0}", What));
      }
      // The expanded directory is limited to 1024 characters by this buffer size.
      StringBuilder aDir = new StringBuilder(1024);
      ExpandEnvironmentStrings(IGSettings.Config.Values.OperationLog.Directory, aDir, 1024);
      string aPath = aDir.ToString();
      // Adds a backslash separator only when the directory does not already end with one.
      return aPath.EndsWith("\\") ? aPath + aFileRoot : aPath + '\\' + aFileRoot;
    }
  }

}
