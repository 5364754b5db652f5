/*
 * Identifies installed products from the local machine registry and caches what it finds.
 * ParseProduct maps a name to a ProductKind by first matching group, GetProductName gives each
 * kind its executable file name and registry key name, and the FindInstallPath overloads search
 * version subkeys in the default registry view and, when needed, the other-bitness view.
 * GetInstallInfo stores one OfficeInstallInfo per kind on first request, including not-found
 * results, until ClearInstallCache empties it; OfficeInstallInfo then derives executable and
 * component folders from the install path.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Security.Permissions;
using Microsoft.Win32;
using WebAlvetor.ImageGlue.Internal;

internal static partial class OfficeInstallLocator
{
	/// <summary>
	/// Indexed by the ProductKind value; kinds outside 0 to 12 are never cached.
	/// </summary>
	private static readonly OfficeInstallInfo[] installCache = new OfficeInstallInfo[13];

	public static bool IsKnownProduct(string name)
	{
		return ParseProduct(name) != ProductKind.None;
	}

	public static ProductKind ParseProduct(string name)
	{
		// Groups are tried in order and the first exact, case-sensitive match wins; no match gives
		// None.
		if (MatchesAny(name, -42182136, -42300111, -42300148, -42300133, -42300138, -42300052, -42300038))
		{
			return ProductKind.Product1;
		}
		if (MatchesAny(name, -42300048, -42300081, -42300070, -42300079, -42299988, -42299973, -42299983))
		{
			return ProductKind.Product2;
		}
		if (MatchesAny(name, -42300017, -42300006, -42300015, -42299924, -42299909, -42299914, -42299955, -42299944, -42299945, -42302931, -42302917, -42302927))
		{
			return ProductKind.Product3;
		}
		if (MatchesAny(name, -42302961, -42302971))
		{
			return ProductKind.Product4;
		}
		if (MatchesAny(name, -42302957))
		{
			return ProductKind.Product6;
		}
		if (MatchesAny(name, -42038990, -42302871))
		{
			return ProductKind.Product5;
		}
		if (MatchesAny(name, -42302854, -42302864, -42302898, -42302908, -42302894))
		{
			return ProductKind.Product7;
		}
		if (MatchesAny(name, -42302808, -42302810, -42302788, -42302838, -42302848, -42302818, -42302828))
		{
			return ProductKind.Product8;
		}
		if (MatchesAny(name, -42302750))
		{
			return ProductKind.Product9;
		}
		return ProductKind.None;
	}

	private static bool MatchesAny(string name, params int[] ids)
	{
		foreach (int id in ids)
		{
			// Each candidate is resolved again on every call.
			if (name == ManifestStrings.ResolveString(id))
			{
				return true;
			}
		}
		return false;
	}

	public static string GetProductName(ProductKind kind)
	{
		string registryName;
		return GetProductName(kind, out registryName);
	}

	public static string GetProductName(ProductKind kind, out string registryName)
	{
		// The returned name is the file looked for inside the install folder; registryName is the
		// key segment searched, and both are null for None or unknown kinds.
		switch (kind)
		{
			case ProductKind.Product1:
				registryName = ManifestStrings.ResolveString(-42302728);
				return ManifestStrings.ResolveString(-42300406);
			case ProductKind.Product2:
				registryName = ManifestStrings.ResolveString(-42302729);
				return ManifestStrings.ResolveString(-42300392);
			case ProductKind.Product3:
				registryName = ManifestStrings.ResolveString(-42302781);
				return ManifestStrings.ResolveString(-42300312);
			case ProductKind.Product4:
				registryName = ManifestStrings.ResolveString(-42302768);
				return ManifestStrings.ResolveString(-42302685);
			case ProductKind.Product5:
				registryName = ManifestStrings.ResolveString(-42302666);
				return ManifestStrings.ResolveString(-42302720);
			case ProductKind.Product6:
				registryName = ManifestStrings.ResolveString(-42302698);
				return ManifestStrings.ResolveString(-42300289);
			case ProductKind.Product7:
				registryName = ManifestStrings.ResolveString(-42302618);
				return ManifestStrings.ResolveString(-42302608);
			case ProductKind.Product8:
				registryName = ManifestStrings.ResolveString(-42302650);
				return ManifestStrings.ResolveString(-42302638);
			case ProductKind.Product9:
				registryName = ManifestStrings.ResolveString(-42302558);
				return ManifestStrings.ResolveString(-42302532);
			default:
				registryName = null;
				return null;
		}
	}

	public static Version GetProductVersion(ProductKind kind)
	{
		OfficeInstallInfo info = GetInstallInfo(kind);
		// Null when GetInstallInfo gives nothing or no version was found.
		if (info != null && info.version != null)
		{
			return new Version(info.version);
		}
		return null;
	}

	private static RegistryView GetAlternateRegistryView()
	{
		// A 64-bit process gets the 32-bit view, a 32-bit process on a 64-bit OS gets the 64-bit
		// view, and otherwise Default, which callers treat as no second view to search.
		if (IntPtr.Size != 8)
		{
			if (IntPtr.Size != 4 || !NativeSecurity.Is64BitOperatingSystem())
			{
				return RegistryView.Default;
			}
			return RegistryView.Registry64;
		}
		return RegistryView.Registry32;
	}

	public static string FindAppPath(string exeName, ref string fullPath)
	{
		// The alternate view is searched only when the default view finds nothing, and its result,
		// possibly null, is returned.
		string folder = FindAppPath(RegistryView.Default, exeName, ref fullPath);
		RegistryView view = folder != null ? RegistryView.Default : GetAlternateRegistryView();
		if (view != RegistryView.Default)
		{
			return FindAppPath(view, exeName, ref fullPath);
		}
		return folder;
	}

	[SecuritySafeCritical]
	[RegistryPermission(SecurityAction.Assert, Read = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths")]
	private static string FindAppPath(RegistryView view, string exeName, ref string fullPath)
	{
		// fullPath is written only when the folder holds the executable; a missing key, value or
		// file, or any exception, gives null.
		string subKeyPath = ManifestStrings.ResolveString(-42302590) + exeName;
		try
		{
			using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
			using (RegistryKey appKey = baseKey == null ? null : baseKey.OpenSubKey(subKeyPath))
			{
				if (appKey != null)
				{
					string folder = appKey.GetValue(ManifestStrings.ResolveString(-42018137)) as string;
					if (folder != null)
					{
						string path = Path.Combine(folder, exeName);
						if (FileIO.TryFileExists(path))
						{
							fullPath = path;
							return folder;
						}
					}
				}
			}
		}
		catch
		{
		}
		return null;
	}

	public static bool HasInstalledComponents(ProductKind kind)
	{
		OfficeInstallInfo info = GetInstallInfo(kind);
		// Major versions 9 to 11 always report false; otherwise a component folder counts only
		// when both fixed files exist in it.
		if (info.majorVersion == 11 || info.majorVersion == 10 || info.majorVersion == 9)
		{
			return false;
		}
		for (int i = 0, count = info.GetComponentCount(); i < count; i++)
		{
			string path = info.GetComponentPath(i);
			if (path != null && FileIO.TryFileExists(Path.Combine(path, ManifestStrings.ResolveString(-42302519))) && FileIO.TryFileExists(Path.Combine(path, ManifestStrings.ResolveString(-42302497))))
			{
				return true;
			}
		}
		return false;
	}

	internal static OfficeInstallInfo GetInstallInfo(ProductKind kind)
	{
		// Kinds outside the cache range return null; in-range kinds without a product name other
		// than None also return null and are not cached, while found and not-found results alike
		// are cached until ClearInstallCache.
		if ((int)kind < 0 || (int)kind >= installCache.Length)
		{
			return null;
		}
		OfficeInstallInfo info = installCache[(int)kind];
		if (info == null)
		{
			if (kind == ProductKind.None || GetProductName(kind) != null)
			{
				string executablePath = null;
				string version;
				int majorVersion;
				InstallBitness bitness;
				info = new OfficeInstallInfo(FindInstallPath(kind, ref executablePath, out version, out majorVersion, out bitness), version, majorVersion, bitness, kind);
				installCache[(int)kind] = info;
			}
		}
		return info;
	}

	public static void ClearInstallCache()
	{
		Array.Clear(installCache, 0, installCache.Length);
	}

	public static bool IsInstalled(ProductKind kind)
	{
		// Bypasses the cache and queries the registry on each call.
		string executablePath = null;
		return FindInstallPath(kind, ref executablePath) != null;
	}

	public static string FindInstallPath(ProductKind kind, ref string executablePath)
	{
		string version;
		int majorVersion;
		InstallBitness bitness;
		return FindInstallPath(kind, ref executablePath, out version, out majorVersion, out bitness);
	}

	private static string FindInstallPath(ProductKind kind, ref string executablePath, out string version, out int majorVersion, out InstallBitness bitness)
	{
		string folder;
		string registryName;
		string exeName = GetProductName(kind, out registryName);
		version = null;
		majorVersion = 0;
		RegistryView view;
		string originalPath = executablePath;
		// Runs at most twice: first with the kind's registry name, then, if no folder was found,
		// with the shared fallback name used whenever registryName is null.
		while (true)
		{
			folder = FindInstallPath(RegistryView.Default, registryName ?? ManifestStrings.ResolveString(-42303443), exeName, ref executablePath, ref version, ref majorVersion);
			// The second view is skipped when the default lookup changed executablePath or found a
			// folder with no executable to check; for example a default folder lacking the
			// executable, with executablePath still null, triggers the alternate search.
			view = !ReferenceEquals(executablePath, originalPath) || folder != null && exeName == null ? RegistryView.Default : GetAlternateRegistryView();
			if (view != RegistryView.Default)
			{
				string alternateFolder = FindInstallPath(view, registryName ?? ManifestStrings.ResolveString(-42303443), exeName, ref executablePath, ref version, ref majorVersion);
				// The alternate result wins when it found a folder and either the default found
				// nothing or the alternate lookup set the executable path, and the bitness then
				// reflects that view.
				if (alternateFolder != null && (folder == null || !ReferenceEquals(executablePath, originalPath)))
				{
					bitness = view == RegistryView.Registry32 ? InstallBitness.X86 : InstallBitness.X64;
					return alternateFolder;
				}
			}
			if (folder != null || registryName == null)
			{
				break;
			}
			registryName = null;
		}
		// Results from the default view report Default bitness.
		bitness = InstallBitness.Default;
		return folder;
	}

	[SecuritySafeCritical]
	[RegistryPermission(SecurityAction.Assert, Read = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Office")]
	private static string FindInstallPath(RegistryView view, string registryName, string exeName, ref string executablePath, ref string version, ref int majorVersion)
	{
		string[] versions = new string[]
		{
			ManifestStrings.ResolveString(-42303426),
			ManifestStrings.ResolveString(-42303435),
			ManifestStrings.ResolveString(-42303488),
			ManifestStrings.ResolveString(-42303457),
			ManifestStrings.ResolveString(-42303382),
			ManifestStrings.ResolveString(-42303391),
			ManifestStrings.ResolveString(-42303364)
		};
		// Parallel to versions: the first version string pairs with 16, the last with 9, so newer
		// versions are searched first.
		int[] majorVersions = new int[] { 16, 15, 14, 12, 11, 10, 9 };
		string fallback = null;
		for (int index = 0; index < versions.Length; index++)
		{
			string subKeyPath = ManifestStrings.ResolveString(-42303414) + versions[index] + ManifestStrings.ResolveString(-42292584) + registryName + ManifestStrings.ResolveString(-42303317);
			// Exceptions for one version are swallowed and the next version is tried.
			try
			{
				using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
				using (RegistryKey productKey = baseKey == null ? null : baseKey.OpenSubKey(subKeyPath))
				{
					if (productKey == null)
					{
						continue;
					}
					string folder = productKey.GetValue(ManifestStrings.ResolveString(-42018137)) as string;
					if (folder == null)
					{
						continue;
					}
					string path = null;
					// A folder holding the executable, or any folder when exeName is null, returns
					// at once; executablePath is then the full path or null.
					if (exeName == null || FileIO.TryFileExists(path = Path.Combine(folder, exeName)))
					{
						executablePath = path;
						version = versions[index];
						majorVersion = majorVersions[index];
						return folder;
					}
					// Only the first folder lacking the executable is kept as fallback, with its
					// version; executablePath is reset to null for it.
					if (fallback == null)
					{
						executablePath = null;
						version = versions[index];
						majorVersion = majorVersions[index];
						fallback = folder;
					}
				}
			}
			catch
			{
			}
		}
		return fallback;
	}

	internal sealed partial class OfficeInstallInfo
	{
		public readonly string installPath;
		public readonly string version;
		public readonly int majorVersion;
		public readonly InstallBitness bitness;
		/// <summary>
		/// Per-index cache: a null array or entry means not yet computed, an empty string means
		/// computed but unavailable, and a zero-length array marks every index unavailable.
		/// </summary>
		private string[] componentPaths;
		public FileVersionInfo fileVersionInfo;

		public OfficeInstallInfo(string installPath, string version, int majorVersion, InstallBitness bitness, ProductKind kind)
		{
			this.installPath = installPath;
			this.version = version;
			this.majorVersion = majorVersion;
			this.bitness = bitness;
			try
			{
				// A null install path or product name makes Path.Combine throw, which is swallowed
				// and leaves fileVersionInfo null.
				string path = Path.Combine(this.installPath, GetProductName(kind));
				if (File.Exists(path))
				{
					fileVersionInfo = FileVersionInfo.GetVersionInfo(path);
				}
			}
			catch
			{
			}
		}

		public string GetPrimaryExecutablePath()
		{
			if (installPath == null)
			{
				throw IGException.Create(ManifestStrings.ResolveString(-42299451));
			}
			// Uses the same file name GetProductName returns for Product1; the other three getters
			// match Product2, Product3 and Product6.
			return Path.Combine(installPath, ManifestStrings.ResolveString(-42300406));
		}

		public string GetSecondaryExecutablePath()
		{
			if (installPath == null)
			{
				throw IGException.Create(ManifestStrings.ResolveString(-42299451));
			}
			return Path.Combine(installPath, ManifestStrings.ResolveString(-42300392));
		}

		public string GetTertiaryExecutablePath()
		{
			if (installPath == null)
			{
				throw IGException.Create(ManifestStrings.ResolveString(-42299451));
			}
			return Path.Combine(installPath, ManifestStrings.ResolveString(-42300312));
		}

		public string GetQuaternaryExecutablePath()
		{
			if (installPath == null)
			{
				throw IGException.Create(ManifestStrings.ResolveString(-42299451));
			}
			return Path.Combine(installPath, ManifestStrings.ResolveString(-42300289));
		}

		public int GetComponentCount()
		{
			// Versions 15 and up have two component folders, older ones one.
			if (majorVersion >= 15)
			{
				return 2;
			}
			return 1;
		}

		public string GetComponentPath(int index)
		{
			string folderName;
			int count = GetComponentCount();
			if (index < 0 || index >= count)
			{
				return null;
			}
			if (componentPaths != null)
			{
				if (index >= componentPaths.Length)
				{
					return null;
				}
				if (componentPaths[index] != null)
				{
					if (componentPaths[index].Length > 0)
					{
						return componentPaths[index];
					}
					return null;
				}
			}
			if (installPath == null)
			{
				componentPaths = new string[0];
				return null;
			}
			string rootFolder;
			string parentFolder = Path.GetDirectoryName(installPath);
			string parentName = Path.GetFileName(parentFolder);
			// Install folders whose parent name lacks the fixed prefix have no component folders;
			// for an install path root\group\app the parent name checked is group.
			if (parentName == null || !parentName.StartsWith(ManifestStrings.ResolveString(-42300337), StringComparison.OrdinalIgnoreCase))
			{
				componentPaths = new string[0];
				return null;
			}
			if (majorVersion >= 15 && index <= 0)
			{
				// Index 0 of a two-folder install sits under the install's grandparent; the
				// bitness picks the folder name, with Default following the process size.
				folderName = bitness == InstallBitness.X86 || bitness != InstallBitness.X64 && IntPtr.Size == 4 ? ManifestStrings.ResolveString(-42300252) : ManifestStrings.ResolveString(-42300328);
				string grandParentFolder = Path.GetDirectoryName(parentFolder);
				rootFolder = Path.Combine(grandParentFolder, ManifestStrings.ResolveString(-42300288) + Path.DirectorySeparatorChar + folderName);
			}
			else
			{
				// Other cases resolve the root from an environment variable chosen by bitness.
				folderName = ManifestStrings.ResolveString(-42300258);
				switch (bitness)
				{
					case InstallBitness.X86:
						folderName = ManifestStrings.ResolveString(-42300185);
						break;
					case InstallBitness.X64:
						folderName = ManifestStrings.ResolveString(-42300223);
						break;
				}
				rootFolder = NativeInterop.GetEnvironmentVariableValue(folderName);
				if (rootFolder == null)
				{
					// With one component the empty array marks everything unavailable; with two,
					// only this index is marked, so the other can still be resolved.
					if (count <= 1)
					{
						componentPaths = new string[0];
					}
					else
					{
						if (componentPaths == null)
						{
							componentPaths = new string[count];
						}
						componentPaths[index] = string.Empty;
					}
					return null;
				}
			}
			if (componentPaths == null)
			{
				componentPaths = new string[count];
			}
			// The component folder is the root plus a fixed folder plus the install's parent
			// folder name.
			componentPaths[index] = Path.Combine(rootFolder, Path.Combine(ManifestStrings.ResolveString(-42300114), parentName));
			return componentPaths[index];
		}
	}
}
