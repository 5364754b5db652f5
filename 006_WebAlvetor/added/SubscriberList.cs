using System.Collections.Generic;

internal partial class SubscriberList
{
	private readonly List<Subscriber> _items = new List<Subscriber>();

	public void Add(Subscriber subscriber)
	{
		_items.Add(subscriber);
	}

	// The subscribers.
	public IEnumerable<Subscriber> GetSubscribers()
	{
		return _items.ToArray();
	}

	// Tells the given subscribers that the node switched its mode.
	public void NotifyModeChanged(ChangeSet changeSet, NodeBase node, SubscriberList subscribers)
	{
		foreach (Subscriber subscriber in subscribers.GetSubscribers())
		{
			subscriber.ModeChanged(changeSet, node);
		}
	}

	// Whether every subscription accepts the change set.
	public bool AcceptsAll(ChangeSet changeSet, NodeBase node, RequestContext context)
	{
		foreach (Subscriber subscriber in _items)
		{
			if (!subscriber.Accepts(changeSet, node, context))
				return false;
		}
		return true;
	}
}
