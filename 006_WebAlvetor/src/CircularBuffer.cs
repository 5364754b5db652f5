using System;
using System.Diagnostics;

/// <summary>
/// Queue that holds the last set of values recorded. When an item is put into the queue
/// at capacity, the first enqueued item is replaced with the queued item.
/// </summary>
internal sealed class CircularBuffer<T>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    T[] items;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    int next; // index of next write into queue

    private CircularBuffer() : base()
    {

    }

    /// <summary>
    /// Queue constructor.
    /// </summary>
    /// <param name="capacity">The capacity of the queue.</param>
    public CircularBuffer( int capacity )
        : base()
    {
        // A capacity of zero makes every Add throw, since the modulo divides by zero.
        items = new T[capacity];
        next = 0;
    }

    public void Clear()
    {
        // Only the write position is reset; old items stay in the array but are out of range for
        // reads.
        next = 0;
    }

    public void Add( T value )
    {
        // This is the deviation from a strict queue.
        items[next++ % items.Length] = value;
    }
    public int GetCount()
    {
        if( next >= items.Length )
        {
            return items.Length;
        }
        return next;
    }

    /// <summary>
    /// Index 0 is the most recent item; with capacity 3 after adding a,b,c,d, [0] is d, [1] is c
    /// and [2] is b.
    /// </summary>
    public T this[int index]
    {
        get
        {
            if( index < 0 || index >= GetCount() )
            {
                throw new ArgumentOutOfRangeException();
            }
            return items[( next - index - 1 ) % items.Length];
        }
        set
        {
            if( index < 0 || index >= GetCount() )
            {
                throw new ArgumentOutOfRangeException();
            }
            items[( next - index - 1 ) % items.Length] = value;
        }
    }
    /// <summary>
    /// The array is ordered newest first, matching the indexer.
    /// </summary>
    internal T[] ToArray()
    {
        T[] items = new T[GetCount()];
        for( int n0 = 0; n0 < items.Length; n0++ )
        {
            items[n0] = this[n0];
        }
        return items;
    }

}
