/*
 * Configuration element holding operation-logging settings: an on/off switch, a minimum time, a
 * maximum file size, a target directory and three log file names. Each value is read from and
 * written to the base element's property bag, with defaults taken from its attribute. Every
 * accessor takes a per-instance lock, and Clone builds a separate element by copying each property
 * through its setter.
 */
using System;
using System.Configuration;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using Microsoft.Win32;
using System.Security.Permissions;
using System.Web.Configuration;

namespace WebAlvetor.ImageGlue.Internal.Config
{
    internal sealed class IGConfigOperationLog : ConfigurationElement, ICloneable 
    {
        #region Constructors
        public IGConfigOperationLog() : base() { }
        #endregion
        /// <summary>
        /// Guards each property read and write on this instance; separate instances, including
        /// clones, have their own locks.
        /// </summary>
        private object mLock = new object();
        [ConfigurationProperty("Logging", DefaultValue = "FALSE")]
        public bool Logging
        {
            get { lock (mLock) { return (bool)this["Logging"]; } }
            set { lock (mLock) { this["Logging"] = value; } }
        }
        [ConfigurationProperty("MinTime", DefaultValue = "1000")]
        public int MinTime
        {
            get { lock (mLock) { return (int)this["MinTime"]; } }
            set { lock (mLock) { this["MinTime"] = value; } }
        }
        [ConfigurationProperty("Directory", DefaultValue = @"%SYSTEMROOT%\Temp\")]
        public string Directory
        {
            get { lock (mLock) { return (string)this["Directory"]; } }
            // A trailing backslash is appended when missing, e.g. "C:\Logs" is stored as
            // "C:\Logs\". Values set here therefore always end in a backslash, as the default
            // already does.
            set { lock (mLock) { this["Directory"] = value.EndsWith("\\") ? value : value + '\\'; } }
        }
        [ConfigurationProperty("MaxFileSize", DefaultValue = "0xFFFF")]
        public int MaxFileSize
        {
            get { lock (mLock) { return (int)this["MaxFileSize"]; } }
            set { lock (mLock) { this["MaxFileSize"] = value; } }
        }
        [ConfigurationProperty("SaveAsFile", DefaultValue = "SaveAs.log")]
        public string SaveAsFile
        {
            get { lock (mLock) { return (string)this["SaveAsFile"]; } }
            set { lock (mLock) { this["SaveAsFile"] = value; } }
        }
        [ConfigurationProperty("OperationFile", DefaultValue = "Operation.log")]
        public string OperationFile
        {
            get { lock (mLock) { return (string)this["OperationFile"]; } }
            set { lock (mLock) { this["OperationFile"] = value; } }
        }
        [ConfigurationProperty("CanvasFile", DefaultValue = "Canvas.log")]
        public string CanvasFile
        {
            get { lock (mLock) { return (string)this["CanvasFile"]; } }
            set { lock (mLock) { this["CanvasFile"] = value; } }
        }
        #region ICloneable Members

        /// <summary>
        /// Builds a new element and copies all seven values into it, defaults included.
        /// </summary>
        public object Clone()
        {
            var x = new IGConfigOperationLog();
            x.Logging = Logging;
            x.MinTime = MinTime;
            // Going through the setter re-applies the trailing-backslash rule, which leaves an
            // already terminated value unchanged.
            x.Directory = Directory;
            x.MaxFileSize = MaxFileSize;
            x.SaveAsFile = SaveAsFile;
            x.OperationFile = OperationFile;
            x.CanvasFile = CanvasFile;
            return x;
        }

        #endregion
    }
}
