using System.Collections.Generic;

internal abstract class Subscriber
{
	public abstract void Update(NodeBase node, IReadOnlyList<object> entries);

	public abstract void ModeChanged(ChangeSet changeSet, NodeBase node);

	public abstract bool Accepts(ChangeSet changeSet, NodeBase node, RequestContext context);
}
