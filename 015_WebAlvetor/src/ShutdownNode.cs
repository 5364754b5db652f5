using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// A node in a tree of objects that are closed together. All nodes of one tree
/// share the same lock object.
/// </summary>
internal sealed partial class ShutdownNode
{
	#region Class Data Members

	private object _lockObject;
	private volatile ShutdownState _state;
	private bool _isAcquired;
	private ShutdownNode? _parent;
	private List<ShutdownNode> _children;
	#endregion

	#region Constructors

	public ShutdownNode(object lockObject)
	{
		if (lockObject is null)
				throw new NullReferenceException(StringTable.adwg(1990471018));

		_lockObject = lockObject;
		_state = ShutdownState.Created;
		_isAcquired = false;
		_parent = null;
		_children = new List<ShutdownNode>();
	}
	#endregion

	// Timeout value to use by default. Default is one minute.
	private static TimeSpan s_DefaultTimeout = new TimeSpan(0, 1, 0);

	public static TimeSpan GetDefaultTimeout()
	{
		return s_DefaultTimeout;
	}

	public static void SetDefaultTimeout(TimeSpan value)
	{
		s_DefaultTimeout = value;
	}

	/// <summary>
	/// Closes the node, waits for it to finish, detaches all children and
	/// returns the node to its initial state.
	/// </summary>
	/// <param name="timeout">The longest time to wait for the node to finish.</param>
	public void Reset(TimeSpan timeout)
	{
		lock (_lockObject)
		{
			// An untouched node has nothing to close, so Reset returns here without waiting.
			if (_state == ShutdownState.Created && _children.Count == 0 && !_isAcquired)
					return;
		}

		// All nodes in one tree share one lock object, so the wait runs outside it and other
		// threads can still call Release while this thread waits.
		CloseAndWait(timeout);
		lock (_lockObject)
		{
			foreach (var child in _children)
				child._parent = null;
			_children.Clear();
			_state = ShutdownState.Created;
		}
	}

	public ShutdownState GetState()
	{
		ShutdownState result;
		lock (_lockObject)
		{
			// Running turns into Finished only on a read, and only once every child reports
			// Finished and this node is not acquired. The recursive call walks the whole subtree.
			if (_state == ShutdownState.Running)
			{
				var allChildrenFinished = true;
				foreach (var child in _children)
					allChildrenFinished = allChildrenFinished && child.GetState() == ShutdownState.Finished;
				if (allChildrenFinished && !_isAcquired)
					_state = ShutdownState.Finished;
			}
			result = _state;
		}
		return result;
	}

	public ShutdownNode? GetParent()
	{
		return _parent;
	}

	public IList<ShutdownNode> GetChildren()
	{
		return _children;
	}

	public void Acquire()
	{
		lock (_lockObject)
		{
			if (_isAcquired)
					throw new ThreadStateException(StringTable.adwg(1990471066));

			// New work can start only in the Created state. Once MarkClosing has run, Acquire
			// throws until Reset returns the node to Created.
			if (_state != ShutdownState.Created)
					throw new ObjectDisposedException(_lockObject.GetType().FullName);

			_isAcquired = true;
		}
	}

	public void Release()
	{
		lock (_lockObject)
		{
			_isAcquired = false;
		}
	}

	public ShutdownNode CreateChild()
	{
		// The child gets the parent's lock object, so a single lock guards the whole tree.
		ShutdownNode child = new ShutdownNode(_lockObject);
		lock (_lockObject)
		{
			child._parent = this;
			_children.Add(child);
			if (_state != ShutdownState.Created)
					child.MarkClosing();
		}
		return child;
	}

	public void Detach()
	{
		lock (_lockObject)
		{
			if (_parent is not null)
					_parent._children.Remove(this);
			_parent = null;
		}
	}

	public void MarkClosing()
	{
		// Only Created nodes move to Running. Children are marked before the node itself, and
		// nodes already closing are skipped.
		if (ShutdownState.Created == _state)
		{
			lock (_lockObject)
			{
				foreach (var child in _children)
					child.MarkClosing();
				_state = ShutdownState.Running;
			}
		}
	}

	public void CloseAndWait(TimeSpan timeout)
	{
		MarkClosing();
		DateTime now = DateTime.Now;
		// This polls every 10 ms. With the one-minute default that is about 6000 polls. On timeout
		// it returns quietly, so callers must check GetState to know whether closing finished.
		while (GetState() != ShutdownState.Finished)
		{
			Thread.Sleep(10);
			if (DateTime.Now.Subtract(now) > timeout)
					break;
		}
	}
}
