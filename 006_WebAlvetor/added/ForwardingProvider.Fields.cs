partial class ForwardingProvider
{
	private SequenceNode Sequence;
}
