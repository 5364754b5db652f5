// Restored for the build: NameOrNumberTree locks tree nodes by `GetReference().Number`, the reference's object
// number (ObjectNumber; the other number is GenerationNumber).
internal sealed partial class ReferenceAtom2
{
	public int Number { get { return ObjectNumber; } }
}
