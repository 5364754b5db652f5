using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;
using System;

namespace WebAlvetor.ImageGlue9 {

	/// <summary>
	/// ImageGlue global status, settings, helper functions and more.
	/// </summary>
	[Category("Component")]
	[Description("ImageGlue Settings.")]
	public static class XSettings {

		/// <summary>
		/// Internal use only.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		static XConfig mConfig;

		/// <summary>
		/// Logs a message to the Event Log.
		/// </summary>
		/// <param name="text">Message to log</param>
		[Description("Logs a message to the Event Log.")]
		public static void Log(String text) {
			AppPaths.ezu(text);
		}

		/// <summary>
		/// Whether to log errors.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to log errors.")]
		public static bool LogErrors {
			get => AppPaths.ezv();
			set => AppPaths.ezw(value);
		}

		/// <summary>
		/// The current assembly.
		/// </summary>
		[Category("Settings")]
		[Description("The current assembly.")]
		public static Assembly Assembly => Assembly.GetExecutingAssembly();

		/// <summary>
		/// The ImageGlue version.
		/// </summary>
		[Category("Settings")]
		[Description("The ImageGlue version.")]
		public static int Version => AppPaths.ezx();

		internal static string LibicuStatus => AppPaths.ezy();

		/// <summary>
		/// The QuickTime version.
		/// </summary>
		[Category("Settings")]
		[Description("The QuickTime version.")]
		public static string QuickTime => AppPaths.ezz();

		/// <summary>
		/// The graphics exporters available.
		/// </summary>
		[Category("Settings")]
		[Description("The graphics exporters available.")]
		internal static IList<string> GraphicsExporters => AppPaths.faa();

		/// <summary>
		/// The names of all available fonts.
		/// </summary>
		[Category("Settings")]
		[Description("The names of all available fonts.")]
		public static IList<string> Fonts => AppPaths.fab();

		/// <summary>
		/// The license description.
		/// </summary>
		[Category("Settings")]
		[Description("The license description.")]
		public static string LicenseDescription => AppPaths.fac();

		/// <summary>
		/// The name of the licensee.
		/// </summary>
		[Category("Settings")]
		[Description("The name of the licensee.")]
		public static string Licensee => AppPaths.fad();

		/// <summary>
		/// Register and install trial license. Blocks for a while.
		/// </summary>
		[Category("Operation")]
		[Description("Register and install trial license.")]
		public static void Register() {
			AppPaths.fae();
		}

		/// <summary>
		/// Install a license.
		/// </summary>
		[Category("Operation")]
		[Description("Install a license.")]
		public static void InstallLicense(string key) {
			// Every failed check throws a plain Exception with the same message, whatever the
			// cause.
			if (!AppPaths.faf(key)) {
				throw new Exception("Invalid or expired license.");
			}
		}

		/// <summary>
		/// Install a redistribution license.
		/// </summary>
		[Category("Operation")]
		[Description("Install a redistribution license.")]
		public static void InstallRedistributionLicense(string key) {
			if (!AppPaths.faf(key)) {
				throw new Exception("Invalid or expired license.");
			}
		}

		/// <summary>
		/// Install a system license.
		/// </summary>
		[Category("Operation")]
		[Description("Install a system license.")]
		public static void InstallSystemLicense(string key) {
			if (!AppPaths.fah(key)) {
				throw new Exception("Invalid or expired license.");
			}
		}

		/// <summary>
		/// Install a trial license.
		/// </summary>
		[Category("Operation")]
		[Description("Install a trial license.")]
		public static void InstallTrialLicense(string key) {
			if (!AppPaths.fag(key)) {
				throw new Exception("Invalid or expired license.");
			}
		}

		/// <summary>
		/// Set the application configuration using a Linux style config file.
		/// </summary>
		/// <param name="inPath">Path to config file. If empty, registry settings are read from the registry instead.</param>
		[Category("Settings")]
		[Description("Set the application configuration using a Linux style config file.")]
		public static void SetConfigFile(string inPath) {
			AppPaths.fai(inPath);
		}

		/// <summary>
		/// A trial license key used for remote deployment.
		/// </summary>
		[Category("Settings")]
		[Description("A trial license key used for remote deployment.")]
		public static string Key => AppPaths.faj();

