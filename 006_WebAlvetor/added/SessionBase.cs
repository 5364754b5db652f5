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
