using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Serialization;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// A fixed set of background threads pulls work from one queue per priority. The queue with the
/// lowest key is always drained first.
/// </summary>
internal sealed class WorkerPool : IDisposable
{
	/// <summary>
	/// Initializes a thread pool with the specified number of threads.
	/// </summary>
	/// <param name="args1">Maximum number of threads to have in flight at once.</param>
	/// <param name="args2">Number of priority levels to include.
	/// Tasks scheduled by Enqueue2() with a lower priority value will run before higher ones.</param>
	public WorkerPool(int args1, int args2) {
		// At least one thread is required. A priority count of zero or less creates no queues, so
		// every enqueue then fails.
		if (args1 < 1) { throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42216027)); }
		maxThreads = args1;
		for (int f = 0; f < args2; f++) {
			// Priorities are the keys 0 to args2 - 1, and Enqueue2 indexes the queues with exactly
			// these values.
			queues.Add(f, new Queue<WorkItem>()); }
		// The semaphore count equals the thread count, so every thread can hold it at once.
		semaphore = new Semaphore(maxThreads, maxThreads);
		for (int f = 0; f < maxThreads; f++) {
			Thread thread = new Thread(new ThreadStart(Run));
			threads.Add(thread);
			thread.Name = ManifestStrings.ResolveString(-42216016) + f.ToString();
			// Background threads do not keep the process alive. Run returns only once the pool is
			// disposed, so the threads otherwise last until process exit.
			thread.IsBackground = true;
			thread.Start(); }
		return; }
	/// <summary>
	/// Initializes a thread pool with the specified number of threads.
	/// </summary>
	/// <param name="args1">Maximum number of threads to have in flight at once.</param>
	public WorkerPool(int args1)
		: this(args1, 1) { }
	/// <summary>
	/// Initializes a thread pool with 25 threads, and a single priority level.
	/// </summary>
	public WorkerPool()
		: this(25, 1) { }
	/// <summary>
	/// Lock-free update: if another thread changes the delegate between the read and the exchange,
	/// the loop retries with the new value.
	/// </summary>
	public void AddUnhandledExceptionHandler(UnhandledExceptionEventHandler args1) {
		UnhandledExceptionEventHandler old;
		UnhandledExceptionEventHandler current = unhandledException;
		do {
			old = current;
			UnhandledExceptionEventHandler b = (UnhandledExceptionEventHandler)Delegate.Combine(old, args1);
			current = Interlocked.CompareExchange(ref unhandledException, b, old); } while (current != old); }
	public void RemoveUnhandledExceptionHandler(UnhandledExceptionEventHandler args1) {
		UnhandledExceptionEventHandler old;
		UnhandledExceptionEventHandler current = unhandledException;
		do {
			old = current;
			UnhandledExceptionEventHandler b = (UnhandledExceptionEventHandler)Delegate.Remove(old, args1);
			current = Interlocked.CompareExchange(ref unhandledException, b, old); } while (current != old); }
	/// <summary>
	/// Gets the maximum number of threads the thread pool will have in flight at once.
	/// </summary>
	public int GetMaxWorkers() {
		return maxThreads; }
	/// <summary>
	/// Gets the number of executing tasks.
	/// </summary>
	public int GetActiveCount() {
		// This is an unsynchronized snapshot that can be stale as soon as it returns.
		return activeCount; }
	/// <summary>
	/// Gets the number of tasks that can be started.  The total number of tasks in the pool
	/// is GetActiveCount() + GetQueuedCount().
	/// </summary>
	public int GetQueuedCount() {
		int count = 0;
		lock (syncRoot) {
			foreach (int key in queues.Keys) {
				Queue<WorkItem> queue = queues[key];
				count += queue.Count; } }
		return count; }
	/// <summary>
	/// Releases all unmanaged resources used by the thread pool.
	/// </summary>
	public void Dispose() {
		try {
			// Only the state of items still queued is disposed. The first exception ends the loop
			// and is swallowed.
			foreach (int key in queues.Keys) {
				foreach (WorkItem t in queues[key]) {
					if (t.State is IDisposable) { ((IDisposable)t.State).Dispose(); } } } }
		catch {
		}
		if (semaphore != null) {
            semaphore.Dispose();
			// Nulling these fields makes CheckDisposed throw on later calls to Enqueue2 and Wait.
			semaphore = null; }
		if (idleEvent != null) {
            idleEvent.Dispose();
			idleEvent = null; }
		return; }
	/// <summary>
	/// Schedules a pool task for execution with no parameters.
	/// </summary>
	/// <param name="args1">WaitCallback to run when a thread becomes available.</param>
	public void Enqueue4(WaitCallback args1) {
		Enqueue3(args1, null); }
	/// <summary>
	/// Schedules a pool task for execution with only a user object parameter.
	/// </summary>
	/// <param name="args1">WaitCallback to run when a thread becomes available.</param>
	/// <param name="args2">User object to pass in to WaitCallback.</param>
	public void Enqueue3(WaitCallback args1, object args2) {
		Enqueue2(args1, args2, 0); }
	/// <summary>
	/// Schedules a pool task for execution with a user object, and a priority.
	/// </summary>
	/// <param name="args1">WaitCallback to run when a thread becomes available.</param>
	/// <param name="args2">User object to pass in to WaitCallback.</param>
	/// <param name="args3">Task priority level. The value must be one of the pool's priority levels.
	/// Tasks with a lower value will be scheduled before tasks with a higher value.</param>
	public void Enqueue2(WaitCallback args1, object args2, int args3) {
		if (args1 == null) { throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42216034)); }
		CheckDisposed();
		WorkItem item = new WorkItem();
		item.Callback = args1;
		item.State = args2;
		// pendingCount starts at 1 as a sentinel owned by the waiting side. Each enqueue adds 1
		// and each finished task subtracts 1. For example, with three tasks the count goes 1 to 4,
		// back to 1 after they finish, and reaches 0 only when Wait drops the sentinel.
		Interlocked.Increment(ref pendingCount);
		lock (syncRoot) {
			// The priority must be an existing key. Any other value throws KeyNotFoundException
			// from the SortedList indexer.
			queues[args3].Enqueue(item); } }
	/// <summary>
	/// Wait for the pool to become idle.
	/// </summary>
	/// <returns>True if the pool did become idle.</returns>
	public bool Wait() {
		return Wait(-1, false); }
	/// <summary>
	/// Wait for the pool to become idle.
	/// </summary>
	/// <param name="args1">Amounto time to wait.</param>
	/// <param name="args2">True to exit the synchronization domain for the context before
	/// the wait (if in *the* synchronization domain), and reacquire it afterward.</param>
	/// <returns>True if the pool did become idle.</returns>
	public bool Wait(TimeSpan args1, bool args2) {
		// The timeout is truncated to whole milliseconds. An infinite TimeSpan becomes -1, which
		// waits forever.
		return Wait((int)args1.TotalMilliseconds, args2); }
	/// <summary>
	/// Wait for the pool to become idle.
	/// </summary>
	/// <param name="args1">Amount of time to wait, in milliseconds.</param>
	/// <param name="args2">True to exit the synchronization domain for the context before
	/// the wait (if in *the* synchronization domain), and reacquire it afterward.</param>
	/// <returns>True if the pool did become idle.</returns>
	public bool Wait(int args1, bool args2) {
		CheckDisposed();
		// Dropping the sentinel lets the count reach zero once all outstanding tasks finish.
		CompleteTask();
		bool res = idleEvent.WaitOne(args1, args2);
		// The sentinel is restored by increment whether or not the wait timed out. On success the
		// event is also reset for the next Wait.
		Interlocked.Increment(ref pendingCount);
		if (res) {
			idleEvent.Reset(); }
		return res; }
