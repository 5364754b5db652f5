partial class ForwardingProvider
{
	internal SequenceNode Target { get { return Sequence; } }
}
