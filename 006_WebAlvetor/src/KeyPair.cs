/*
 * Wraps a two-item value tuple so a pair can be compared, hashed, converted and indexed as one
 * value. Equality, hashing and ordering delegate to the tuple or to Utilities helpers, so pairs
 * with equal items are equal and sort by the first item, then by the second. Conversions to and
 * from ValueTuple are implicit, and those involving the reference Tuple type are explicit.
 */
using System;
using System.Collections;
using System.Diagnostics;

struct KeyPair<T0, T1> : System.IComparable, System.IComparable<KeyPair<T0, T1>>, System.IEquatable<KeyPair<T0, T1>>, IStructuralComparable, IStructuralEquatable, System.Runtime.CompilerServices.ITuple
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.ValueTuple<T0, T1> items;

    public KeyPair(in T0 item1, in T1 item2)
    {
        items = new System.ValueTuple<T0, T1>(item1, item2);
    }

    public KeyPair(Tuple<T0, T1> source)
    {
        // A null source is rejected with ArgumentNullException. The explicit conversion from Tuple
        // goes through here and hits the same check.
        if (source == null)
        {
            throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42398548));
        }
        items = new System.ValueTuple<T0, T1>(source.Item1, source.Item2);
    }

    public KeyPair(in System.ValueTuple<T0, T1> value)
    {
        items = value;
    }

    internal Pair<T0, T1> AsRef()
    {
        return new Pair<T0, T1>(items);
    }

    int System.Runtime.CompilerServices.ITuple.Length
    {
        get
        {
            return 2;
        }
    }

    object? System.Runtime.CompilerServices.ITuple.this[int index]
    {
        get
        {
            return Utilities.GetTupleItem(ref items, index);
        }
    }

    public T0 GetFirst()
    {
        return items.Item1;
    }

    public void SetFirst(T0 value)
    {
        // The setters change this struct's own field. Called on a copy, such as a value read from
        // a property, they leave the original untouched.
        items.Item1 = value;
    }

    public T1 GetSecond()
    {
        return items.Item2;
    }

    public void SetSecond(T1 value)
    {
        items.Item2 = value;
    }

    public override string ToString()
    {
        return items.ToString();
    }

    public override int GetHashCode()
    {
        return items.GetHashCode();
    }

    public override bool Equals(object? obj)
    {
        // A boxed ValueTuple<T0, T1> with equal items also counts as equal, because the fallback
        // passes obj to the tuple's own Equals.
        if (obj is KeyPair<T0, T1> pair)
        {
            return items.Equals(pair.items);
        }
        return items.Equals(obj);
    }

    int System.IComparable.CompareTo(object? other)
    {
        // Pairs and value tuples are ordered item by item. Null sorts before this pair (result 1),
        // and any other type is rejected with ArgumentException.
        if (other is KeyPair<T0, T1> pair)
        {
            return items.CompareTo(pair.items);
        }
        if (other is System.ValueTuple<T0, T1> valueTuple)
        {
            return items.CompareTo(valueTuple);
        }
        if (other != null)
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42398533));
        }
        return 1;
    }

    public bool Equals(KeyPair<T0, T1> other)
    {
        return items.Equals(other.items);
    }

    public int CompareTo(KeyPair<T0, T1> other)
    {
        return items.CompareTo(other.items);
    }

    int IStructuralEquatable.GetHashCode(IEqualityComparer comparer)
    {
        return Utilities.StructuralHashCode(ref items, comparer);
    }

    bool IStructuralEquatable.Equals(object? other, IEqualityComparer comparer)
    {
        // Pairs are compared item by item with the supplied comparer; any other value goes to the
        // Utilities helper.
        if (other is KeyPair<T0, T1> pair)
        {
            return comparer.Equals(items.Item1, pair.items.Item1) && comparer.Equals(items.Item2, pair.items.Item2);
        }
        return Utilities.StructuralEquals(ref items, other, comparer);
    }

    int IStructuralComparable.CompareTo(object? other, IComparer comparer)
    {
        // The ordering is lexicographic. With a default comparer, (1, 5) against (1, 3) ties on
        // the first items, so the second items decide and the result is positive.
        if (!(other is KeyPair<T0, T1> pair))
        {
            return Utilities.StructuralCompare(ref items, other, comparer);
        }
        int result = comparer.Compare(items.Item1, pair.items.Item1);
        if (result != 0)
        {
            return result;
        }
        return comparer.Compare(items.Item2, pair.items.Item2);
    }

    public static explicit operator KeyPair<T0, T1>(Tuple<T0, T1> value)
    {
        return new KeyPair<T0, T1>(value);
    }

    public static explicit operator Tuple<T0, T1>(KeyPair<T0, T1> value)
    {
        return new Tuple<T0, T1>(value.items.Item1, value.items.Item2);
    }

    public static implicit operator KeyPair<T0, T1>(System.ValueTuple<T0, T1> value)
    {
        return new KeyPair<T0, T1>(in value);
    }

    public static implicit operator System.ValueTuple<T0, T1>(KeyPair<T0, T1> value)
    {
        return value.items;
    }
}
