using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace WebAlvetor.ImageGlue9;

/// <summary>
/// Allows to control install information, settings, and recording of operations.
/// </summary>
[Category( "Component" )]
[Description( "ImageGlue Settings." )]
public static partial class XSettings
{
	/// <summary>
	/// Null until Config is first read or set. The getter then creates it from AppEnvironment's
	/// configuration.
	/// </summary>
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	static XConfig mConfig = null;

	/// <summary>
	/// Logs a message to the Event Log.
	/// </summary>
	/// <param name="text">The message to log.</param>
	[Description( "Logs a message to the Event Log." )]
	public static void Log( string text ) => AppEnvironment.WriteEventLog( text );

	/// <summary>
	/// Whether to log errors.
	/// </summary>
	[Category( "Settings" )]
	[Description( "Whether to log errors." )]
	public static bool LogErrors
	{
		get
		{
			return AppEnvironment.IsDebug();
		}
		set
		{
			AppEnvironment.SetDebug( value );
		}
	}
	/// <summary>
	/// The current assembly.
	/// </summary>
	[Category( "Settings" )]
	[Description( "The current assembly." )]
	public static Assembly Assembly => Assembly.GetExecutingAssembly();

	/// <summary>
	/// The ImageGlue version.
	/// </summary>
	[Category( "Settings" )]
	[Description( "The ImageGlue version." )]
	public static int Version => AppEnvironment.GetLastError();

	internal static string LibicuStatus => AppEnvironment.GetProductName();

	/// <summary>
	/// The QuickTime version.
	/// </summary>
	[Category( "Settings" )]
	[Description( "The QuickTime version." )]
	public static string QuickTime => AppEnvironment.GetCompanyName();

	/// <summary>
	/// The graphics exporters available.
	/// </summary>
	[Category( "Settings" )]
	[Description( "The graphics exporters available." )]
	internal static IList<string> GraphicsExporters => AppEnvironment.GetKnownNames();

	/// <summary>
	/// The names of all available fonts.
	/// </summary>
	[Category( "Settings" )]
	[Description( "The names of all available fonts." )]
	public static IList<string> Fonts => AppEnvironment.GetFeatureNames();

	/// <summary>
	/// The license description.
	/// </summary>
	[Category( "Settings" )]
	[Description( "The license description." )]
	public static string LicenseDescription => AppEnvironment.GetStatusText();

	/// <summary>
	/// The name of the licensee.
	/// </summary>
	[Category( "Settings" )]
	[Description( "The name of the licensee." )]
	public static string Licensee => AppEnvironment.GetStatusDetail();

	/// <summary>
	/// Register and install trial license.
	/// </summary>
	[Category( "Operation" )]
	[Description( "Register and install trial license." )]
	public static void Register() => AppEnvironment.Reset();

	/// <summary>
	/// Install a license.
	/// </summary>
	[Category( "Operation" )]
	[Description( "Install a license." )]
	public static void InstallLicense( string key )
	{
		// Each install method only runs its check and throws a plain Exception when the check
		// fails. Nothing more is done here on success.
		if ( !AppEnvironment.CheckPermission( key ) ) throw new Exception( "You don't have a valid license." );
	}

	/// <summary>
	/// Install a redistribution license.
	/// </summary>
	[Category( "Operation" )]
	[Description( "Install a redistribution license." )]
	public static void InstallRedistributionLicense( string key )
	{
		if ( !AppEnvironment.CheckPermission( key ) ) throw new Exception( "You don't have a valid license." );
	}

	/// <summary>
	/// Install a system license.
	/// </summary>
	[Category( "Operation" )]
	[Description( "Install a system license." )]
	public static void InstallSystemLicense( string key )
	{
		if ( !AppEnvironment.CheckAccess( key ) ) throw new Exception( "You don't have a valid license." );
	}

	/// <summary>
	/// Install a trial license.
	/// </summary>
	[Category( "Operation" )]
	[Description( "Install a trial license." )]
	public static void InstallTrialLicense( string key )
	{
		if ( !AppEnvironment.CheckFeature( key ) ) throw new Exception( "You don't have a valid license." );
	}

