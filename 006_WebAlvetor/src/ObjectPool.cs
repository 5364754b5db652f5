/*
 * Keeps a fixed-capacity array of call-site entries and runs method calls through them, with
 * retries. Execute claims an entry through ListExecutionContext, which searches the slots
 * round-robin and prefers an unused entry. Failing that, it fills an empty slot or appends one
 * while capacity remains, and otherwise shares the least-failed, least-loaded busy entry. Each
 * entry carries a use count, a failure level and creation and last-use timestamps; released
 * entries are disposed when they failed or passed the age limit. A timer, started when an entry is
 * created and none runs, disposes entries left idle longer than the sweep interval. Entry
 * bookkeeping is read and changed under LockObject.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using WebAlvetor.TaskGarden;
using WebAlvetor.TaskGarden.Core;

sealed class ObjectPool : ProxyBase
{
    /// <summary>
    /// Passed as the target to every call-site execution and to EmitCallFor.
    /// </summary>
    internal object Instance;

    internal object LockObject;

    /// <summary>
    /// Slots for pooled entries; a null slot is free. The array length is the capacity fixed at
    /// construction.
    /// </summary>
    PoolEntry[] _list;
    /// <summary>
    /// High-water mark: only slots below it are scanned, and AddNewHandle appends at it. Freeing a
    /// slot does not lower it; CompactEntries and CompactIdle do.
    /// </summary>
    int _objectIndex;

    /// <summary>
    /// Index where the next GetList search starts; set to each freed slot so that slot is looked at
    /// first.
    /// </summary>
    int _round_robin;
    /// <summary>
    /// Number of retries, so Execute makes up to this plus one attempts; zero means a single
    /// attempt.
    /// </summary>
    int _maximumRepeat;
    /// <summary>
    /// Read and set through Get/SetThreadSafe. When true, Execute locks the entry for the duration
    /// of its call, so calls sharing an entry run one at a time.
    /// </summary>
    bool _ignoreRepeatedFailure;

    /// <summary>
    /// Negative means no limit, and GetLimit maps it to null; the value is passed to each call
    /// site's SetPriority.
    /// </summary>
    int _limit;
    /// <summary>
    /// Maximum entry age in milliseconds, measured from creation to the latest use; -1 disables it.
    /// The Adjusted fields hold the same limits in Stopwatch ticks, or -1 when disabled or too
    /// large.
    /// </summary>
    long _creationExpiration;
    long _adjustedCreationExpirationMs;
    /// <summary>
    /// Sweep timer period, and also the idle time after which a sweep disposes unused entries.
    /// </summary>
    long _waitExpiration;
    long _adjustedWaitExpirationMs;

    System.Threading.Timer _customCleanup;
    /// <summary>
    /// Counts consecutive sweeps that found no entries; at 100 the timer is stopped.
    /// </summary>
    int _customCleanupCounter;

    /// <summary>
    /// Raised for every failed attempt; handlers can change whether Execute stops and can raise the
    /// entry's failure level.
    /// </summary>
    ReportEventHandler Failed;

    public ObjectPool
    (
        SerializationCache configuration,
        Func<object> createHandle, DocumentOptions parameters,
        ITextSession requestToken, bool implicitRequestToken,
        int maximumConcurrency
    ) : base(configuration, createHandle, parameters, requestToken, implicitRequestToken)
    {
        // Capacity is fixed here; with zero capacity the first GetList throws from AddNewHandle.
        _list = new PoolEntry[maximumConcurrency];
        _limit = -1;

        _creationExpiration = -1;
        _adjustedCreationExpirationMs = -1;

        _waitExpiration = 600000;
        // With a 10 MHz Stopwatch the 600000 ms default becomes 6,000,000,000 ticks.
        _adjustedWaitExpirationMs = GetAdjustedExpTimeMS(_waitExpiration);
    }

    public override void Dispose()
    {
        // Stops the sweep timer and disposes every remaining entry under the lock, before the base
        // releases an implicitly created request token.
        lock (LockObject)
        {
            if (_customCleanup != null)
                _customCleanup.Dispose();

            // Immediately dispose of all pooled entries
            for (int i = 0; i < _objectIndex; i++)
            {
                PoolEntry item = _list[i];
                if (item != null)
                    DisposeListItem(i, item);
            }
        }
        base.Dispose();
    }

    public int GetCapacity()
    {
        return _list.Length;
    }

    public int GetMaxRetries()
    {
        return _maximumRepeat;
    }

    public void SetMaxRetries(int value)
    {
        _maximumRepeat = value;
    }

    public bool GetThreadSafe()
    {
        return _ignoreRepeatedFailure;
    }

    public void SetThreadSafe(bool value)
    {
        _ignoreRepeatedFailure = value;
    }

    public int? GetLimit()
    {
        if (_limit < 0)
            return null;

        return _limit;
    }

    /// <summary>
    /// Any negative value reads back as null, the same as passing null.
    /// </summary>
    public void SetLimit(int? value)
    {
        _limit = value ?? -1;
    }

    public long? GetMaxIdleMs()
    {
        if (_creationExpiration < 0)
            return null;

        return _creationExpiration;
    }

    public void SetMaxIdleMs(long? value)
    {
        _creationExpiration = value ?? -1;
        // Recomputed at once, so later expiry checks use the new limit.
        _adjustedCreationExpirationMs = GetAdjustedExpTimeMS(_creationExpiration);
    }

    public long? GetSweepIntervalMs()
    {
        if (_waitExpiration < 0)
            return null;

        return _waitExpiration;
    }

    public void SetSweepIntervalMs(long? value)
    {
        long interval = value ?? -1;
        // An unchanged value leaves the running timer alone.
        if (interval == _waitExpiration)
            return;

        _waitExpiration = interval;
        _adjustedWaitExpirationMs = GetAdjustedExpTimeMS(_waitExpiration);

        lock (LockObject)
        {
            // A running timer is replaced: one sweep runs immediately with the new threshold, then
            // a new timer is made at the new period, or none when the interval is negative. If no
            // timer exists, CreateHandle starts one when the next entry is created.
            if (_customCleanup != null)
            {
                _customCleanup.Dispose();
                CleanupTimeout(null);
            }

            // The sweep above can itself stop and clear the timer after 100 empty sweeps, in which
            // case none is recreated here.
            if (_customCleanup != null)
            {
                _customCleanup = null;

                if (_waitExpiration >= 0)
                    _customCleanup = new System.Threading.Timer(CleanupTimeout, null, _waitExpiration, _waitExpiration);
                else
                    _customCleanupCounter = 0;
            }
        }
    }

    /// <summary>
    /// Lowers the high-water mark to just past the last occupied slot and returns the number of
    /// occupied slots. Example: slots [A, null, B, null, null] with mark 5 give result 2 and mark
    /// 3, so the trailing slots can be appended to again.
    /// </summary>
    public int CompactEntries()
    {
        int result = 0;

        lock (LockObject)
        {
            int pos = 0;

            for (int i = 0; i < _objectIndex; i++)
            {
                PoolEntry item = _list[i];
                if (item == null)
                    continue;

                result++;
                pos = i + 1;
            }

            _objectIndex = pos;
        }

        return result;
    }

    /// <summary>
    /// Same trimming as CompactEntries, but the result counts only entries whose call site reports
    /// completion.
    /// </summary>
    public int CompactIdle()
    {
        int result = 0;

        lock (LockObject)
        {
            int pos = 0;

            for (int i = 0; i < _objectIndex; i++)
            {
                PoolEntry item = _list[i];
                if (item == null)
                    continue;

                if (item.CallSite.IsCompleted())
                    result++;
                pos = i + 1;
            }

            _objectIndex = pos;
        }

        return result;
    }

    /// <summary>
    /// Lock-free add: if another thread changes Failed between the read and the exchange,
    /// CompareExchange returns the newer delegate and the combine is retried on it.
    /// </summary>
    public void AddFailureHandler(ReportEventHandler value)
    {
        ReportEventHandler comparand = Failed;
        ReportEventHandler original;
        do
        {
            original = comparand;
            ReportEventHandler newValue = (ReportEventHandler)Delegate.Combine(original, value);
            comparand = Interlocked.CompareExchange(ref Failed, newValue, original);
        } while (comparand != original);
    }

    /// <summary>
    /// Same compare-and-swap loop as AddFailureHandler, removing the handler instead.
    /// </summary>
    public void RemoveFailureHandler(ReportEventHandler value)
    {
        ReportEventHandler comparand = Failed;
        ReportEventHandler original;
        do
        {
            original = comparand;
            ReportEventHandler newValue = (ReportEventHandler)Delegate.Remove(original, value);
            comparand = Interlocked.CompareExchange(ref Failed, newValue, original);
        } while (comparand != original);
    }

    /// <summary>
    /// Converts milliseconds to stopwatch ticks, or -1 when negative or out of range.
    /// </summary>
    static long GetAdjustedExpTimeMS(long exp)
    {
        if (exp >= 0)
        {
            // Exact integer path when exp * Frequency cannot overflow; for example, 1500 ms at
            // 10,000,000 ticks per second gives 15,000,000 ticks. Larger values go through double
            // arithmetic if the result still fits.
            if (exp <= long.MaxValue / Stopwatch.Frequency)
                return exp * Stopwatch.Frequency / 1000;

            if (Stopwatch.Frequency <= 1000 || exp <= long.MaxValue * 1000d / Stopwatch.Frequency)
                return (long)((double)exp * Stopwatch.Frequency / 1000d);
        }

        return -1;
    }

    /// <summary>
    /// Returns how many entries were affected; a level not handled below does nothing and returns
    /// 0.
    /// </summary>
    public int TrimEntries(ExecutionLevel level)
    {
        int result = 0;

        switch (level)
        {
            case ExecutionLevel.Idle:
                // Disposes only entries that no context holds.
                lock (LockObject)
                {
                    for (int i = 0; i < _objectIndex; i++)
                    {
                        PoolEntry item = _list[i];
                        if (item == null || item.UseCount != 0)
                            continue;

                        FlushListItem(i, item);
                        result++;
                    }
                }
                break;

            case ExecutionLevel.Retire:
                // Disposes unused entries and marks busy ones with at least failure level 1, so
                // the last context to release each one disposes it. Both cases count toward the
                // result.
                lock (LockObject)
                {
                    for (int i = 0; i < _objectIndex; i++)
                    {
                        PoolEntry item = _list[i];
                        if (item == null)
                            continue;

                        if (item.UseCount == 0)
                            FlushListItem(i, item);
                        else if (item.FailureLevel < 1)
                            item.FailureLevel = 1;
                        result++;
                    }
                }
                break;

            case ExecutionLevel.All:
                // Disposes every entry, including ones still held by a running call.
                lock (LockObject)
                {
                    for (int i = 0; i < _objectIndex; i++)
                    {
                        PoolEntry item = _list[i];
                        if (item == null)
                            continue;

                        FlushListItem(i, item);
                        result++;
                    }
                }
                break;
        }

        return result;
    }

    /// <summary>
    /// Appends a new entry at the high-water mark and returns its index; throws once every slot up
    /// to capacity has been used.
    /// </summary>
    int AddNewHandle()
    {
        if (_objectIndex >= _list.Length)
            throw new CoreException(ManifestStrings.ResolveString(-42352072));

        _list[_objectIndex] = CreateHandle();
        return _objectIndex++;
    }

    /// <summary>
    /// Builds an entry but does not store it; callers place it in a slot. The request token is
    /// created first if missing, and the sweep timer is started if none runs and sweeping is
    /// enabled.
    /// </summary>
    PoolEntry CreateHandle()
    {
        EnsureResource();

        DeferredCallSite target = new DeferredCallSite(GetContext(), Factory, Binder, GetResource(), false);
        target.SetPriority(GetLimit());

        PoolEntry result = new PoolEntry(target, Stopwatch.GetTimestamp());

        if (_customCleanup == null && _waitExpiration >= 0)
            _customCleanup = new System.Threading.Timer(CleanupTimeout, null, _waitExpiration, _waitExpiration);

        return result;
    }

    /// <summary>
    /// Timer callback, also run directly by SetSweepIntervalMs.
    /// </summary>
    void CleanupTimeout
    (
        object state
    )
    {
        lock (LockObject)
        {
            bool schedule = false;

            long timestamp = Stopwatch.GetTimestamp();

            for (int i = 0; i < _objectIndex; i++)
            {
                PoolEntry item = _list[i];
                if (item == null)
                    continue;

                // Any live entry, even one disposed just below, resets the empty-sweep count.
                _customCleanupCounter = 0;
                schedule = true;

                // Only entries that no context holds and that have been idle longer than the sweep
                // interval in ticks are disposed.
                if (item.UseCount == 0 && _adjustedWaitExpirationMs >= 0 && timestamp - item.LastUsedTick > _adjustedWaitExpirationMs)
                    DisposeListItem(i, item);
            }

            // After 100 consecutive sweeps with no entries the timer disposes itself, and
            // CreateHandle restarts it for the next new entry. At the 600000 ms default that is
            // 100 ten-minute sweeps.
            if (!schedule && _customCleanup != null)
                if (++_customCleanupCounter >= 100)
                {
                    _customCleanupCounter = 0;
                    _customCleanup.Dispose();
                    _customCleanup = null;
                }
        }
    }

    void FlushListItem(int index, PoolEntry item)
    {
        DisposeListItem(index, item);
    }

    /// <summary>
    /// Frees the slot before disposing and points the round-robin start at it, so the next search
    /// reaches it first; the high-water mark is left as is.
    /// </summary>
    void DisposeListItem(int index, PoolEntry item)
    {
        _list[index] = null;
        _round_robin = index;
        item.Dispose();
    }

    public override BindingCache InvokeOnce(BindingCache target, object instance, MethodBase method, bool invokeAttributes)
    {
        return DeferredCallSite.EmitCallFor(target, this, Instance, instance, method, invokeAttributes);
    }

    /// <summary>
    /// Claims one entry for the call and keeps it across attempts unless GetList replaces it; the
    /// finally block releases the claim however the loop ends.
    /// </summary>
    public override object Execute(BindingCache requestState, object instance, MethodBase method, object[] parameters, out int resultCode)
    {
        CollectiveException result = null;
        IMethodCallLogger logger = DeferredCallSite.PrepareCall(requestState, this, Instance, method, parameters);
        ListExecutionContext listExecutionContext = new ListExecutionContext(this);

        try
        {
            object[] updated = parameters;
            bool cancel = false;
            try
            {
                // Attempts run from 0 to _maximumRepeat. Example: with _maximumRepeat 2, no
                // handlers and a RemoteProcessTerminatedException each time, every attempt
                // continues and the exceptions collect in result. After the third attempt the loop
                // ends and a CollectiveException holding three is thrown.
                for (int i = 0; i <= _maximumRepeat; i++)
                {
                    // Retries happen only once result holds an exception, so an abort swallowed
                    // while logging still ends with the collected exceptions thrown.
                    if (i > 0)
                    {
                        cancel = true;  // An abort raised while logging the retry ends the retries
                        logger.LogCall(method, updated);
                        cancel = false;
                    }

                    // Returns the same entry again unless it failed or aged out, in which case it
                    // is released and another is chosen.
                    PoolEntry item = listExecutionContext.GetList();

                    // The original arguments must be restored for a possible next attempt
                    if (i < _maximumRepeat && updated != null && updated.Length != 0)
                    {
                        // On first use a private array is allocated and the caller's array stays
                        // as updated. The copy is refreshed from updated before every attempt that
                        // could be followed by another. With _maximumRepeat 0 no copy is made, and
                        // the caller's array is passed as both arguments.
                        if (parameters == updated)
                            parameters = new object[updated.Length];
                        Array.Copy(updated, parameters, updated.Length);
                    }

                    try
                    {
                        // The current limit is reapplied on every attempt.
                        item.CallSite.SetPriority(GetLimit());

                        if (!_ignoreRepeatedFailure)
                            return item.CallSite.Execute(logger, Instance, instance, method, parameters, updated, out resultCode);

                        lock (item)
                            return item.CallSite.Execute(logger, Instance, instance, method, parameters, updated, out resultCode);
                    }
                    catch (Exception e)
                    {
                        // A terminated remote process gets level 2 and is retried by default; any
                        // other exception stops by default with no level.
                        int failState = e is RemoteProcessTerminatedException ? 2 : 0;

                        bool stop = failState == 0;
                        ReportEventHandler failed = Failed;
                        if (failed != null)
                        {
                            // Handlers see the default stop decision, the exception and the
                            // 1-based attempt number, and can set Cancel either way.
                            RetryCancelEventArgs args = new RetryCancelEventArgs(stop, e, i + 1);
                            args.SetRetryState(failState);
                            failed(this, args);
                            stop = args.Cancel;

                            // Handlers can only raise the retry state, never lower it.
                            if (args.GetRetryState() > failState)
                                failState = args.GetRetryState();
                        }

                        // Update the failure level of the entry
                        if (failState > 0)
                            listExecutionContext.SetExecuteFailState(failState);
                        else if (!stop)
                            listExecutionContext.SetExecuteFailState(1);

                        // Level 2 makes the entry be disposed at its next search or release. Level
                        // 1, set whenever a retry follows, makes GetList switch entries and
                        // dispose the old one once unused. A stopping TargetInvocationException is
                        // rethrown as is, even after earlier failures were collected.
                        if (stop && e is TargetInvocationException)
                            throw;

                        // The collector is created only when this failure will be retried and
                        // attempts remain. Without it the exception is rethrown directly, so a
                        // single attempt, or a stop on the first failure, surfaces the original
                        // exception.
                        if (!stop && result == null && i < _maximumRepeat)
                            result = new CollectiveException();

                        if (result == null)
                            throw;

                        result.AddInnerException(e);

                        // When stopping with collected failures, the loop ends and the collection
                        // is thrown after the context is released.
                        if (stop)
                            break;  // Leave the 'for' loop
                    }
                }
            }
            catch (OperationAbortException)
            {
                // Aborts are swallowed only when raised while logging a retry.
                if (!cancel)
                    throw;
            }
        }
        finally
        {
            listExecutionContext.Dispose();
        }

        // Reached only after failures were collected, when retries run out or a handler stops
        // them.
        throw result;
    }

    /// <summary>
    /// Tracks the one entry a single Execute call holds; list_index is its slot, or -1 when none is
    /// held.
    /// </summary>
    sealed class ListExecutionContext : IDisposable
    {
        ObjectPool engine;
        int list_index;

        PoolEntry list;

        public ListExecutionContext(ObjectPool engine)
        {
            this.engine = engine;
            list_index = -1;
        }

        public void Dispose()
        {
            if (list == null)
                return;

            // The claim is returned only if the slot still holds this entry; if it was flushed or
            // replaced meanwhile, nothing is decremented.
            lock (engine.LockObject)
                if (engine._list[list_index] == list)
                {
                    list.LastUsedTick = Stopwatch.GetTimestamp();

                    list.UseCount--;
                    // The last releaser disposes an entry that failed, or whose age from creation
                    // to this use passed the limit.
                    if (list.UseCount == 0)
                        if (list.FailureLevel != 0 || (engine._adjustedCreationExpirationMs >= 0 && list.LastUsedTick - list.CreatedTick > engine._adjustedCreationExpirationMs))
                            engine.FlushListItem(list_index, list);
                }

            // Cleared so that a second Dispose does nothing.
            list_index = -1;
            list = null;
        }

        public void SetExecuteFailState(int value)
        {
            // Levels only go up; zero, negative values or the absence of a held entry are ignored.
            if (list == null || value <= 0)
                return;

            lock (engine.LockObject)
                if (list.FailureLevel < value)
                    list.FailureLevel = value;
        }

        public PoolEntry GetList()
        {
            lock (engine.LockObject)
            {
                engine.EnsureResource();

                // The held entry is kept while healthy; the age limit forces a switch only when
                // this context is its sole user. Otherwise it is released here, and disposed when
                // unused, or at level 2 even if others still hold it.
                if (list != null)
                {
                    list.LastUsedTick = Stopwatch.GetTimestamp();
                    if (list.FailureLevel == 0)
                        if (list.UseCount != 1 || engine._adjustedCreationExpirationMs < 0 || list.LastUsedTick - list.CreatedTick <= engine._adjustedCreationExpirationMs)
                            return list;

                    list.UseCount--;
                    if (list.UseCount == 0 || list.FailureLevel == 2)
                    {
                        engine.FlushListItem(list_index, list);
                        list_index = -1;
                        list = null;
                    }
                }

                PoolEntry item = null;
                int index = -1;

                PoolEntry seek = null;
                int seekIndex = -1;

                if (engine._objectIndex > 0)
                {
                    // The search starts at the round-robin position, wrapped to 0 if compaction
                    // moved the mark below it. It visits each slot below the mark once, in
                    // circular order.
                    if (engine._round_robin >= engine._objectIndex)
                        engine._round_robin = 0;

                    list_index = engine._round_robin;
                    do
                    {
                        item = engine._list[list_index];
                        if (item != null)
                        {
                            // Entries at level 2, and unused entries past the age limit, are
                            // disposed during the search and treated as empty slots.
                            if (item.FailureLevel == 2 || item.UseCount == 0 && engine._adjustedCreationExpirationMs >= 0 && item.LastUsedTick - item.CreatedTick > engine._adjustedCreationExpirationMs)
                            {
                                engine.FlushListItem(list_index, item);
                                item = null;
                            }
                        }

                        if (item == null)
                        {
                            // Only the first empty slot in search order is remembered.
                            if (index < 0)
                                index = list_index;
                        }
                        else
                        {
                            // The first unused entry ends the search and is taken.
                            if (item.UseCount == 0)
                                break;
                            // Seek the entry with the lowest failure level and lowest load
                            if (seek == null ||
                                item.FailureLevel < seek.FailureLevel ||
                                item.UseCount < seek.UseCount && item.FailureLevel <= seek.FailureLevel)
                            {
                                seek = item;
                                seekIndex = list_index;
                            }
                        }

                        if (++list_index >= engine._objectIndex)
                            list_index = 0;
                    } while (list_index != engine._round_robin); // Only visit each entry once
                }

                // Fallback order: an empty slot seen in the search, else a new slot at the mark
                // while capacity remains, else the chosen busy entry, shared. Example: with
                // capacity 2 and both slots live at level 0 with use counts 3 and 1, the second
                // entry is shared and its count becomes 2.
                if (item == null || item.UseCount != 0)
                {
                    // No unused entries were available
                    list_index = index >= 0 || engine._objectIndex < engine._list.Length ? index : seekIndex;
                    // When there are no slots and no capacity, seekIndex is also -1 and
                    // AddNewHandle throws.
                    if (list_index < 0)
                        list_index = engine.AddNewHandle();
                    else if (list_index == index)
                        engine._list[list_index] = engine.CreateHandle();
                    else
                        list_index = seekIndex;

                    item = engine._list[list_index];
                }

                list = item;
                // The next search starts after the chosen slot.
                engine._round_robin = list_index + 1;
                if (engine._round_robin >= engine._objectIndex)
                    engine._round_robin = 0;

                item.LastUsedTick = list_index == seekIndex ? Stopwatch.GetTimestamp() : item.CreatedTick;

                // The claim is counted before the lock is released, so concurrent searches see the
                // entry as busy.
                item.UseCount++;
                return item;
            }
        }
    }

    /// <summary>
    /// One pooled call site with its bookkeeping. UseCount is the number of contexts holding it.
    /// FailureLevel 0 is healthy, 1 means retire once released, and 2 means dispose at the next
    /// search or release. Ticks come from Stopwatch.GetTimestamp.
    /// </summary>
    sealed class PoolEntry : IDisposable
    {
        public readonly DeferredCallSite CallSite;
        public readonly long CreatedTick;
        public long LastUsedTick;

        public int UseCount;
        public int FailureLevel;

        public PoolEntry(DeferredCallSite target, long timestamp)
        {
            CallSite = target;
            CreatedTick = timestamp;
        }

        public void Dispose()
        {
            CallSite.Dispose();
        }
    }
}
