/// <summary>
/// A list of ints; the constructor flag is accepted but never read.
/// </summary>
internal sealed class IntList : System.Collections.Generic.List<int>
{
	public IntList(bool flag)
	{
	}
}
