internal sealed partial class DictAtom
{
	internal int CountEntries(params string[] keys)
	{
		int count = 0;
		foreach (string key in keys) if (key != null && HasKey(key)) count++;
		return count;
	}
}
