using System;
using System.Collections.Generic;
using System.Threading;

internal partial class TaskGroup
{
	private enum State
	{
		Created,
		Running,
		Finished,
	}

	private object lockObject;
	private volatile State state;
	private bool isAcquired;
	private TaskGroup parent;
	private List<TaskGroup> children;

	public TaskGroup(object lockObject)
	{
		if (lockObject == null)
			throw new NullReferenceException();
		this.lockObject = lockObject;
		state = State.Created;
		isAcquired = false;
		parent = null;
		children = new List<TaskGroup>();
	}

	// Timeout used by default: one minute.
	private static TimeSpan defaultTimeout = new TimeSpan(0, 1, 0);

	public static TimeSpan GetDefaultTimeout()
	{
		return defaultTimeout;
	}

	public void Cancel(TimeSpan timeout)
	{
		lock (lockObject)
		{
			if (state == State.Created && children.Count == 0 && !isAcquired)
				return;
		}
		// The wait runs outside the lock, so other threads can still call Resume while it waits.
		Complete(timeout);
		lock (lockObject)
		{
			foreach (TaskGroup child in children)
				child.parent = null;
			children.Clear();
			state = State.Created;
		}
	}

	private State GetState()
	{
		lock (lockObject)
		{
			// Running turns into Finished only when every child has finished and the group is not held.
			if (state == State.Running)
			{
				bool allFinished = true;
				foreach (TaskGroup child in children)
					allFinished = allFinished && child.GetState() == State.Finished;
				if (allFinished && !isAcquired)
					state = State.Finished;
			}
			return state;
		}
	}

	public void Pause()
	{
		lock (lockObject)
		{
			if (isAcquired)
				throw new ThreadStateException();
			if (state != State.Created)
				throw new ObjectDisposedException(lockObject.GetType().FullName);
			isAcquired = true;
		}
	}

	public void Resume()
	{
		lock (lockObject)
		{
			isAcquired = false;
		}
	}

	public TaskGroup CreateChild()
	{
		TaskGroup child = new TaskGroup(lockObject);
		lock (lockObject)
		{
			child.parent = this;
			children.Add(child);
			if (state != State.Created)
				child.MarkClosing();
		}
		return child;
	}

	public void Detach()
	{
		lock (lockObject)
		{
			if (parent != null)
				parent.children.Remove(this);
			parent = null;
		}
	}

	private void MarkClosing()
	{
		if (state == State.Created)
		{
			lock (lockObject)
			{
				foreach (TaskGroup child in children)
					child.MarkClosing();
				state = State.Running;
			}
		}
	}

	public void Complete(TimeSpan timeout)
	{
		MarkClosing();
		DateTime start = DateTime.Now;
		// Polls every 10 ms; on timeout it returns without an error.
		while (GetState() != State.Finished)
		{
			Thread.Sleep(10);
			if (DateTime.Now.Subtract(start) > timeout)
				break;
		}
	}
}
