/// <summary>
/// Keeps a current and a pending state for a node, using a state machine and its own link list.
/// ApplyChanges runs in this order. First, unless suppressed, each link is passed to Node.qfy with
/// the transaction's item map. Next, if the pending state differs from the current one, the state
/// machine supplies a next state and links. Finally Node.qfx gets the counts. Items and Context
/// expose the link list and the state machine's frame.
/// </summary>
internal sealed class StateTracker : Node
{
    private StateMachine _stateMachine;
    private LinkList _links;
    private StateKind _currentState;
    private StateKind _pendingState;

    public StateTracker(Session session, Node parent, ConfigOptions options, StateMachine stateMachine) : base(session, parent, options)
    {
        _stateMachine = stateMachine;
        _links = new LinkList();
        _currentState = StateKind.Unknown;
        _pendingState = StateKind.None;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override Frame Context()
    {
        return _stateMachine.apgw();
    }
    public StateMachine GetStore()
    {
        return _stateMachine;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override LinkList Items()
    {
        return _links;
    }
    public StateKind GetCurrentState()
    {
        return _currentState;
    }
    public StateKind GetPendingState()
    {
        return _pendingState;
    }
    protected override void ApplyChanges(Transaction transaction, bool suppress)
    {
        ItemMap<Key, Value> items = transaction.aopj();
        // The item count is taken before the link loop, but the change count is read after it, so
        // qfx gets both values.
        int itemCount = items.Count;
        int changeCount;
        if (!suppress)
        {
            foreach (Link link in _links.hrx())
            {
                Node.qfy(link, items);
            }
        }
        changeCount = transaction.aopi().Count;
        if (_pendingState != _currentState)
        {
            StateKind nextState;
            LinkList links = _stateMachine.azyd(_pendingState, out nextState);
            // If the machine's next state equals the current state, nothing changes and the
            // returned links are dropped.
            if (nextState != _currentState)
            {
                _currentState = nextState;
                // A null link list from the machine is replaced by transaction.aopz().
                _links.hsf(transaction, this, links ?? transaction.aopz());
            }
        }
        // The suppress flag is stored in aghx before qfx runs.
        aghx = suppress;
        Node.qfx(transaction, suppress, changeCount, itemCount);
    }
    public override bool CanBind(Transaction transaction, Session session)
    {
        return _links.hsj(transaction, this, session);
    }
}
