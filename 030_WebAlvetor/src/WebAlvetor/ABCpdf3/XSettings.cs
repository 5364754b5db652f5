/*
 * Exposes process-wide native settings through static members that forward to NSettings; the class
 * holds no state of its own.
 */
namespace WebAlvetor.ABCpdf3
{
	using System;

	using WebAlvetor.ABCpdf4;
	using WebAlvetor.ABCpdf8.Internal;

	/// <summary>
	/// Summary description for XSettings.
	/// </summary>
	[System.ComponentModel.Description("XSettings Class.")]
	[System.ComponentModel.Category("Component")]
	internal class XSettings
	{
		/// <summary>
		/// Set license key.
		/// </summary>
		[System.ComponentModel.Description("The current license for the software.")]
		[System.ComponentModel.Category("Settings")]
		public static string License
		{
			get 
			{
				return NSettings.get_License();
			}
			set
			{
				NSettings.put_License(value);
			}
		}

		/// <summary>
		/// Enable or disable logging of errors
		/// </summary>
		[System.ComponentModel.Description("Whether to log errors in the Application Event Log.")]
		[System.ComponentModel.Category("Settings")]
		public static bool LogErrors
		{
			get
			{
				return NSettings.LogErrors;
			}
			set
			{
				NSettings.LogErrors = value;
			}
		}

		/// <summary>
		/// Get software version number
		/// </summary>
		[System.ComponentModel.Description("The software version.")]
		[System.ComponentModel.Category("Settings")]
		public static int Version
		{
			get
			{
				// Probes the native library for entry points. Its Version entry point is used if
				// present; failing that, 2000 is returned if the LogErrors entry point resolves,
				// and 0 if neither does. Only EntryPointNotFoundException is caught, so other
				// failures propagate.
				try { return NSettings.Version; } catch (EntryPointNotFoundException) {}
				try { bool test = NSettings.LogErrors; return 2000; } catch (EntryPointNotFoundException) {}
				return 0;
			}
		}

		/// <summary>
		/// Register trial version.
		/// </summary>
		[System.ComponentModel.Description("Register and install trial license.")]
		[System.ComponentModel.Category("Settings")]
		public static void Register()
		{
			NSettings.Register();
		}

		/// <summary>
		/// Instances carry no state, since every member of the class is static.
		/// </summary>
		public XSettings()
		{
		}
	}
}
