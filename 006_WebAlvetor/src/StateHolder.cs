/// <summary>
/// Holds a single DataBuffer in its public Profile field.
/// </summary>
internal sealed class StateHolder
{
	public DataBuffer Profile;

	public StateHolder()
	{
	}
}
