using System.Collections.Generic;

internal partial class ChangeSet
{
	private readonly List<object> _entries = new List<object>();
	private readonly List<object> _changes = new List<object>();
	private readonly SubscriberList _subscribers = new SubscriberList();

	// The entries.
	public IReadOnlyList<object> GetEntries()
	{
		return _entries;
	}

	// The changes.
	public IReadOnlyList<object> GetChanges()
	{
		return _changes;
	}

	// The change set's own subscribers.
	public SubscriberList GetSubscribers()
	{
		return _subscribers;
	}
}
