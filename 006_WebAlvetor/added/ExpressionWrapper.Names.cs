internal sealed partial class ExpressionWrapper
{
	public AtomBase Source => Atom;

	public AtomBase ainl => Atom;

	public AtomBase Region => Atom;
}