	/// <summary>
	/// A trial license key used for remote deployment.
	/// </summary>
	[Category( "Settings" )]
	[Description( "A trial license key used for remote deployment." )]
	public static string Key => AppEnvironment.GetHostName();

	/// <summary>
	/// Set the application configuration using a Linux style config file.
	/// </summary>
	[Category( "Settings" )]
	[Description( "Set the application configuration using a Linux style config file." )]
	public static void SetConfigFile( string inPath )
	{
		AppEnvironment.SetValue( inPath );
	}

	/// <summary>
	/// The application configuration object.
	/// </summary>
	[Category( "Settings" )]
	[Description( "The application configuration object." )]
	public static XConfig Config
	{
		get
		{
			// A configuration assigned through the setter is returned as is. Otherwise one is
			// created on the first read and reused after that.
			if ( mConfig == null ) mConfig = new XConfig( AppEnvironment.GetConfiguration() );
			return mConfig;
		}
		set
		{
			// mConfig is assigned before its store is handed to AppEnvironment. A null value
			// therefore throws NullReferenceException on the next line with mConfig already
			// cleared, and the next read creates a fresh configuration.
			mConfig = value;
			AppEnvironment.SetConfiguration( mConfig.mConfig );
		}
	}

	/// <summary>
	/// The folder where to find color profiles.
	/// </summary>
	[Category( "Settings" )]
	[Description( "The folder where to find color profiles." )]
	public static string ColorProfileDirectory
	{
		get
		{
			return AppEnvironment.GetStorePath();
		}
		set
		{
			AppEnvironment.SetStorePath( value );
		}
	}

	/// <summary>
	/// Returns the value for specified bitmap property. Use null or an empty value to read a property. Some settings are applied immediately after calling this method even without
	/// saving the embedded metadata.
	/// </summary>
	public static string SetProperty( Bitmap bitmap, string property, string value ) {
		// An empty string is returned when the bitmap, the property name or the bitmap's Doc is
		// null.
		string r = string.Empty;
		if ( bitmap != null && property != null ) {
			var doc = bitmap.Doc;
			if ( doc != null ) {
				r = SetProperty( doc, property, value );
				// A null result means the helper did not handle the property, or the value was
				// null. A non-null value is then stored at index 0, and the saved value is read
				// back in either case, so passing a null value only reads.
				if ( r == null ) {
					if ( value != null ) doc.SetInfo( 0, property, value );
					r = doc.GetInfo( 0, property );
				}
			}
		}
		return r;
	}
	static string SetProperty( Document2 doc, string property, string value ) {
		// Only the names in the switch are handled, and they are matched case-insensitively. Any
		// other name returns null, so the caller falls back to the generic store.
		if ( property == null || value == null ) return null;
		string r = null;
		switch ( property.ToLowerInvariant() ) {
			case "rfiles_jpg_progressive":
				// double.Parse uses the current culture and throws FormatException on non-numeric
				// text, which is not caught here. The returned text is formatted with the same
				// culture.
				doc.PdfOptionsProperty.FolderAutoJPEGQuality = double.Parse( value );
				r = doc.PdfOptionsProperty.FolderAutoJPEGQuality.ToString();
				break;
		}
		return r;
	}
	/// <summary>
	/// Loads a font from the specified file and returns its PostScript name.
	/// </summary>
	[Category( "Operation" )]
	[Description( "Register and install trial license." )]
	public static string FontLoad( string path ) {
		// The temporary document is disposed on return. Null is returned when the added entry is
		// not a FontObject.
		using ( var doc = new Document2() ) {
			var n = doc.AddFont( path );
			return ( doc.IndirectObjectStore[ n ] as FontObject )?.PostScriptName;
		}
	}

	/// <summary>
	/// Unloads the installed fonts with the specified name and returns the names of the fonts released.
	/// </summary>
	[Category( "Operation" )]
	[Description( "Register and install trial license." )]
	public static string[] FontUnload( string name ) {
		var r = new List<string>();
		foreach ( var f in InstalledFont.FindByName( name ) ) {
			try {
				// The name is read before Release so it can still be reported. A font whose name
				// read or release throws is skipped and left out of the result, and the result is
				// empty when nothing matches.
				string n = f.FullName;
				f.Release();
				r.Add( n );
			} catch { }
		}
		return r.ToArray();
	}
}
