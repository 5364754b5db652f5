// Restored for the build: CountEntries(keys) (CatalogInspector.HasEntries: "true only when the dictionary exists and has at
// least one matching entry", asked with two key names), written from its caller: how many of the given keys this
// dictionary holds (HasKey each). In no copy; judgement, the plain reading of a count over named entries.
internal sealed partial class DictAtom
{
	internal int CountEntries(params string[] keys)
	{
		int count = 0;
		foreach (string key in keys) if (key != null && HasKey(key)) count++;
		return count;
	}
}
