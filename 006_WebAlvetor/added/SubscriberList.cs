using System.Collections.Generic;

internal partial class SubscriberList
{
	private readonly List<Subscriber> _items = new List<Subscriber>();

	public void Add(Subscriber subscriber)
	{
		_items.Add(subscriber);
	}

	// The subscribers.
	public IEnumerable<Subscriber> aegp()
	{
		return _items.ToArray();
	}

	// Tells the given subscribers that the node switched its mode.
	public void aegw(ChangeSet changeSet, NodeBase node, SubscriberList subscribers)
	{
		foreach (Subscriber subscriber in subscribers.aegp())
		{
			subscriber.ModeChanged(changeSet, node);
		}
	}

	// Whether every subscription accepts the change set.
	public bool aeha(ChangeSet changeSet, NodeBase node, RequestContext context)
	{
		foreach (Subscriber subscriber in _items)
		{
			if (!subscriber.Accepts(changeSet, node, context))
				return false;
		}
		return true;
	}
}
