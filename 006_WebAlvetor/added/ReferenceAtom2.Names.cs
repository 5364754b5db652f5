internal sealed partial class ReferenceAtom2
{
	public int Number { get { return ObjectNumber; } }
}
