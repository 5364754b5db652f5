using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using WebAlvetor.ImageGlue9;
using WebAlvetor.IG.Atoms;

namespace WebAlvetor.ImageGlue8
{
/// <summary>
///   General usage service.
/// </summary>
[Category("Component"), Description("ImageGlue Settings.")]
public static class XSettings
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static XConfig mConfig;

	/// <exclude/>
	[Description("Logs a message to the Event Log.")]
	public static void Log(string text)
	{
		AppPaths.Log(text);
	}

	/// <summary>
	///   Whether to log errors.
	/// </summary>
	[Category("Settings"), Description("Whether to log errors.")]
	public static bool LogErrors
	{
		get { return AppPaths.GetLogErrors(); }
		set { AppPaths.SetLogErrors(value); }
	}

	/// <summary>
	///   The current assembly.
	/// </summary>
	[Category("Settings"), Description("The current assembly.")]
	public static Assembly Assembly => Assembly.GetExecutingAssembly();

	/// <summary>
	///   The ImageGlue version.
	/// </summary>
	[Category("Settings"), Description("The ImageGlue version.")]
	public static int Version => AppPaths.GetVersion();

	/// <exclude/>
	internal static string LibicuStatus
	{
		get { return AppPaths.GetLibicuStatus(); }
	}

	/// <summary>
	///   The QuickTime version.
	/// </summary>
	[Category("Settings"), Description("The QuickTime version.")]
	public static string QuickTime
	{
		get { return AppPaths.GetQuickTimeVersion(); }
	}

	/// <exclude/>
	[Category("Settings"), Description("The graphics exporters available.")]
	internal static IList<string> GraphicsExporters
	{
		get { return AppPaths.GetGraphicsExporters(); }
	}

	/// <summary>
	///   The names of all available fonts.
	/// </summary>
	[Category("Settings"), Description("The names of all available fonts.")]
	public static IList<string> Fonts
	{
		get { return AppPaths.GetFonts(); }
	}

	/// <summary>
	///   The license description.
	/// </summary>
	[Category("Settings"), Description("The license description.")]
	public static string LicenseDescription
	{
		get { return AppPaths.GetLicenseDescription(); }
	}

	/// <summary>
	///   The name of the licensee.
	/// </summary>
	[Category("Settings"), Description("The name of the licensee.")]
	public static string Licensee
	{
		get { return AppPaths.GetLicensee(); }
	}

	/// <exclude/>
	[Category("Operation"), Description("Register and install trial license.")]
	public static void Register()
	{
		AppPaths.Register();
	}

	/// <summary>
	///   Install a license.
	/// </summary>
	[Category("Operation"), Description("Install a license.")]
	public static bool InstallLicense(string key)
	{
		return AppPaths.InstallLicense(key);
	}

	/// <exclude/>
	[Category("Operation"), Description("Install a redistribution license.")]
	public static bool InstallRedistributionLicense(string key)
	{
		return AppPaths.InstallLicense(key);
	}

	/// <exclude/>
	[Category("Operation"), Description("Install a system license.")]
	public static bool InstallSystemLicense(string key)
	{
		return AppPaths.InstallSystemLicense(key);
	}

	/// <exclude/>
	[Category("Operation"), Description("Install a trial license.")]
	public static bool InstallTrialLicense(string key)
	{
		return AppPaths.InstallTrialLicense(key);
	}

	/// <summary>
	///   A trial license key used for remote deployment.
	/// </summary>
	[Category("Settings"), Description("A trial license key used for remote deployment.")]
	public static string Key
	{
		get { return AppPaths.GetKey(); }
	}

	/// <summary>
	///   The application configuration object.
	/// </summary>
	[Category("Settings"), Description("The application configuration object.")]
	public static XConfig Config
	{
		get
		{
			if (mConfig == null) {
				// Created lazily from the current AppPaths configuration on first read, then
				// cached, so later reads return the same wrapper until the setter replaces it.
				mConfig = new XConfig(AppPaths.GetConfig());
			}
			return mConfig;
		}
		set
		{
			// The cached wrapper is replaced before its inner configuration is pushed to AppPaths;
			// a null value throws on the second line after mConfig has already been cleared.
			mConfig = value;
			AppPaths.SetConfig(mConfig.mConfig);
		}
	}

	/// <summary>
	///   The folder where to find color profiles.
	/// </summary>
	[Category("Settings"), Description("The folder where to find color profiles.")]
	public static string ColorProfileDirectory
	{
		get { return AppPaths.GetColorProfileDirectory(); }
		set { AppPaths.SetColorProfileDirectory(value); }
	}

	/// <summary>
	///   A lower-level method to set or get a property from image metadata.
	/// </summary>
	/// <param name="bitmap">The bitmap object.</param>
	/// <param name="property">The property name.</param>
	/// <param name="value">Setting this to anything other than null will set the property value.</param>
	/// <returns>The property value.</returns>
	public static string SetProperty(Bitmap bitmap, string property, string value)
	{
		// Returns an empty string, not null, when the bitmap, the property name or the bitmap's
		// document is missing.
		string r = String.Empty;
		if (bitmap != null && property != null) {
			Document3 doc = bitmap.Doc;
			if (doc != null) {
				r = SetProperty(doc, property, value);
				// Null here means the name was not one the private overload handles, so the value
				// falls through to the document's info dictionary for object 0.
				if (r == null) {
					if (value != null) {
						doc.SetInfo(0, property, value);
					}
					// Reading back after the write means the caller gets the stored value, or the
					// current one when value is null.
					r = doc.GetInfo(0, property);
				}
			}
		}
		return r;
	}

	private static string SetProperty(Document3 doc, string property, string value)
	{
		// A null value means read-only, and a read of the special property also lands here, so the
		// caller falls through to GetInfo for it.
		if (property == null || value == null) { return null; }
		string r = null;
		if (property.ToLowerInvariant() == StringTable.Get(1990423810))
		{
			// Double.Parse uses the current culture and throws on text that is not a number; the
			// returned string is the value as stored, not the text passed in.
			doc.Options.Value = Double.Parse(value);
			r = doc.Options.Value.ToString();
		}
		return r;
	}

	/// <exclude/>
	[Category("Operation"), Description("Register and install trial license.")]
	public static string FontLoad(string path)
	{
		// A throwaway document is used only to parse the font file and read its PostScript name;
		// it is disposed before returning.
		using (Document3 doc = new Document3())
		{
			int index = doc.AddFont(path);
			// Returns null when the added object is not a font.
			if (doc.Objects[index] is FontObject) {
				return ((FontObject)doc.Objects[index]).PostScriptName;
			}
		}
		return null;
	}

	/// <exclude/>
	[Category("Operation"), Description("Register and install trial license.")]
	public static string[] FontUnload(string name)
	{
		List<string> r = new List<string>();
		foreach (FontHandle font in FontHandle.Find(name))
		{
			// Each unload is attempted separately so one failure does not stop the rest; only ids
			// that unloaded without throwing are returned.
			try
			{
				string id = font.Id;
				font.Unload();
				r.Add(id);
			}
			catch
			{
			}
		}
		return r.ToArray();
	}
}

} // ns
