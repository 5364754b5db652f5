/*
 * A thread-safe table that maps int ids to values, with new ids handed out by AddWithNewKey. Every
 * operation runs inside a read or write scope over one ReaderWriterLock, created with a 300000
 * timeout. Reads can overlap, while adds, sets and removals run one at a time. New ids are
 * reserved with default(T) and filled in later with Set.
 */
using System;
using System.Collections.Generic;
using System.Threading;

internal sealed class SyncIdTable<T>
{
    private int _nextId;
    private SortedDictionary<int, T> _items = new SortedDictionary<int, T>();
    /// <summary>
    /// Highest id handed out. Ids run from 0 up to MaxId inclusive and then wrap back to 0.
    /// </summary>
    internal int MaxId = int.MaxValue;
    private ReaderWriterLock _lock = new ReaderWriterLock();

    public SyncIdTable()
    {
    }

    private IDisposable ReadLock()
    {
        return new LockHelpers.ReadLockScope(_lock, 300000);
    }

    private IDisposable WriteLock()
    {
        return new LockHelpers.WriteLockScope(_lock, 300000);
    }

    public int Count()
    {
        using (ReadLock())
        {
            return _items.Count;
        }
    }

    public bool ContainsKey(int key)
    {
        using (ReadLock())
        {
            return _items.ContainsKey(key);
        }
    }

    public int AddWithNewKey()
    {
        using (WriteLock())
        {
            // Throws once the count reaches MaxId.
            if (_items.Count == MaxId)
                throw new OverflowException(StringTable.adwg(1990412529));
            // Scans forward from _nextId for a free id, wrapping from MaxId to 0. For example,
            // with MaxId 3, ids 0 and 1 taken and _nextId at 0, id 2 is returned and _nextId
            // becomes 3.
            while (_items.ContainsKey(_nextId))
            {
                if (_nextId == MaxId)
                    _nextId = 0;
                else
                    _nextId++;
            }
            _items.Add(_nextId, default(T));
            int id = _nextId;
            // Wrapping here keeps id + 1 from overflowing when MaxId is int.MaxValue.
            _nextId = id == MaxId ? 0 : id + 1;
            return id;
        }
    }

    public T Get(int key)
    {
        using (ReadLock())
        {
            // A key that is not in the table throws KeyNotFoundException from the SortedDictionary
            // indexer.
            return _items[key];
        }
    }

    public void Set(int key, T value)
    {
        using (WriteLock())
        {
            _items[key] = value;
        }
    }

    public void Remove(int key)
    {
        using (WriteLock())
        {
            _items.Remove(key);
        }
    }

    public void ForEachEntry(Action<KeyValuePair<int, T>> action)
    {
        using (ReadLock())
        {
            // Entries arrive in ascending key order, and the read lock is held for the whole walk,
            // including each action call.
            foreach (KeyValuePair<int, T> entry in _items)
                action(entry);
        }
    }
}