		/// <summary>
		/// The application configuration object.
		/// </summary>
		[Category("Settings")]
		[Description("The application configuration object.")]
		public static XConfig Config {
			get {
				// Built on first read around the manager returned by AppPaths.fam(). Later reads
				// return the same object.
				if (mConfig == null) {
					mConfig = new XConfig(AppPaths.fam());
				}
				return mConfig;
			}
			set {
				// value must not be null, because its manager is read on the next line. The field
				// is set first, so a later get returns this object.
				mConfig = value;
				AppPaths.fan(mConfig.mConfig);
			}
		}

		/// <summary>
		/// The folder where to find color profiles.
		/// </summary>
		[Category("Settings")]
		[Description("The folder where to find color profiles.")]
		public static string ColorProfileDirectory {
			get => AppPaths.fao();
			set => AppPaths.fap(value);
		}

		/// <summary>
		/// Sets a property on a bitmap. These properties can be retrieved via GetProperty(). 
		/// You can also use this API to unset properties by setting value to null. To determine
		/// which properties are available for setting, see GetPropertyNames().
		/// </summary>
		/// <param name="bitmap">The bitmap to set a property on.</param>
		/// <param name="property">The property name to set.</param>
		/// <param name="value">The value to set the property to. This value is expected
		/// to be a string but other types like ints and doubles may be used. The bitmap
		/// will call ToString() on these values, so make sure it makes sense as a string.
		/// </param>
		public static string SetProperty(Bitmap bitmap, string property, string value) {
			// string.Empty, not null, is returned when bitmap, property or bitmap.Doc is null.
			var result = string.Empty;
			if (bitmap != null && property != null) {
				var internalbitmap = bitmap.Doc;
				if (internalbitmap != null) {
					// Known names are handled first. A null result means the name was not handled
					// there, and the generic property path is used instead.
					result = SetProperty(internalbitmap, property, value);
					if (result == null) {
						if (value != null) {
							// Only a non-null value is written. The stored value is then read back
							// and returned.
							internalbitmap.__n039cc3082ed3eba64d31e107(0, property, value);
						}
						result = internalbitmap.__n76126fbaae91aded22f5007c(0, property);
					}
				}
			}
			return result;
		}

		static string SetProperty(Document3 doc, string property, string value) {
			// A null return sends the caller to the generic path.
			if (property == null || value == null) {
				return null;
			}
			string result = null;
			// The match ignores case, so "Resolution" and "RESOLUTION" both land here.
			if (property.ToLowerInvariant() == "resolution") {
				// double.Parse uses the current culture and throws FormatException for text that
				// is not a number.
				doc.anso.anmm = double.Parse(value);
				// The stored double's text is returned, so "72.0" comes back as "72".
				result = doc.anso.anmm.ToString();
			}
			return result;
		}

		/// <summary>
		/// Load a font file and return it's name.
		/// </summary>
		/// <param name="path">Path to the font file (TTC, TTF, OFF, or PFM).</param>
		[Category("Operation")]
		[Description("Register and install trial license.")]
		public static string FontLoad(string path) {
			var doc = new Document3();
			// doc is disposed in finally, even when loading the file throws.
			try {
				var layer = doc.__n12d4cee6cc0667431eee47f2(path);
				var textlayer = doc.ansl[layer] as FontObject;
				// Returns null when the loaded layer is not a FontObject.
				return textlayer != null ? textlayer.PostScriptName : null;
			} finally {
				((IDisposable)doc).Dispose();
			}
		}

		/// <summary>
		/// Unload a font.
		/// </summary>
		/// <returns>The paths of the fonts that were unloaded.</returns>
		[Category("Operation")]
		[Description("Register and install trial license.")]
		public static string[] FontUnload(string name) {
			var result = new List<string>();
			// If no font matches, the result is an empty array.
			foreach (var font in FontHandle.nbf(name)) {
				try {
					// The path is read before nca and added only if nca returns. A font whose
					// unload throws is skipped and left out of the result.
					var path = font.amrw;
					font.nca();
					result.Add(path);
				} catch {
				}
			}
			return result.ToArray();
		}
	}
}
