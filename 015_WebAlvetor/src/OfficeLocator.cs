/*
 * Finds installed Office applications through the HKEY_LOCAL_MACHINE registry and caches what it
 * finds for each product. A name is first mapped to an OfficeProduct by comparing it with lists of
 * string table entries, and the product then gives an executable name and a registry key name.
 * FindInstallPath searches versioned subkeys in the process's own registry view, then in the other
 * 32/64-bit view when needed, and records which view answered as an InstallBitness. GetInstallInfo
 * wraps that result in an InstallInfo, which stays in a static array until ClearCache empties it;
 * InstallInfo then builds executable and sub-folder paths from the stored install folder.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Diagnostics;
using Microsoft.Win32;
using WebAlvetor.ImageGlue.Internal;

internal static class OfficeLocator {
	/// <summary>
	/// One slot per OfficeProduct value, indexed by its integer value; a null slot means the
	/// product has not been looked up since the last ClearCache.
	/// </summary>
	private static readonly OfficeLocator.InstallInfo[] cache = new OfficeLocator.InstallInfo[13];
	public static bool IsRecognizedName(String name) {
		return ProductFromName(name) != OfficeProduct.None;
	}
	/// <summary>
	/// The checks run in this order and the first match wins, so a string listed for two products
	/// would resolve to the earlier one; a name matching nothing gives None.
	/// </summary>
	public static OfficeProduct ProductFromName(String name) {
		if (NameMatches(name, 1990642470, 1990204447, 1990204450, 1990204469, 1990204472, 1990204482, 1990204500)) {
			return OfficeProduct.Word;
		}
		if (NameMatches(name, 1990204510, 1990204513, 1990204532, 1990204543, 1990204546, 1990204565, 1990204575)) {
			return OfficeProduct.Excel;
		}
		if (NameMatches(name, 1990204577, 1990204596, 1990204607, 1990204610, 1990204629, 1990204632, 1990204643, 1990204662, 1990204665, 1990202115, 1990202133, 1990202143)) {
			return OfficeProduct.PowerPoint;
		}
		if (NameMatches(name, 1990202145, 1990202155)) {
			return OfficeProduct.Visio;
		}
		if (NameMatches(name, 1990202173)) {
			return OfficeProduct.Project;
		}
		if (NameMatches(name, 1990465564, 1990202183)) {
			return OfficeProduct.Publisher;
		}
		if (NameMatches(name, 1990202196, 1990202206, 1990202208, 1990202218, 1990202236)) {
			return OfficeProduct.Access;
		}
		if (NameMatches(name, 1990202246, 1990202248, 1990202258, 1990202276, 1990202286, 1990202288, 1990202298)) {
			return OfficeProduct.OneNote;
		}
		if (NameMatches(name, 1990202316)) {
			return OfficeProduct.Outlook;
		}
		return OfficeProduct.None;
	}
	private static bool NameMatches(String name, params int[] stringIds) {
		foreach (int id in stringIds) {
			// The == operator compares strings ordinally and case-sensitively, so a name that
			// differs only in letter case does not match.
			if (name == StringTable.GetString(id)) {
				return true;
			}
		}
		return false;
	}
	public static string GetExecutableName(OfficeProduct product) {
		string keyName;
		return GetExecutableName(product, out keyName);
	}
	/// <summary>
	/// Any product without a case here, None included, sets keyName to null and returns null; the
	/// caller uses a null executable name to mean "accept any folder found".
	/// </summary>
	public static string GetExecutableName(OfficeProduct product, out string keyName) {
		switch (product) {
			case OfficeProduct.Word: keyName = StringTable.GetString(1990202326); return StringTable.GetString(1990204708);
			case OfficeProduct.Excel: keyName = StringTable.GetString(1990202329); return StringTable.GetString(1990204726);
			case OfficeProduct.PowerPoint: keyName = StringTable.GetString(1990202349); return StringTable.GetString(1990204742);
			case OfficeProduct.Visio: keyName = StringTable.GetString(1990202366); return StringTable.GetString(1990201869);
			case OfficeProduct.Publisher: keyName = StringTable.GetString(1990201880); return StringTable.GetString(1990201902);
			case OfficeProduct.Project: keyName = StringTable.GetString(1990201912); return StringTable.GetString(1990204753);
			case OfficeProduct.Access: keyName = StringTable.GetString(1990201928); return StringTable.GetString(1990201950);
			case OfficeProduct.OneNote: keyName = StringTable.GetString(1990201960); return StringTable.GetString(1990201980);
			case OfficeProduct.Outlook: keyName = StringTable.GetString(1990201996); return StringTable.GetString(1990202002);
		}
		keyName = null;
		return null;
	}
	public static Version GetVersion(OfficeProduct product) {
		OfficeLocator.InstallInfo info = GetInstallInfo(product);
		if (info != null && info.VersionString != null) {
			return new Version(info.VersionString);
		}
		return null;
	}
	/// <summary>
	/// A 64-bit process gets the 32-bit view and a 32-bit process on a 64-bit OS gets the 64-bit
	/// view; Default means there is no other view to try, as on a 32-bit OS.
	/// </summary>
	private static RegistryView GetAlternateRegistryView() {
		if (IntPtr.Size == 8) {
			return RegistryView.Registry32;
		}
		if (IntPtr.Size == 4 && SecurityContext.Is64BitOperatingSystem()) {
			return RegistryView.Registry64;
		}
		return RegistryView.Default;
	}
	/// <summary>
	/// Tries the process's own view first and the alternate view only when that fails; appPath is
	/// written only when the file is actually found, so a caller's existing value survives a miss.
	/// </summary>
	public static string FindAppPath(string appName, ref string appPath) {
		string result = FindAppPath(RegistryView.Default, appName, ref appPath);
		RegistryView view = result != null ? RegistryView.Default : GetAlternateRegistryView();
		return view != RegistryView.Default ? FindAppPath(view, appName, ref appPath) : result;
	}
	[System.Security.SecuritySafeCritical]
	[System.Security.Permissions.RegistryPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Read = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths")]
	private static string FindAppPath(RegistryView registryView, string appName, ref string appPath) {
		String subkeyName = StringTable.GetString(1990202028) + appName;
		try {
			// Any registry or file-system exception drops to the empty catch, so errors look the
			// same as "not found" and give null.
			using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
			using (RegistryKey subkey = key == null ? null : key.OpenSubKey(subkeyName)) {
				if (subkey != null) {
					String path = subkey.GetValue(StringTable.GetString(1990478729)) as String;
					if (path != null) {
						String fullPath = Path.Combine(path, appName);
						if (FileUtilities.TryFileExists(fullPath)) {
							appPath = fullPath;
							return path;
						}
					}
				}
			}
		}
		catch {}

		return null;
	}
	/// <summary>
	/// Major versions 9, 10 and 11 are rejected before any file check; for other versions it is
	/// enough that any single sub path contains both required files.
	/// </summary>
	public static bool HasRequiredFiles(OfficeProduct product) {
		OfficeLocator.InstallInfo info = GetInstallInfo(product);
		if (info.MajorVersion == 11 || info.MajorVersion == 10 || info.MajorVersion == 9) {
			return false;
		}
		int count = info.GetSubPathCount();
		for (int index = 0; index < count; index++) {
			string subPath = info.GetSubPath(index);
			if (subPath != null && FileUtilities.TryFileExists(Path.Combine(subPath, StringTable.GetString(1990202087))) && FileUtilities.TryFileExists(Path.Combine(subPath, StringTable.GetString(1990202097)))) {
				return true;
			}
		}
		return false;
	}
	internal static InstallInfo GetInstallInfo(OfficeProduct product) {
		// Products outside the cache's range return null rather than throwing.
		if ((int)product < 0 || (int)product >= cache.Length) {
			return null;
		}
		InstallInfo info = cache[(int)product];
		// A lookup that finds nothing is still cached as an InstallInfo with a null InstallPath,
		// so later calls skip the registry until ClearCache; products with no executable name,
		// other than None, are never cached and return null every time.
		if (info == null && (product == OfficeProduct.None || GetExecutableName(product) != null)) {
			string path = null, version;
			int majorVersion;
			InstallBitness bitness;
			info = new InstallInfo(FindInstallPath(product, ref path, out version, out majorVersion, out bitness), version, majorVersion, bitness, product);
			cache[(int)product] = info;
		}
		return info;
	}
	public static void ClearCache() {
		Array.Clear(cache, 0, cache.Length);
	}
	/// <summary>
	/// Goes straight to the registry each time and does not read or fill the cache.
	/// </summary>
	public static bool IsInstalled(OfficeProduct product) {
		String exePath = null;
		return FindInstallPath(product, ref exePath) != null;
	}
	public static String FindInstallPath(OfficeProduct product, ref String exePath) {
		String version;
		Int32 majorVersion;
		InstallBitness bitness;
		String result = FindInstallPath(product, ref exePath, out version, out majorVersion, out bitness);
		return result;
	}
	/// <summary>
	/// The loop runs at most twice: once with the product's own key name and, if that finds no
	/// folder, once more with keyName set to null, which switches to the fallback key from the
	/// string table.
	/// </summary>
	private static String FindInstallPath(OfficeProduct product, ref String exePath, out String version, out Int32 majorVersion, out InstallBitness bitness) {
		String keyName;
		String exeName = GetExecutableName(product, out keyName);
		version = null;
		majorVersion = 0;
		String originalExePath = exePath;
		String result;
		while (true) {
			result = FindInstallPath(RegistryView.Default, keyName ?? StringTable.GetString(1990201603), exeName, ref exePath, ref version, ref majorVersion);
			// exePath gets a new reference only when the default view found the executable, so
			// stay on the default view in that case or when a folder was found and there was no
			// executable to look for.
			RegistryView view = !ReferenceEquals(exePath, originalExePath) || (result != null && exeName == null) ? RegistryView.Default : GetAlternateRegistryView();
			if (view != RegistryView.Default) {
				String alternateResult = FindInstallPath(view, keyName ?? StringTable.GetString(1990201603), exeName, ref exePath, ref version, ref majorVersion);
				// The alternate view wins when it found a folder and either the default view found
				// nothing or the alternate view found the executable; otherwise the default result
				// stands and the loop carries on.
				if (alternateResult != null && (result == null || !ReferenceEquals(exePath, originalExePath))) {
					bitness = view == RegistryView.Registry32 ? InstallBitness.X86 : InstallBitness.X64;
					return alternateResult;
				}
			}

			if (result != null || keyName == null) {
				break;
			}
			keyName = null;
		}

		// Native here means the answer came from the process's own view, or nothing was found at
		// all.
		bitness = InstallBitness.Native;
		return result;
	}
	[System.Security.SecuritySafeCritical]
	[System.Security.Permissions.RegistryPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Read = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Office")]
	private static string FindInstallPath(RegistryView registryView, String keyName, string targetFilename, ref String exePath, ref String version, ref Int32 majorVersion) {
		String result = null;
		// The two arrays are parallel and ordered from newest to oldest, so versions[i] reports
		// majorVersions[i].
		String [] versions = new String [] { StringTable.GetString(1990201616), StringTable.GetString(1990201627), StringTable.GetString(1990201646), StringTable.GetString(1990201649), StringTable.GetString(1990201668), StringTable.GetString(1990201679), StringTable.GetString(1990201682) };
		Int32[] majorVersions = new Int32[] { 16, 15, 14, 12, 11, 10, 9 };
		for (int index = 0; index < versions.Length; index++) {
			String subkeyName = StringTable.GetString(1990201700) + versions[index] + StringTable.GetString(1990212534) + keyName + StringTable.GetString(1990201733);
			try {
				using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
				using (RegistryKey subkey = key == null ? null : key.OpenSubKey(subkeyName)) {
					if (subkey == null) {
						continue;
					}
					String path = subkey.GetValue(StringTable.GetString(1990478729)) as String;
					if (path == null) {
						continue;
					}
					String fullPath = null;
					// When targetFilename is null, fullPath stays null and the first folder found
					// is accepted, so exePath is set to null.
					if (targetFilename == null || FileUtilities.TryFileExists(fullPath = Path.Combine(path, targetFilename))) {
						exePath = fullPath;
						version = versions[index];
						majorVersion = majorVersions[index];
						return path;
					}
					// Only the first folder without the executable is kept, which is the newest
					// version. For example, if the first entry's key exists but lacks the file and
					// the third entry's folder has it, the method returns the third folder with
					// major version 14; if no folder has it, it returns the first with 16.
					if (result == null) {
						version = versions[index];
						majorVersion = majorVersions[index];
						result = path;
					}
				}
			}
			catch {
			}
		}
		return result;
	}
	internal sealed class InstallInfo {
		public readonly String InstallPath;
		public readonly String VersionString;
		public readonly Int32 MajorVersion;
		public readonly InstallBitness Bitness;
		private String[] subPaths;
		public FileVersionInfo FileVersion;
		public InstallInfo(String installPath, String versionString, Int32 majorVersion, InstallBitness bitness, OfficeProduct product) {
			InstallPath = installPath;
			VersionString = versionString;
			MajorVersion = majorVersion;
			Bitness = bitness;
			try {
				// Path.Combine throws on a null InstallPath or a null executable name (as for
				// None); the empty catch absorbs this and leaves FileVersion null.
				string foundName = Path.Combine(InstallPath, OfficeLocator.GetExecutableName(product));
				if (File.Exists(foundName)) {
					FileVersion = FileVersionInfo.GetVersionInfo(foundName);
				}
			} catch {}
		}
		/// <summary>
		/// Uses the same string as Word's executable name in GetExecutableName, whatever product
		/// this info was built for; the next three methods do the same with Excel's, PowerPoint's
		/// and Project's names.
		/// </summary>
		public String GetExecutablePath() {
			if (InstallPath == null) {
				throw IGException.Create(StringTable.GetString(1990205163));
			}
			return Path.Combine(InstallPath, StringTable.GetString(1990204708));
		}
		public String GetAltExecutablePath() {
			if (InstallPath == null) {
				throw IGException.Create(StringTable.GetString(1990205163));
			}
			return Path.Combine(InstallPath, StringTable.GetString(1990204726));
		}
		public String GetThirdExecutablePath() {
			if (InstallPath == null) {
				throw IGException.Create(StringTable.GetString(1990205163));
			}
			return Path.Combine(InstallPath, StringTable.GetString(1990204742));
		}
		public String GetFourthExecutablePath() {
			if (InstallPath == null) {
				throw IGException.Create(StringTable.GetString(1990205163));
			}
			return Path.Combine(InstallPath, StringTable.GetString(1990204753));
		}
		public Int32 GetSubPathCount() {
			if (MajorVersion >= 15) {
				// Office 2013 and later.
				return 2;
			}
			return 1;
		}
		/// <summary>
		/// Results are cached in subPaths: a null array means nothing has been computed, an empty
		/// array means no index has a sub path, a null element is not yet computed, and an
		/// empty-string element is a computed miss.
		/// </summary>
		public String GetSubPath(Int32 index) {
			int count = GetSubPathCount();
			if (index < 0 || index >= count) {
				return null;
			}
			if (subPaths != null) {
				if (index >= subPaths.Length) {
					return null;
				}
				if (subPaths[index] != null) {
					return subPaths[index].Length > 0 ? subPaths[index] : null;
				}
			}
			if (InstallPath == null) {
				subPaths = new String[0];
				return null;
			}
			String folderName, filenameMatch;
			// For an InstallPath of A\B\C this gives A\B and folderName B; with a trailing
			// separator, A\B\C\ gives A\B\C and folderName C.
			string originalModuleDirectory = Path.GetDirectoryName(InstallPath);
			folderName = Path.GetFileName(originalModuleDirectory);
			// If the parent folder name lacks the expected prefix, an empty array is stored, which
			// also discards any sub path already cached for the other index.
			if (folderName == null || !folderName.StartsWith(StringTable.GetString(1990204769), StringComparison.OrdinalIgnoreCase)) {
				subPaths = new String[0];
				return null;
			}
			if (MajorVersion >= 15 && index <= 0) {
				// The first string is used when the install came from the 32-bit view, or from the
				// native view in a 32-bit process; otherwise the second string is used.
				filenameMatch = (Bitness == InstallBitness.X86 || (Bitness != InstallBitness.X64 && IntPtr.Size == 4)) ? StringTable.GetString(1990204810) : StringTable.GetString(1990204790);
				filenameMatch = Path.Combine(Path.GetDirectoryName(originalModuleDirectory), StringTable.GetString(1990204846) + Path.DirectorySeparatorChar + filenameMatch);
			} else {
				filenameMatch = StringTable.GetString(1990204848);
				switch (Bitness) {
					case InstallBitness.X86:
						filenameMatch = StringTable.GetString(1990204873);
						break;
					case InstallBitness.X64:
						filenameMatch = StringTable.GetString(1990204911);
						break;
				}
				// When expansion fails, only this index is marked as a miss if there are two sub
				// paths; with a single sub path the whole array is emptied.
				filenameMatch = NativeMemory.ExpandFolder(filenameMatch);
				if (filenameMatch == null) {
					if (count <= 1) {
						subPaths = new String[0];
					} else {
						if (subPaths == null) {
							subPaths = new String[count];
						}
						subPaths[index] = String.Empty;
					}
					return null;
				}
			}

			if (subPaths == null) {
				subPaths = new String[count];
			}
			// Each found sub path ends with a fixed segment followed by the install folder's
			// parent name taken above.
			subPaths[index] = Path.Combine(filenameMatch, Path.Combine(StringTable.GetString(1990204416), folderName));
			return subPaths[index];
		}
	}
}
