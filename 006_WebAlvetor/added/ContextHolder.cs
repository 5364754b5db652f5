internal partial class ContextHolder
{
	public readonly XRect2 Store = new XRect2();
}
