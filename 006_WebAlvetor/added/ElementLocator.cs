internal abstract partial class ElementLocator
{
	public abstract XRect2 Resolve(XRect2 rect);
	public abstract XRect2 Apply(XRect2 rect);
}