#region Core implementation
	/// <summary>
	/// The maximum number of threads the pool will have in flight at once.
	/// </summary>
	private int maxThreads;

	/// <summary>
	/// List of Thread objects; one per thread in flight.
	/// </summary>
	private List<Thread> threads = new List<Thread>();

	/// <summary>
	/// Semaphore that limits the number of active threads.
	/// </summary>
	private Semaphore semaphore;

	/// <summary>
	/// Number of actively executing tasks.
	/// </summary>
	private int activeCount;

	/// <summary>
	/// Lock guarding the queues of requested work.
	/// </summary>
	private object syncRoot = new object();
	private sealed class WorkItem {
		public WaitCallback Callback;
		public object State;
		public WorkItem() {
			return; }
		}
	/// <summary>
	/// Requested work to be executed, one queue per priority level.
	/// </summary>
	private SortedList<int, Queue<WorkItem>> queues = new SortedList<int, Queue<WorkItem>>();

	/// <summary>
	/// Counts the number of outstanding tasks.
	/// </summary>
	private int pendingCount = 1;

	/// <summary>
	/// Exit condition.
	/// </summary>
	private ManualResetEvent idleEvent = new ManualResetEvent(false);

	/// <summary>
	/// Last chance to catch exceptions.
	/// </summary>
	private UnhandledExceptionEventHandler unhandledException;

	/// <summary>
	/// Thread entry point.
	/// </summary>
	private void Run() {
		while (true) {
			WorkItem item;
			bool lockTaken = false;
			Semaphore sem = semaphore;
			if (sem == null) { return; }
			try {
			try {
				// The semaphore is held for the whole scan and any task it runs, and released in
				// finally.
				lockTaken = sem.WaitOne();
				item = null;
				lock (syncRoot) {
					// SortedList enumerates keys in ascending order, so lower priority values are
					// served first. Exactly one item is taken per pass.
					foreach (int key in queues.Keys) {
						Queue<WorkItem> queue = queues[key];
						if (queue.Count > 0) {
							try {
								item = queue.Dequeue();
								break; }
							catch {
								break; } } } }
				if (item != null) {
					try {
						Interlocked.Increment(ref activeCount);
						// activeCount rises only for the duration of the callback, and the finally
						// block always lowers it again.
						item.Callback(item.State); }
					catch (Exception ex) {
						try {
							UnhandledExceptionEventHandler _exc = unhandledException;
							if (_exc != null) {
								// Callback exceptions go to the registered handlers with
								// IsTerminating false. Handler exceptions are swallowed, so the
								// thread keeps running.
								_exc(typeof(WorkerPool), new UnhandledExceptionEventArgs(ex, false)); } }
						catch {
						} }
					finally {
						Interlocked.Decrement(ref activeCount);
						// Every dequeued item is counted down exactly once, whether it succeeds or
						// throws.
						CompleteTask(); } } }
			finally {
				if (lockTaken) sem.Release(); } }
			catch (ObjectDisposedException) {
				return; }
			// With all queues empty the thread polls every 10 ms, so a new item can wait up to
			// about that long before starting.
			if (item == null) { Thread.Sleep(10); } } }

	/// <summary>
	/// Counts down an outstanding task and signals when the pool is idle.
	/// </summary>
	private void CompleteTask() {
		// The event is set only on the transition to zero, which needs every task finished and the
		// sentinel dropped.
		if (Interlocked.Decrement(ref pendingCount) == 0) {
			ManualResetEvent ev = idleEvent;
			if (ev != null) { ev.Set(); } } }

	/// <summary>
	/// Checks that the pool has not been disposed.
	/// </summary>
	private void CheckDisposed() {
		if (idleEvent == null) {
			throw new ObjectDisposedException(GetType().FullName); }
		if (semaphore == null) {
			throw new ObjectDisposedException(GetType().FullName); } }
#endregion
}
