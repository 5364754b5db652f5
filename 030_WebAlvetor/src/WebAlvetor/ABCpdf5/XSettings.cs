using System; using System.IO; using System.Security.Cryptography; using System.Collections;
#if MAC_MONO_13_STORE
using System.Drawing.Imaging;
#elif !MAC_STORE && !IOS_STORE
using System.Drawing.Imaging;
using System.Drawing.Printing;
#endif
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
using System.Drawing.Design;
using System.ComponentModel.Design;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Windows.Forms.Design;
#endif
#if !MAC_MONO_13_STORE && !MAC_STORE && !IOS_STORE && !ANDROID_STORE
#endif
using System.ComponentModel;
using System.Resources;
using Microsoft.Win32.SafeHandles;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf5 { // start of the main ABCPDF namespace

	// --------------------------------------------------------------------------
	// -- ABCPDF settings class
	
	///<summary>
	///XSettings Class.
	///</summary>
	#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Category("Component"), System.ComponentModel.Description("XSettings Class.")]
	#endif
	internal class XSettings {
		internal XSettings() {}

		/// <summary>
		/// The current license for the software.
		/// </summary>
	#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The current license for the software.")]
	#endif
		public static string License {
			get {
				return NSettings.get_License();
			}
			set {
				NSettings.put_License(value);
			}
		}

		///<summary>
		///Whether to log errors in the Application Event Log.
		///</summary>
	#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
		[System.ComponentModel.Description("Whether to log errors in the Application Event Log."), System.ComponentModel.Category("Settings")]
	#endif
		public static bool LogErrors {
			get {
				return NSettings.LogErrors;
			}
			set {
				NSettings.LogErrors = value;
			}
		}

		///<summary>
		///The software version.
		///</summary>
	#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
		[System.ComponentModel.Description("The software version."), System.ComponentModel.Category("Settings")]
	#endif
		public static int Version {
			get {
				try {
					return NSettings.Version;
				}
				catch (System.EntryPointNotFoundException) {
				}
				try {
					bool log = NSettings.LogErrors; // dummy read to see if error is version
					return 2000; // arbitrary 2.0.0 version number
				}
				catch (System.EntryPointNotFoundException) {
				}
				return 0;
			}
		}

		/// <summary>
		/// Register and install trial license.
		/// </summary>
	#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
		[System.ComponentModel.Description("Register and install trial license."), System.ComponentModel.Category("Settings")]
	#endif
		public static void Register() {
			NSettings.Register();
		}

		/// <summary>
		/// A trial license key used for remote deployment.
		/// </summary>
	#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
		[System.ComponentModel.Description("A trial license key used for remote deployment."), System.ComponentModel.Category("Settings")]
	#endif
		public static string Key {
			get {
				return NSettings.get_Key();
			}
		}

	} // eo XSettings

} // eo ABCPDF namespace
