/*
 * Walks an AtomList by index, starting at -1, and remembers its Count at construction. Every
 * MoveNext compares that Count with the live one and throws InvalidOperationException if items
 * were added or removed. Current throws unless the last MoveNext returned true with a non-null
 * item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
internal sealed class AtomListEnumerator : IEnumerator<Atom>
{
    private AtomList list;
    private int index;
    private int count;
    private Atom current;
    public AtomListEnumerator(AtomList list)
    {
        this.list = list;
        index = -1;
        count = list.Count;
        current = null;
    }
    void IDisposable.Dispose()
    {
    }
    public Atom Current
    {
        get
        {
            if (current == null) throw new InvalidOperationException();
            return current;
        }
    }
    object IEnumerator.Current
    {
        get
        {
            return Current;
        }
    }
    public bool MoveNext()
    {
        index++;
        current = null;
        // Reset does not re-read Count, so a list that has changed keeps throwing.
        if (count != list.Count) throw new InvalidOperationException();
        if ((index < 0) || (index >= count)) return false;
        current = list[index];
        return true;
    }
    public void Reset()
    {
        index = -1;
        current = null;
    }
}
