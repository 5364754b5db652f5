// Restored for the build: fields of ForwardingProvider missing from every copy; their types follow from what the code stores in them.
partial class ForwardingProvider
{
	private SequenceNode Sequence;
}
