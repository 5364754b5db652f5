/*
 * A mutable two-field value type that compares, hashes and orders by its fields. It takes part in
 * structural comparisons with other pairs, ValueTuples of the same types and any two-item ITuple,
 * and gives ITuple index access to both fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct Pair<T0, T1> : IComparable<Pair<T0, T1>>, IEquatable<Pair<T0, T1>>, IStructuralComparable, IStructuralEquatable, ITuple
{
	public T0 First;

	public T1 Second;

	public Pair(in T0 a, in T1 b)
	{
		First = a;
		Second = b;
	}

	public Pair(in ValueTuple<T0, T1> a)
	{
		First = a.Item1;
		Second = a.Item2;
	}

	public override string ToString() { return string.Concat(ManifestStrings.ResolveString(-42041776), First?.ToString(), ManifestStrings.ResolveString(-42041696), Second?.ToString(), ManifestStrings.ResolveString(-42041671)); }

	/// <summary>
	/// Starts from 8 and folds in the first hash and then the second, with null fields as 0; the
	/// structural overload uses the same scheme with its comparer.
	/// </summary>
	public override int GetHashCode() { return Utilities.HashCombine(Utilities.HashCombine(8, First == null ? 0 : First.GetHashCode()), Second == null ? 0 : Second.GetHashCode()); }

	public override bool Equals(object a)
	{
		if (a is Pair<T0, T1> b)
			return Equals(b);
		return false;
	}

	public bool Equals(Pair<T0, T1> a) { return EqualityComparer<T0>.Default.Equals(First, a.First) && EqualityComparer<T1>.Default.Equals(Second, a.Second); }
	/// <summary>
	/// Orders by First and consults Second only on a tie, so (1, 5) against (1, 3) compares 5 with
	/// 3.
	/// </summary>
	public int CompareTo(Pair<T0, T1> a) { var b = Comparer<T0>.Default.Compare(First, a.First); if (b == 0) return Comparer<T1>.Default.Compare(Second, a.Second); return b; }

	int IStructuralEquatable.GetHashCode(IEqualityComparer a) { return Utilities.HashCombine(Utilities.HashCombine(8, First == null ? 0 : a.GetHashCode(First)), Second == null ? 0 : a.GetHashCode(Second)); }

	bool IStructuralEquatable.Equals(object a, IEqualityComparer b)
	{
		if (a is Pair<T0, T1> c)
			return b.Equals(First, c.First) && b.Equals(Second, c.Second);

		if (a is ValueTuple<T0, T1> d)
			return b.Equals(First, d.Item1) && b.Equals(Second, d.Item2);

		// Any other two-item tuple is compared item by item through its indexer.
		if (a is not ITuple e || e.Length != 2)
			return false;

		return b.Equals(First, e[0]) && b.Equals(Second, e[1]);
	}

	/// <summary>
	/// Null compares as greater (1); a non-null value that is not a two-item tuple throws
	/// ArgumentException.
	/// </summary>
	int IStructuralComparable.CompareTo(object a, IComparer b) { if (a is Pair<T0, T1> c) { var d = b.Compare(First, c.First); if (d == 0) return b.Compare(Second, c.Second); return d; } else if (a is ValueTuple<T0, T1> r) { var d = b.Compare(First, r.Item1); if (d == 0) return b.Compare(Second, r.Item2); return d; } else if (a is not ITuple e || e.Length != 2) { if (a != null) throw new ArgumentException(ManifestStrings.ResolveString(-42222771)); return 1; } else { var d = b.Compare(First, e[0]); if (d == 0) return b.Compare(Second, e[1]); return d; } }
	int ITuple.Length { get { return 2; } }

	/// <summary>
	/// Only indexes 0 and 1 are valid; any other index throws.
	/// </summary>
	object ITuple.this[int a] { get { switch (a) { case 0: return First; case 1: return Second; default: throw new IndexOutOfRangeException(ManifestStrings.ResolveString(-42008770)); } } }
}
