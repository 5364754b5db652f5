/*
 * Exposes static settings by passing each read and write through to ABCpdf8.Internal.NSettings, so
 * every instance shares that static state. Version is the only member with its own logic: it
 * probes the calls underneath and falls back when an entry point is missing.
 */
using WebAlvetor.ABCpdf8;
using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf6
{
	[Description("XSettings Class.")]
	[Category("Component")]
	internal class XSettings
	{
		internal XSettings() : base()
		{
		}

		#region Public Properties

		[Description("The current license for the software.")]
		[Category("Settings")]
		public static string License
		{
			get
			{
				return ABCpdf8.Internal.NSettings.License;
			}
			set
			{
				ABCpdf8.Internal.NSettings.License = value;
			}
		}

		[Description("Whether to log errors in the Application Event Log.")]
		[Category("Settings")]
		public static bool LogErrors
		{
			get
			{
				return ABCpdf8.Internal.NSettings.LogErrors;
			}
			set
			{
				ABCpdf8.Internal.NSettings.LogErrors = value;
			}
		}

		[Description("The software version.")]
		[Category("Settings")]
		public static int Version
		{
			get
			{
				// Ask for the version first; a missing entry point falls through to the next probe
				// rather than throwing.
				try
				{
					return ABCpdf8.Internal.NSettings.Version;
				}
				catch (System.EntryPointNotFoundException)
				{
				}
				try
				{
					// This only tests whether the LogErrors entry point exists; the value read is
					// discarded.
					bool temp = ABCpdf8.Internal.NSettings.LogErrors;
					return 2000;
				}
				catch (System.EntryPointNotFoundException)
				{
				}
				// Zero means neither probe found its entry point.
				return 0;
			}
		}

		#endregion Public Properties

		#region Public Methods

		[Description("Register and install trial license.")]
		[Category("Settings")]
		public static void Register()
		{
			ABCpdf8.Internal.NSettings.Register();
		}

		[Description("A trial license key used for remote deployment.")]
		[Category("Settings")]
		public static string Key
		{
			get
			{
				return ABCpdf8.Internal.NSettings.Key;
			}
		}

		#endregion Public Methods
	}
}
