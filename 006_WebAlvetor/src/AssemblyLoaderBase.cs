/*
 * Loads an assembly file by a switchable load mode and records each success in a name-keyed cache;
 * the cache comes from the constructor's factory or, when that yields null, a new case-insensitive
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

internal abstract class AssemblyLoaderBase
{
	private JobFileOptions loadMode;
	protected Dictionary<string, Assembly> loadedAssemblies;

	public AssemblyLoaderBase(JobFileOptions mode, Func<Dictionary<string, Assembly>> createCache)
	{
		loadMode = mode;
		loadedAssemblies = createCache == null ? null : createCache();
		if (loadedAssemblies == null)
		{
			loadedAssemblies = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);
		}
	}

	public JobFileOptions GetLoadMode()
	{
		return loadMode;
	}

	public void SetLoadMode(JobFileOptions mode)
	{
		loadMode = mode;
	}

	protected bool TryLoadAssembly(string name, string path, ref Assembly assembly)
	{
		if (!File.Exists(path))
		{
			return false;
		}
		switch (loadMode)
		{
			case JobFileOptions.LoadFrom:
				assembly = Assembly.LoadFrom(path);
				break;
			// Here the requested name must equal the file's full assembly name under the cache
			// comparer; an already loaded assembly with that name is reused, and exceptions are
			// swallowed, whereas LoadFrom lets them propagate.
			case JobFileOptions.LoadFile:
				try
				{
					AssemblyName assemblyName = AssemblyName.GetAssemblyName(path);
					if (assemblyName == null)
					{
						break;
					}
					string fullName = assemblyName.FullName;
					foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
					{
						if (loadedAssemblies.Comparer.Equals(name, fullName) && loadedAssemblies.Comparer.Equals(loaded.FullName, fullName))
						{
							assembly = loaded;
							break;
						}
					}
					if (assembly == null && loadedAssemblies.Comparer.Equals(name, fullName))
					{
						assembly = Assembly.LoadFile(path);
					}
				}
				catch
				{
				}
				break;
		}
		if (assembly == null)
		{
			return false;
		}
		// Add throws if name is already cached.
		loadedAssemblies.Add(name, assembly);
		return true;
	}
}
