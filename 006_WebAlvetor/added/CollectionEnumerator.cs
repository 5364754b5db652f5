internal sealed class CollectionEnumerator : System.Collections.Generic.IEnumerator<FormField3>, System.Collections.IEnumerator, System.IDisposable
{
	public CollectionEnumerator(FieldCollection list)
	{
		this.list = list;
		index = -1;
		count = this.list.Count;
		current = null;
	}
	void System.IDisposable.Dispose()
	{
	}
	public FormField3 Current
	{
		get
		{
			if (current == null)
			{
				throw new System.InvalidOperationException();
			}
			return current;
		}
	}
	object System.Collections.IEnumerator.Current
	{
		get
		{
			return Current;
		}
	}
	public bool MoveNext()
	{
		index++;
		current = null;
		if (count != list.Count)
		{
			throw new System.InvalidOperationException();
		}
		if (index >= 0 && index < count)
		{
			current = list[index];
			return true;
		}
		return false;
	}
	public void Reset()
	{
		index = -1;
		current = null;
	}
	private readonly FieldCollection list;
	private int index;
	private readonly int count;
	private FormField3 current;
}
