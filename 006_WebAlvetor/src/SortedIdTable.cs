/// <summary>
/// Keeps items under integer ids in ascending order behind a reader-writer lock whose scopes wait
/// up to 300000 ms. AddWithNewId reserves the next free id with a default value, which Set then
/// fills.
/// </summary>
internal sealed class SortedIdTable<T>
{
	private int nextId;

	private System.Collections.Generic.SortedDictionary<int, T> items = new System.Collections.Generic.SortedDictionary<int, T>();

	internal int Capacity = int.MaxValue;

	private System.Threading.ReaderWriterLock itemsLock = new System.Threading.ReaderWriterLock();

	private System.IDisposable AcquireReadLock()
	{
		return new IoHelpers.ReaderLockScope(itemsLock, 300000);
	}

	private System.IDisposable AcquireWriteLock()
	{
		return new IoHelpers.WriterLockScope(itemsLock, 300000);
	}

	public int GetCount()
	{
		using (AcquireReadLock())
		{
			return items.Count;
		}
	}

	public bool ContainsId(int key)
	{
		using (AcquireReadLock())
		{
			return items.ContainsKey(key);
		}
	}

	public int AddWithNewId()
	{
		using (AcquireWriteLock())
		{
			if (items.Count == Capacity)
			{
				throw new System.OverflowException("Sorry, no room left.");
			}
			// Ids run from 0 to Capacity inclusive, and the scan wraps to 0 after Capacity. With
			// Capacity 3, nextId 2 and ids 2 and 3 taken, it returns 0 and sets nextId to 1.
			while (items.ContainsKey(nextId))
			{
				if (nextId == Capacity)
				{
					nextId = 0;
				}
				else
				{
					nextId++;
				}
			}
			items.Add(nextId, default(T));
			int result = nextId;
			nextId = result == Capacity ? 0 : result + 1;
			return result;
		}
	}

	public T Get(int key)
	{
		using (AcquireReadLock())
		{
			// A missing key makes the SortedDictionary indexer throw KeyNotFoundException.
			return items[key];
		}
	}

	public void Set(int key, T val)
	{
		using (AcquireWriteLock())
		{
			items[key] = val;
		}
	}

	public void Remove(int key)
	{
		using (AcquireWriteLock())
		{
			items.Remove(key);
		}
	}

	public void ForEach(System.Action<System.Collections.Generic.KeyValuePair<int, T>> action)
	{
		using (AcquireReadLock())
		{
			foreach (System.Collections.Generic.KeyValuePair<int, T> item in items)
			{
				action(item);
			}
		}
	}
}
