using System.Collections.Generic;

internal abstract partial class NodeBase
{
	protected readonly RequestContext Context;
	protected readonly NodeBase Parent;
	protected readonly Descriptor NodeDescriptor;

	// Whether the last refresh was silent (subscribers not updated with the entries).
	protected bool LastRefreshSilent;

	// The counts the last refresh reported.
	protected int LastChangeCount;
	protected int LastEntryCount;

	protected NodeBase(RequestContext context, NodeBase parent, Descriptor descriptor)
	{
		Context = context;
		Parent = parent;
		NodeDescriptor = descriptor;
	}

	public abstract Snapshot BuildSnapshot();

	public abstract SubscriberList Subscriptions();

	protected abstract void Refresh(ChangeSet changeSet, bool silent);

	public abstract bool Accepts(ChangeSet changeSet, RequestContext context);

	// Updates one subscriber with the change set's entries.
	protected void UpdateSubscriber(Subscriber subscriber, IReadOnlyList<object> entries)
	{
		subscriber.Update(this, entries);
	}

	// Ends a refresh: keeps the counts the refresh took.
	protected void EndRefresh(ChangeSet changeSet, bool silent, int changeCount, int entryCount)
	{
		LastRefreshSilent = silent;
		LastChangeCount = changeCount;
		LastEntryCount = entryCount;
	}
}
