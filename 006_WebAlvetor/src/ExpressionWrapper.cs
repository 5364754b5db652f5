internal sealed partial class ExpressionWrapper : SessionBase
{
	public NamedChildContainer Container;

	public AtomBase Atom;

	public ExpressionWrapper(NamedChildContainer container, AtomBase atom)
	{
		Container = container;
		Atom = atom;
	}

	/// <summary>
	/// The session is the container's style, so Container must be set before this is called.
	/// </summary>
	public override ScriptDocument CreateSession()
	{
		return Container.GetStyle();
	}
}
