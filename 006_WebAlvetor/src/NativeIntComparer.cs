using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class NativeIntComparer : IEqualityComparer<IntPtr>, IComparer<IntPtr>
{
	/// <summary>
	/// Constructs a new instance.
	/// </summary>
	public NativeIntComparer() { }
	/// <summary>
	/// Returns true if two keys are equal.
	/// </summary>
	/// <param name="x">First key.</param>
	/// <param name="y">Second key.</param>
	/// <returns>True if keys compare equally.</returns>
	public bool Equals(IntPtr x, IntPtr y) {
		return x == y; }
	/// <summary>
	/// Computes a hash value for a given key.
	/// </summary>
	/// <param name="obj">Key to compute.</param>
	/// <returns>Hash value.</returns>
	public int GetHashCode(IntPtr obj) {
		return obj.GetHashCode(); }
	/// <summary>
	/// Determines which key comes first, in a sortable comparison.
	/// </summary>
	/// <param name="x">First key.</param>
	/// <param name="y">Second key.</param>
	/// <returns>Negative if x comes first, positive if y comes first, zero for equal.</returns>
	public int Compare(IntPtr x, IntPtr y) {
		// IntPtr.Size picks the conversion, so ToInt32 never sees a value that does not fit. The
		// comparison is signed, so values with the top bit set sort before small positive ones.
		if (IntPtr.Size <= 4) {
			int lhs = x.ToInt32();
			int rhs = y.ToInt32();
			// Explicit comparisons are used instead of subtraction, which could overflow for
			// values far apart.
			if (lhs < rhs) {
				return -1; }
			else {
				return lhs > rhs ? 1 : 0; } }
		else {
			// On 64-bit processes the full width is compared, so handles differing only in the
			// upper 32 bits still order correctly.
			long lhs = x.ToInt64();
			long rhs = y.ToInt64();
			if (lhs < rhs) {
				return -1; }
			else {
				return lhs > rhs ? 1 : 0; } } }
}
