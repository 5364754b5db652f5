/*
 * Abstract base whose subclasses report an ElementKind2 value through Holder.
 */
#nullable disable
internal abstract class ElementHolder
{
	public abstract ElementKind2 Holder();

	protected ElementHolder()
	{
	}
}
