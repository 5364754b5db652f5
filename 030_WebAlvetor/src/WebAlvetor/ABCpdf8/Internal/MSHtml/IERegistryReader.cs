using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf8.Internal.MSHtml
{
	/// <summary>
	/// Working with relevant IE registry settings that are part of runtime detection for the
	/// correct browser version.
	/// </summary>
	internal class IERegistryReader
	{
		/// <summary>
		/// Return the base path to emulation version key.
		/// </summary>
		public const string kFeatureControl = @"Software\Microsoft\Internet Explorer\Main\FeatureControl";

		string _pfn;

		/// <summary>
		/// Will return the file name of the binary calling this dll.
		/// </summary>
		string ProcessFileName
		{
			get
			{
				if (_pfn == null)
				{
					// Cached after the first read; a failure here ends in the caller's catch,
					// which returns null.
					_pfn = System.IO.Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
				}
				return _pfn;
			}
		}

		/// <summary>
		/// Detect whether HKEY_LOCAL_MACHINE only checks should be observed.
		/// </summary>
		public static bool IsHklmOnly
		{
			get
			{
				try
				{
					// If the policy key is missing, the read fails inside the try and the result
					// is false.
					using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Policies\Microsoft\Windows\CurrentVersion\Internet Settings"))
					{
						var value = TryReadImpl(key, new[] { "Security_HKLM_only" }, RegistryValueKind.DWord);
						if (value == null) return false;
						return ((int)value) != 0;
					}
				}
				catch (Exception)
				{
					return false;
				}
			}
		}

		public int? TryReadDword(string settingName)
		{
			try
			{
				// The current user is checked before the local machine, so a user value hides a
				// machine value for the same setting.
				foreach (var root in new[] { Registry.CurrentUser, Registry.LocalMachine })
				{
					using (var key = root.OpenSubKey(kFeatureControl + @"\" + settingName))
					{
						if (key == null) continue;
						// Names are tried in order, so a DWORD under "*" wins over one under this
						// process's file name.
						var value = TryReadImpl(key, new[] { "*", ProcessFileName }, RegistryValueKind.DWord);
						if (value != null) return ((int)value);
					}
				}
				return null;
			}
			catch (Exception)
			{
				return null;
			}
		}

		static object TryReadImpl(RegistryKey subkey, IEnumerable<string> names, RegistryValueKind kindNeeded)
		{
			object retValue = null;
			foreach (var name in names)
			{
				retValue = subkey.GetValue(name);
				// A value of another kind is skipped and the next name is tried rather than ending
				// the search.
				if (retValue != null && subkey.GetValueKind(name) == kindNeeded)
				{
					return retValue;
				}
			}
			return null;
		}
	}
}
