/*
 * Finds and loads an external assembly once and resolves types from it by name. The first call to
 * IsLoaded, GetVersion or GetImageType builds the single instance under a lock. Its constructor
 * tries a path from ImageGlue settings, then names built from the highest build number found
 * beside this assembly and the runtime version, then a scan of install folders. Each candidate
 * must pass ValidateAssembly, and the loaded assembly's major version picks TypePrefix.
 * AttachPlugin runs a plugin on a document and decides how long the plugin's result lives.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Threading;
using WebAlvetor.ImageGlue.Internal;

internal sealed class RuntimeLoader {
	/// <summary>
	/// Assigned only after full construction under the lock; volatile together with the memory
	/// barrier lets other threads read it without locking.
	/// </summary>
	private volatile static RuntimeLoader instance ;
	public readonly System.Reflection.Assembly LoadedAssembly;
	public readonly string TypePrefix ;
	private RuntimeLoader() {
		// Any exception is swallowed, and the fields keep whatever was set before it, so a failure
		// shows up later through IsLoaded or GetImageType.
		try {
			LoadedAssembly = ValidateAssembly(LoadConfiguredAssembly());
			if (LoadedAssembly == null) {
				int major = FindHighestBuild();
				int runtime = Environment.Version.Major;
				// On runtimes above 4 the name carries the build number and the runtime major,
				// retrying with the previous major; for example, build 11 on runtime 8 tries 8,
				// then 7.
				if (runtime > 4) {
					LoadedAssembly = ValidateAssembly(LoadByName(ManifestStrings.ResolveString(-42418613)+major+ManifestStrings.ResolveString(-42418598)+runtime));
					if (LoadedAssembly == null)
						LoadedAssembly = ValidateAssembly(LoadByName(ManifestStrings.ResolveString(-42418613)+major+ManifestStrings.ResolveString(-42418598)+(runtime-1)));
				} else {
					// Runtime 4 or older picks one of two fixed suffixes, depending on whether the
					// build number is 2.
					string suffix = major == 2?ManifestStrings.ResolveString(-42418549):ManifestStrings.ResolveString(-42418607);
					LoadedAssembly = ValidateAssembly(LoadByName(ManifestStrings.ResolveString(-42418613)+major+ManifestStrings.ResolveString(-42040776)+suffix));
				}
			}
			if (LoadedAssembly == null)
				LoadedAssembly = ValidateAssembly(FindInstalledAssembly());
			if (LoadedAssembly != null) {
				int version = LoadedAssembly.GetName().Version.Major;
				// Below major version 3 a fixed prefix is used; otherwise a placeholder in a
				// template is replaced with the major version.
				TypePrefix = version < 3 ? ManifestStrings.ResolveString(-42418490) : ManifestStrings.ResolveString(-42418459).Replace(ManifestStrings.ResolveString(-42250708),version.ToString());
			}
		} catch {}
	}


	public static bool IsLoaded()
	{
		RuntimeLoader loader = GetInstance();
		return loader.LoadedAssembly != null;
	}

	public static Version GetVersion()
	{
		var assembly = GetInstance().LoadedAssembly;

		return assembly?.GetName().Version;
	}

	public static bool IsPlaceholderName(String name){
		if (name == ManifestStrings.ResolveString(-42418954) || name == ManifestStrings.ResolveString(-42300139))return true;
		return false;
	}

	public static void AttachPlugin(Document2 doc , string pluginPath){
		InstalledFont.FontSession fontStore = doc.PrivateFontStore;
		PluginHost host = new PluginHost(pluginPath);
		try {
			doc.PrivateFontStore = null;
			IDisposable result = host.Invoke(doc);
			if (result != null) {
				if (doc.PrivateFontStore == null && GetVersion() < new Version(4,0,0,2)) {
					doc.RegisterDisposable(result);
				} else {
					result.Dispose();
				}
			}
		} finally {
			host.Dispose();
			doc.PrivateFontStore = fontStore;
		}
	}

	private static RuntimeLoader GetInstance() {
		if (instance == null) {
			lock(typeof(RuntimeLoader)) {
				if (instance == null) {
					RuntimeLoader loader = new RuntimeLoader();
					Thread.MemoryBarrier();
					instance = loader;
				}
			}
		}
		return instance;
	}

	internal static int FindHighestBuild() {
		// Scans this assembly's CodeBase and Location directories, which the set merges when they
		// are equal. From each match it parses the name part before the separator, from its first
		// digit on: Lib11 gives 11, while Lib11x fails to parse and counts as 0. The result is the
		// largest value, or 0.
		var directories = new HashSet<string>();
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			Uri uri = new Uri(assembly.GetName().CodeBase);
			directories.Add(Path.GetDirectoryName(uri.LocalPath));
			directories.Add(Path.GetDirectoryName(assembly.Location));
		}
		int major = 0;
		foreach (string directory in directories) {
			foreach (string file in Directory.GetFiles(directory,ManifestStrings.ResolveString(-42418502))) {
				string name = Path.GetFileName(file);
				int index = name.IndexOf(ManifestStrings.ResolveString(-42045708));
				if (index != -1) {
					name = name.Substring(0, index);
					index = name.IndexOfAny(new char[]{'0','1','2','3','4','5','6','7','8','9'});
					if( index != -1) {
						int version = 0;
						int.TryParse(name.Substring(index), out version);
						if (version > major) major = version;
					}
				}
			}
		}
		return major;
	}


	internal static string FindInstallFolder(string subFolder) {
		// Tries Program Files first. Next it tries the x86 folder (or an environment variable if
		// that is empty) in a 64-bit process, or an environment variable in a 32-bit one. It
		// returns the first combined path that exists, else null.
		string folder = NativeInterop.GetSpecialFolderPath(Environment.SpecialFolder.ProgramFiles);
		if (folder != null) {
			folder = Path.Combine(folder,subFolder);
			if (Directory.Exists(folder)) return folder;
		}
		const int pointerSize = 4;
		if (IntPtr.Size > pointerSize) {
			folder = NativeInterop.GetSpecialFolderPath (Environment.SpecialFolder.ProgramFilesX86);
            if (string.IsNullOrEmpty(folder)) {
			    folder = NativeInterop.GetEnvironmentVariableValue (ManifestStrings.ResolveString(-42418510));
			}
		} else {
			folder = NativeInterop.GetEnvironmentVariableValue (ManifestStrings.ResolveString(-42418566));
		}
		if (folder != null) {
			folder = Path.Combine(folder,subFolder);
			if (Directory.Exists(folder)) return folder;
		}
		return null;
	}

	private static Assembly FindInstalledAssembly() {
		// Searches newest first: install versions 9.9 down to 3.0, runtimes from the current major
		// down to 4, and builds 9 down to 3. In each folder a runtime subfolder is checked before
		// the folder itself, and the first existing file ends the search with whatever
		// LoadFromFile returns.
		for (int major = 9; major >= 3; major--) {
			for (int minor = 9; minor >= 0; minor--) {
				string folder = FindInstallFolder(String.Empty + ManifestStrings.ResolveString(-42418551) + ManifestStrings.ResolveString(-42292609) + ManifestStrings.ResolveString(-42418449) + major + ManifestStrings.ResolveString(-42045708) + minor);
				if (folder != null) {
					for (int runtime = Environment.Version.Major; runtime >= 4; runtime--) {
						for (int build = 9; build >= 3; build--) {
							string candidate = Path.Combine
								(folder, String.Empty+ManifestStrings.ResolveString(-42418496)+runtime+ManifestStrings.ResolveString(-42292609)+((runtime <= 4)? (String.Empty+ManifestStrings.ResolveString(-42418533)+build): (String.Empty+ManifestStrings.ResolveString(-42418533)+build+ManifestStrings.ResolveString(-42418518)+runtime))+ManifestStrings.ResolveString(-42184081));
							if (File.Exists(candidate)) return LoadFromFile (candidate);
							candidate = Path.Combine(folder, ((runtime <= 4)? (String.Empty+ManifestStrings.ResolveString(-42418533)+build): (String.Empty+ManifestStrings.ResolveString(-42418533)+build+ManifestStrings.ResolveString(-42418518)+runtime)) + ManifestStrings.ResolveString(-42184081));
							if (File.Exists(candidate)) return LoadFromFile (candidate);

						}
					}
				}
			}
		}
		return null;
	}

	private static Assembly LoadConfiguredAssembly() {
		string file = ImageGlueSettings.GetPrefString(ManifestStrings.ResolveString(-42418482));
		if (!string.IsNullOrEmpty(file)) {
			file = PathUtilities.GetFullPathSafe(file);
			if (File.Exists(file))
				return TryLoadFrom(file);
		}
		return null;
	}

	private static Assembly LoadByName(string assemblyName) {
		if (!string.IsNullOrEmpty(assemblyName)) {
			try {
				return Assembly.Load(assemblyName);
			} catch {}
		}
		return null;
	}

	/// <summary>
	/// Tries the full path, then the bare file name, which Assembly.LoadFrom resolves against the
	/// current directory.
	/// </summary>
	private static Assembly LoadFromFile (string path) {
		Assembly assembly = null;
		if (!string.IsNullOrEmpty(path)) {
			if (assembly == null && File.Exists(path)) {
				assembly = TryLoadFrom(path);
			}
			if (assembly == null) {
				assembly = TryLoadFrom(Path.GetFileName(path));
			}
		}
		return assembly;
	}

	private static Assembly ValidateAssembly(Assembly assembly) {
		if (assembly != null) {
			var name = assembly.GetName();
			if (name == null || !name.Name.Contains(ManifestStrings.ResolveString(-42418551)))
				return null;

			System.Version version = name.Version;

			if (version.Major * 1000 + version.Minor * 100 + version.Build * 10 + version.Revision < 2001)
				return null;

		}
		return assembly;
	}

	public static Type GetImageType (string name) {
		// Throws IGException when nothing was loaded, or when TypePrefix + name is not a type in
		// the loaded assembly.
		var loader = GetInstance();

		if (loader.LoadedAssembly == null)
			throw IGException.Create(ManifestStrings.ResolveString(-42420192));

		var type = loader.LoadedAssembly.GetType(loader.TypePrefix + name);
		if (type == null) {
			throw IGException.Create(string.Format(ManifestStrings.ResolveString(-42420225), loader.TypePrefix + name));
		}
		return type;
	}

	private static Assembly TryLoadFrom(string path) {
        // Any load failure yields null, so callers can move on to the next candidate.
        try
        {
            return Assembly.LoadFrom(path);
        }
        catch { }
        return null;
	}
}
