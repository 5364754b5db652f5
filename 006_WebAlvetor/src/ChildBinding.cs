using System.Linq;

/// <summary>
/// A binding node whose display mode comes from a mode provider.
/// </summary>
internal sealed class ChildBinding : NodeBase
{
	private readonly ModeProvider _provider;
	private readonly SubscriberList _subscriptions;
	private DisplayMode _currentMode;
	private DisplayMode _previousMode;

	/// <summary>
	///		Initializes a new instance of the <see cref="ChildBinding"/> class.
	/// </summary>
	/// <param name="context">The request context.</param>
	/// <param name="parent">The parent node.</param>
	/// <param name="descriptor">The descriptor.</param>
	/// <param name="provider">The mode provider.</param>
	public ChildBinding(RequestContext context, NodeBase parent, Descriptor descriptor, ModeProvider provider)
		: base(context, parent, descriptor)
	{
		_provider = provider;
		_subscriptions = new SubscriberList();
		_currentMode = DisplayMode.Unknown;
		// While these two modes differ, Refresh asks the provider for a new mode, so a node always
		// starts out asking.
		_previousMode = DisplayMode.Default;
	}

	/// <summary>
	/// Builds the snapshot from the provider.
	/// </summary>
	/// <returns></returns>
	public override Snapshot BuildSnapshot()
	{
		return _provider.BuildSnapshot();
	}

	/// <summary>
	/// Gets the mode provider.
	/// </summary>
	/// <returns></returns>
	public ModeProvider Provider()
	{
		return _provider;
	}

	/// <summary>
	/// Gets the subscriptions.
	/// </summary>
	/// <returns></returns>
	public override SubscriberList Subscriptions()
	{
		return _subscriptions;
	}

	/// <summary>
	/// Returns the current mode.
	/// </summary>
	public DisplayMode CurrentMode()
	{
		return _currentMode;
	}

	/// <summary>
	/// Returns the previous mode.
	/// </summary>
	public DisplayMode PreviousMode()
	{
		return _previousMode;
	}

	/// <summary>
	/// Refreshes the binding.
	/// </summary>
	/// <param name="changeSet">The change set.</param>
	/// <param name="silent">if set to <c>true</c>, subscribers are not updated with the entries.</param>
	protected override void Refresh(ChangeSet changeSet, bool silent)
	{
		var entries = changeSet.GetEntries();
		var entryCount = entries.Count;

		// Silent refreshes skip the entry updates, but a mode switch still runs and is still
		// announced.
		if (!silent)
		{
			foreach (Subscriber subscriber in _subscriptions.GetSubscribers())
			{
				UpdateSubscriber(subscriber, entries);
			}
		}

		int changeCount;

		{
			var changes = changeSet.GetChanges();

			// The change count is taken before subscribers are told of any mode switch.
			changeCount = changes.Count;

			// The provider is asked only while the previous and current modes differ.
			if (_previousMode != _currentMode)
			{
				DisplayMode newMode;
				var modeSubscribers = _provider.GetModeSubscribers(_previousMode, out newMode);

				// Subscribers hear of a switch only when the provider's mode differs from the
				// current one; a null subscriber list from the provider falls back to the change
				// set's own.
				if (newMode != _currentMode)
				{
					_currentMode = newMode;

					_subscriptions.NotifyModeChanged(changeSet, this, modeSubscribers ?? changeSet.GetSubscribers());
				}
			}
		}

		LastRefreshSilent = silent;

		EndRefresh(changeSet, silent, changeCount, entryCount);
	}

	/// <summary>
	///		Determines whether the subscriptions accept the specified change set.
	/// </summary>
	/// <param name="changeSet">The change set.</param>
	/// <param name="context">The request context.</param>
	public override bool Accepts(ChangeSet changeSet, RequestContext context)
	{
		return _subscriptions.AcceptsAll(changeSet, this, context);
	}
}
