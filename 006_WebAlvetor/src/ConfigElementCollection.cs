/// <summary>
/// Keeps ModuleConfigEntry items in a configuration collection keyed by each entry's ModuleName.
/// The typed index, key, add, remove and clear operations each take a private lock. ToArray
/// projects the entries to their ModuleType values, and Clone builds a new collection from a clone
/// of each entry.
/// </summary>
internal sealed class ConfigElementCollection : System.Configuration.ConfigurationElementCollection, System.ICloneable
{
	private object syncRoot = new object();

	public ConfigElementCollection()
		: base()
	{
	}

	protected override System.Configuration.ConfigurationElement CreateNewElement()
	{
		// Elements the configuration system creates while reading start as
		// ImportModuleKind.Default entries.
		return new ModuleConfigEntry(ImportModuleKind.Default);
	}

	protected override object GetElementKey(System.Configuration.ConfigurationElement element)
	{
		lock (syncRoot)
		{
			return ((ModuleConfigEntry)element).ModuleName;
		}
	}

	public ModuleConfigEntry this[int index]
	{
		get
		{
			lock (syncRoot)
			{
				return (ModuleConfigEntry)base.BaseGet(index);
			}
		}
		set
		{
			lock (syncRoot)
			{
				// Replacing at an index removes the current entry first and then inserts the new
				// one at the same position.
				if (base.BaseGet(index) != null)
				{
					base.BaseRemoveAt(index);
				}
				BaseAdd(index, value);
			}
		}
	}

	public new ModuleConfigEntry this[string key]
	{
		get
		{
			lock (syncRoot)
			{
				return (ModuleConfigEntry)base.BaseGet(key);
			}
		}
	}

	public int IndexOf(ModuleConfigEntry entry)
	{
		lock (syncRoot)
		{
			return base.BaseIndexOf(entry);
		}
	}

	public void Add(ModuleConfigEntry entry)
	{
		lock (syncRoot)
		{
			BaseAdd(entry);
		}
	}

	public void Remove(ModuleConfigEntry entry)
	{
		lock (syncRoot)
		{
			// An entry not in the collection is ignored; a found one is removed by its ModuleName
			// key.
			if (base.BaseIndexOf(entry) >= 0)
			{
				base.BaseRemove(entry.ModuleName);
			}
		}
	}

	public void RemoveAt(int index)
	{
		lock (syncRoot)
		{
			base.BaseRemoveAt(index);
		}
	}

	public void RemoveByKey(string key)
	{
		lock (syncRoot)
		{
			base.BaseRemove(key);
		}
	}

	public void Clear()
	{
		lock (syncRoot)
		{
			base.BaseClear();
		}
	}

	public ImportModuleKind[] ToArray()
	{
		// An empty collection yields null rather than an empty array, so callers must check for
		// null.
		if (base.Count <= 0)
		{
			return null;
		}
		System.Collections.IEnumerator enumerator;
		ImportModuleKind[] array = new ImportModuleKind[base.Count];
		int index = 0;
		enumerator = GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				ModuleConfigEntry entry = (ModuleConfigEntry)enumerator.Current;
				array[index++] = entry.ModuleType;
			}
		}
		finally
		{
			if (enumerator is System.IDisposable disposable)
			{
				disposable.Dispose();
			}
		}
		return array;
	}

	public object Clone()
	{
		ConfigElementCollection copy = new ConfigElementCollection();
		System.Collections.IEnumerator enumerator = GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				ModuleConfigEntry entry = (ModuleConfigEntry)enumerator.Current;
				// Adds a clone of each entry instead of the entry objects themselves.
				copy.Add(entry.Clone() as ModuleConfigEntry);
			}
		}
		finally
		{
			if (enumerator is System.IDisposable disposable)
			{
				disposable.Dispose();
			}
		}
		return copy;
	}
}
