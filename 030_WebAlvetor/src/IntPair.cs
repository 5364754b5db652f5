/*
 * Holds two Int32 values as a value type and compares pairs field by field through the typed
 * Equals and the equality operators.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Auto layout lets the runtime arrange the fields, so the struct has no fixed memory layout for
/// native code.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct IntPair : IEquatable<IntPair> {
   public Int32 First;
   public Int32 Second;

   public IntPair(Int32 first, Int32 second) {
     First = first;
     Second = second;
   }

   public override bool Equals(Object obj) {
      return base.Equals(obj);
   }

   public override int GetHashCode() {
      return base.GetHashCode();
   }

   public bool Equals(IntPair other) {
      return First.Equals(other.First) && Second.Equals(other.Second);
   }

   /// <summary>
   /// Pairs are equal only when both First and Second match, and != is the exact negation of this.
   /// </summary>
   public static bool operator ==(IntPair left, IntPair right) {
      return left.First == right.First && left.Second == right.Second;
   }

   public static bool operator !=(IntPair left, IntPair right) {
      return left.First != right.First || left.Second != right.Second;
   }
}
