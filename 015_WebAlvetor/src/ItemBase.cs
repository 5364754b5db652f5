/// <summary>
/// Empty base holding no state; subclasses supply everything.
/// </summary>
internal abstract class ItemBase
{
	protected ItemBase()
	{
	}
}
