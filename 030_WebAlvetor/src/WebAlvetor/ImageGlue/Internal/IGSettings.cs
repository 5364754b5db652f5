using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Diagnostics;
using WebAlvetor.ImageGlue.Internal.Config;
using WebAlvetor.ABCpdf8;

namespace WebAlvetor.ImageGlue.Internal
{
	#region IGSettings class
	/// <summary>
	/// Represents settings used by ImageGlue.
	/// </summary>
	internal static class IGSettings
	{
		#region Accessors
		#region Register() method
		/// <summary>
		/// Register an ImageGlue(tm) license.
		/// </summary>
		public static void Register()
		{
			XSettings.Register();
		}
		#endregion
		#region InstallRedistributionLicense() method
		/// <summary>
		/// Register an ImageGlue(tm) redistribution license.
		/// </summary>
		public static bool InstallRedistributionLicense(string inKey)
		{
			return XSettings.InstallRedistributionLicense(inKey);
		}
		#endregion
		#region InstallTrialLicense() method
		/// <summary>
		/// Register an ImageGlue(tm) trial license.
		/// </summary>
		public static bool InstallTrialLicense(string inKey)
		{
			return XSettings.InstallTrialLicense(inKey);
		}
		#endregion
		#region InstallSystemLicense() method
		/// <summary>
		/// Register an ImageGlue(tm) system license.
		/// </summary>
		public static bool InstallSystemLicense(string inKey)
		{
			return XSettings.InstallSystemLicense(inKey);
		}
		#endregion
		#region Key property
		/// <summary>
		/// Attempt to provide some information about the license.
		/// </summary>
		/// <remarks>
		/// This method is subject to change without notice. For the most reliable
		/// test of license status (for example, to test if it is expired, or if the
		/// server has requested a new key) please use the method <see cref="LicenseType"/>.
		/// </remarks>
		public static string Key
		{
			get { return XSettings.Key; }
		}
		#endregion
		#region LicenseType property
		/// <summary>
		/// Return the license type.
		/// </summary>
		/// <remarks>
		/// This method is subject to change without notice. It is the only way to test if
		/// a previous license has expired, and if a new key is required.
		/// </remarks>
		public static LicenseType LicenseType
		{
			get { return (LicenseType) XSettings.LicenseType; }
		}
		#endregion
		#region LicenseIsPro
		/// <summary>
		/// Return true if the license type is an ImageGlue Professional license (or is a trial session).
		/// </summary>
		/// <remarks>
		/// This method may be subject to change without notice. It is the only way to test if
		/// a previous license has expired, and if a new key is required.
		/// </remarks>
		public static bool LicenseIsPro
		{
			// A time-period licence counts as professional, so trial sessions get the professional
			// features.
			get { 
				return LicenseType == LicenseType.Professional || LicenseType == LicenseType.TimePeriod;
			}
		}
		#endregion
		#region Config property
		/// <summary>
		/// Gets or sets the IGConfig configuration.
		/// </summary>
		public static IGConfig Config
		{
			get 
			{
				// The configuration is created lazily on first read, from the registry default
				// file if one is recorded; a set can replace it, and null makes the next get build
				// a new one.
				lock (mLock)
				{
					if (mConfig == null) mConfig = new IGConfig(true);
					return mConfig;
				}
			}
			set 
			{
				lock (mLock)
				{
					mConfig = value;
				}
			}
		}
		#endregion
		#region ColorProfileDirectory property
		/// <summary>
		/// Gets or sets color profile directory.
		/// </summary>
		public static string ColorProfileDirectory
		{
			get 
			{
				lock (mLock)
				{
					return XSettings.ColorProfileDirectory;
				}
			}
			set 
			{
				lock (mLock)
				{
					XSettings.ColorProfileDirectory = value;
				}
			}
		}
		#endregion
		#region Log()
		/// <summary>
		/// Writes to the Windows Application event log under the ImageGlue source. This needs
		/// rights to the event log, and an unregistered source may fail to be created, so callers
		/// inside catch blocks can throw again from here.
		/// </summary>
		public static void Log(string inText)
		{
			using (EventLog log = new EventLog())
			{
				log.Log = "Application";
				log.Source = "ImageGlue";
				log.WriteEntry(inText);
				log.Close();
			}
		}
		#endregion
		#region LogErrors property
		/// <summary>
		/// Gets or sets a value indicating whether ImageGlue uses non-standard operation logging.
		/// </summary>
		public static bool LogErrors
		{
			get
			{
				lock (mLock) { return XSettings.LogErrors; }
			}
			set
			{
				lock (mLock) { XSettings.LogErrors = value; }
			}
		}
		#endregion
		#region Version property
		/// <summary>
		/// Gets currently installed ImageGlue version.
		/// </summary>
		public static int Version { get { return XSettings.Version; } }
		#endregion
		#region QuickTime property
		/// <summary>
		/// Gets currently installed QuickTime version.
		/// </summary>
		public static string QuickTime
		{
			get
			{ 
				lock (mLock) { return XSettings.QuickTimeVersion; }
			}
		}
		#endregion
		#region GraphicsExporters property
		/// <summary>
		/// Gets the Microsoft GDI GraphicsExporters present on this system.
		/// </summary>
		public static IList<String> GraphicsExporters
		{
			get 
			{
				// Wraps the engine's array without copying; the lock covers only the wrapping.
				lock (mLock) { return Array.AsReadOnly( XRendering.Exporters ); }
			}
		}
		#endregion
		#region Fonts property
		/// <summary>
		/// Cached after the first call; fonts installed later are not seen until the process
		/// restarts.
		/// </summary>
		private static IList<string> mFontNames;
		/// <summary>
		/// Gets the fonts installed on the system.
		/// </summary>
		public static IList<String> Fonts
		{
			get
			{
				lock (mLock)
				{
					// The returned list is read-only and shared by all callers, so it is never
					// copied per call.
					if (mFontNames != null) return mFontNames;
					else
					{
						var names = new List<string>();
						XFont[] fonts = XFont.FindAll();

						foreach (XFont font in fonts)
						{
							names.Add(font.Name);
						}

						mFontNames = names.AsReadOnly();
						return mFontNames;
					}
				}
			}
		}
		#endregion
		#region LicenseDescription property
		/// <summary>
		/// Gets license description. Typically this method should only return phrase "Trial".
		/// </summary>
		public static string LicenseDescription
		{
			get
			{
				lock (mLock) { return XSettings.LicenseDescription; }
			}
		}
		#endregion
        private static IGConfig mConfig = null;
        #endregion
        private static object mLock = new object();
    }
    #endregion
}
