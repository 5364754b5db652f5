/// <summary>
/// Captures a dictionary, key and value so the write can happen later; Apply performs it, ignores a
/// null argument and always returns null.
/// </summary>
internal sealed class DeferredAssignment
{
	private DictAtom dictionary;

	private string key;

	private WebAlvetor.IG.Atoms.Atom value;

	private DeferredAssignment()
	{
	}

	public DeferredAssignment(DictAtom dictionary, string key, WebAlvetor.IG.Atoms.Atom value)
	{
		this.dictionary = dictionary;
		this.key = key;
		this.value = value;
	}

	public static DeferredAssignment Apply(DeferredAssignment mc)
	{
		if (mc != null)
		{
			mc.dictionary[mc.key] = mc.value;
		}
		return null;
	}
}
