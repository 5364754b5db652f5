/*
 * Holds one process-wide settings snapshot, loaded once from the "webAlvetor.imageGuru"
 * configuration section and replaceable through ApplyConfig. A failed load is swallowed and leaves
 * no snapshot, and then every getter and setter returns false. Reads and writes lock on the
 * instance and check the snapshot again inside the lock, because ApplyConfig can clear it at the
 * same time.
 */
using System.Configuration;
using System.Runtime.CompilerServices;
using WebAlvetor.IG;

internal sealed class ConfigLoader
{
	private ConfigSnapshot snapshot;

	public static readonly ConfigLoader Instance = new ConfigLoader();

	private object GetLock()
	{
		return this;
	}

	private ConfigLoader()
	{
		try
		{
			snapshot = LoadSnapshot();
		}
		catch
		{
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static ConfigSnapshot LoadSnapshot()
	{
		ConfigSection configSection = ConfigurationManager.GetSection("webAlvetor.imageGuru") as ConfigSection;
		if (configSection == null)
		{
			return null;
		}
		return configSection.GetSettings().CreateSnapshot();
	}

	public void ApplyConfig(ConfigSection a)
	{
		lock (GetLock())
		{
			// A null section clears the snapshot, so later lookups fail.
			snapshot = ((a == null) ? null : a.GetSettings().CreateSnapshot());
		}
	}

	public bool HasConfig()
	{
		return snapshot != null;
	}

	public bool TryGetValue(string a, out string b)
	{
		if (snapshot == null)
		{
			b = null;
			return false;
		}
		lock (GetLock())
		{
			b = null;
			return snapshot != null && snapshot.TryGetValue(a, out b);
		}
	}

	public bool TrySetValue(string a, string b)
	{
		if (snapshot == null)
		{
			return false;
		}
		lock (GetLock())
		{
			return snapshot != null && snapshot.TrySetValue(a, b);
		}
	}

	public bool TryGetValue(string a, out int b)
	{
		if (!TryGetValue(a, out string text))
		{
			b = 0;
			return false;
		}
		// Returns false both when the key is absent and when NumberParser rejects the stored text.
		return NumberParser.TryParseInt(text, out b);
	}

	public bool TrySetValue(string a, int b)
	{
		if (snapshot == null)
		{
			return false;
		}
		lock (GetLock())
		{
			return snapshot != null && snapshot.TrySetValue(a, b);
		}
	}
}
