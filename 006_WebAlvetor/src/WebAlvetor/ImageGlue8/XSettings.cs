/*
 * Static entry point for settings and operations that apply to the whole library; most members
 * forward a single call to AppEnvironment. Config builds an XConfig from AppEnvironment's
 * configuration on first read and keeps it in a static field, and setting Config replaces that
 * field and hands the new store to AppEnvironment. SetProperty writes a named property on a
 * bitmap's document. It tries one special-cased name first and otherwise falls back to the
 * document's info entry 0. FontLoad adds a font file to a temporary document to get its PostScript
 * name, and FontUnload releases the installed fonts found by name and lists which ones were
 * released.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace WebAlvetor.ImageGlue8 {
	[Category("Component")]
	[Description("ImageGlue Settings.")]
	public static class XSettings {
		/// <summary>
		/// Null until Config is first read or assigned.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		static XConfig mConfig;

        [Description("Logs a message to the Event Log.")]
        public static void Log(string text) {
            AppEnvironment.WriteEventLog(text);
        }

		[Category("Settings")]
		[Description("Whether to log errors.")]
		public static bool LogErrors {
			get {
				// Reads and sets AppEnvironment's debug flag.
				return AppEnvironment.IsDebug();
			}
			set {
				AppEnvironment.SetDebug(value);
			}
		}
		
		[Category("Settings")]
        [Description("The current assembly.")]
        public static Assembly Assembly {
			get {
				return Assembly.GetExecutingAssembly();
			}
		}
		
		[Category("Settings")]
		[Description("The ImageGlue version.")]
		public static int Version {
			get {
				return AppEnvironment.GetLastError();
			}
		}

		internal static string LibicuStatus {
			get {
				return AppEnvironment.GetProductName();
			}
		}

		[Category("Settings")]
		[Description("The QuickTime version.")]
		public static string QuickTime {
			get {
				return AppEnvironment.GetCompanyName();
			}
		}

		[Category("Settings")]
		[Description("The graphics exporters available.")]
		internal static IList<string> GraphicsExporters {
			get {
				return AppEnvironment.GetKnownNames();
			}
		}
		
		[Category("Settings")]
		[Description("The names of all available fonts.")]
		public static IList<string> Fonts {
			get {
				return AppEnvironment.GetFeatureNames();
			}
		}

		[Category("Settings")]
		[Description("The license description.")]
		public static string LicenseDescription {
			get {
				return AppEnvironment.GetStatusText();
			}
		}
		
		[Category("Settings")]
		[Description("The name of the licensee.")]
		public static string Licensee {
			get {
				return AppEnvironment.GetStatusDetail();
			}
		}
		
		[Category("Operation")]
		[Description("Register and install trial license.")]
		public static void Register() {
            AppEnvironment.Reset();
        }

		[Category("Operation")]
		[Description("Install a license.")]
		public static bool InstallLicense(string key) {
			return AppEnvironment.CheckPermission(key);
		}
		
		[Category("Operation")]
		[Description("Install a redistribution license.")]
		public static bool InstallRedistributionLicense(string key) {
			return AppEnvironment.CheckPermission(key);
		}
		
		[Category("Operation")]
		[Description("Install a system license.")]
		public static bool InstallSystemLicense(string key) {
			return AppEnvironment.CheckAccess(key);
		}
		
		[Category("Operation")]
		[Description("Install a trial license.")]
		public static bool InstallTrialLicense(string key) {
			return AppEnvironment.CheckFeature(key);
		}

		[Category("Settings")]
		[Description("A trial license key used for remote deployment.")]
		public static string Key {
			get {
				return AppEnvironment.GetHostName();
			}
		}

		[Category("Settings")]
		[Description("The application configuration object.")]
		public static XConfig Config {
			get {
				// Built only once; later reads return the same instance until the setter replaces
				// it.
				if (mConfig == null) {
					mConfig = new XConfig(AppEnvironment.GetConfiguration());
				}
				return mConfig;
			}
			// A null value is stored before mConfig.mConfig throws NullReferenceException, so the
			// next get builds a new XConfig.
			set {
				mConfig = value;
				AppEnvironment.SetConfiguration(mConfig.mConfig);
			}
		}

		[Category("Settings")]
		[Description("The folder where to find color profiles.")]
		public static string ColorProfileDirectory {
			get {
				return AppEnvironment.GetStorePath();
			}
			set {
				AppEnvironment.SetStorePath(value);
			}
		}

        /// <summary>
        /// Returns an empty string when the bitmap, the property or the document is null. Otherwise
        /// it returns the special-case result, or it writes a non-null value to info entry 0 and
        /// reads that entry back. With a null value nothing is written and the current entry is
        /// returned.
        /// </summary>
        public static string SetProperty(Bitmap bitmap, string property, string value) {
            string s = string.Empty;
            if (bitmap != null && property != null) {
                var doc = bitmap.Doc;
                if (doc != null) {
                    s = SetProperty(doc, property, value);
                    if (s == null) {
                        if (value != null) {
                            doc.SetInfo(0, property, value);
                        }
                        s = doc.GetInfo(0, property);
                    }
                }
            }
            return s;
        }
        /// <summary>
        /// Returns null unless both arguments are set and the lowercased name matches the table
        /// string. A match parses the value with double.Parse under the current culture, which
        /// throws FormatException on text it cannot parse, and returns the stored quality as text.
        /// </summary>
        static string SetProperty(Document2 doc, string property, string value) {
            if (property == null || value == null) return null;
            string s = null;
            if (property.ToLowerInvariant() == StringTable.ResolveString(-42343380)) {
                doc.PdfOptionsProperty.FolderAutoJPEGQuality = double.Parse(value);
                s = doc.PdfOptionsProperty.FolderAutoJPEGQuality.ToString();
            }
            return s;
        }
        
		[Category("Operation")]
		[Description("Register and install trial license.")]
		public static string FontLoad(string path) {
            // The temporary document is disposed in finally even if AddFont throws. The result is
            // null when the object stored at the returned number is not a FontObject.
            var d = new Document2();
            try {
                var n = d.AddFont(path);
                var r = d.IndirectObjectStore[n] as FontObject;
                return r != null ? r.PostScriptName : null;
            } finally {
                ((IDisposable)d).Dispose();
            }
		}
		
		[Category("Operation")]
		[Description("Register and install trial license.")]
		public static string[] FontUnload(string name) {
			// FullName is read before Release, so the list holds the names of fonts that were
			// released. A font whose read or release throws is left out and the loop goes on; if
			// no font matches, the array is empty.
			var l = new List<string>();
			foreach (var e in InstalledFont.FindByName(name)) {
				try {
					var n = e.FullName;
					e.Release();
					l.Add(n);
				} catch {
				}
			}
			return l.ToArray();
		}
	}
}
