// Restored for the build: ScriptDocument.DispatchEvent reads the provider's node as `provider.Target`
// (`(provider.Target.GetRoot() ?? provider.Target).QueueNode(…)`): ForwardingProvider's one SequenceNode, the
// Sequence its constructor stores and CreateSession reads.
partial class ForwardingProvider
{
	internal SequenceNode Target { get { return Sequence; } }
}
