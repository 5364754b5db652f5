/// <summary>
/// Abstract ElementHolder with no members of its own; only subclasses construct it.
/// </summary>
internal abstract class CoreBase : ElementHolder
{
	protected CoreBase()
	{
	}
}
