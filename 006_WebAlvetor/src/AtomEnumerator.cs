/// <summary>
/// Walks an ArrayAtom by index after taking a snapshot of its Count at construction. MoveNext
/// throws InvalidOperationException if the count has since changed. Current throws whenever no
/// element is loaded: before the first MoveNext, after the end and after Reset. Dispose does
/// nothing.
/// </summary>
internal sealed class AtomEnumerator : System.Collections.Generic.IEnumerator<WebAlvetor.IG.Atoms.Atom>, System.Collections.IEnumerator, System.IDisposable
{
	private ArrayAtom _array;
	private int _index = -1;
	private int _count;
	private WebAlvetor.IG.Atoms.Atom _current;
	public WebAlvetor.IG.Atoms.Atom Current
	{
		get
		{
			if (_current == null)
			{
				throw new System.InvalidOperationException();
			}
			return _current;
		}
	}
	object System.Collections.IEnumerator.Current => Current;
	public AtomEnumerator(ArrayAtom array)
	{
		_array = array;
		_count = _array.Count;
	}
	public bool MoveNext()
	{
		_index++;
		_current = null;
		if (_count != _array.Count)
		{
			throw new System.InvalidOperationException();
		}
		if (_index < 0 || _index >= _count)
		{
			return false;
		}
		_current = _array[_index];
		return true;
	}
	public void Reset()
	{
		_index = -1;
		_current = null;
	}
	void System.IDisposable.Dispose()
	{
	}
}
