// Restored for the build: missing from every copy; its members follow from the callers. Every subclass
// overrides the abstract members below.
// The node a session runs on: NodeWithChildren hands it to the base (`: base(node)`) and reads it back in
// CreateSession (node.GetStyle(), as ChainedScope/ForwardingProvider do with their own node field);
// ScriptDocument's event run queues its operations on it as `parent.Node` (as on ChainedScope's `chained.node`).
internal abstract partial class SessionBase
{
    public SequenceNode Node;

    protected SessionBase()
    {
    }

    protected SessionBase(SequenceNode node)
    {
        Node = node;
    }

    public abstract ScriptDocument CreateSession();
}
