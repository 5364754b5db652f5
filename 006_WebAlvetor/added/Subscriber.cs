// Restored for the build: missing from every copy; made nowhere, so abstract, with what ChildBinding and
// SubscriberList ask of a subscriber: take a node's entries, hear of its mode switch, accept a change set.
using System.Collections.Generic;

internal abstract class Subscriber
{
	public abstract void Update(NodeBase node, IReadOnlyList<object> entries);

	public abstract void ModeChanged(ChangeSet changeSet, NodeBase node);

	public abstract bool Accepts(ChangeSet changeSet, NodeBase node, RequestContext context);
}
