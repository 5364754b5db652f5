/*
 * Inclusive integer interval ordered by start, then by end. Equality, the comparison operators and
 * CompareTo all go through Compare, so two ranges are equal exactly when both ends match. No order
 * between start and end is enforced.
 */
using System;

internal struct IntRange : IComparable<IntRange>, IEquatable<IntRange>
{
      private int start;
      private int end;

      public IntRange(int start, int end)
      {
            this.SetStart(start);
            this.SetEnd(end);
      }

      public readonly int GetStart() => this.start;

      public void SetStart(int value) => this.start = value;

      public readonly int GetEnd() => this.end;

      public void SetEnd(int value) => this.end = value;

      /// <summary>
      /// Both ends count: (3, 7) contains 3 and 7. A range whose start is greater than its end
      /// contains nothing.
      /// </summary>
      internal bool Contains(int value) => value >= this.GetStart() && value <= this.GetEnd();

      /// <summary>
      /// Checks only the two endpoints, which is enough because the range is contiguous.
      /// </summary>
      internal bool ContainsRange(IntRange range)
      {
            return this.Contains(range.GetStart()) && this.Contains(range.GetEnd());
      }

      /// <summary>
      /// The end decides only on a tie of starts: (1, 5) sorts before (1, 9), and (2, 0) sorts
      /// after (1, 9).
      /// </summary>
      public static int Compare(IntRange a, IntRange b)
      {
            return a.GetStart() == b.GetStart() ? a.GetEnd().CompareTo(b.GetEnd()) : a.GetStart().CompareTo(b.GetStart());
      }

      public int CompareTo(IntRange a) => IntRange.Compare(this, a);

      public bool Equals(IntRange a) => IntRange.Compare(this, a) == 0;

      public static bool operator <(IntRange a, IntRange b) => IntRange.Compare(a, b) < 0;

      public static bool operator >(IntRange a, IntRange b) => IntRange.Compare(a, b) > 0;

      public static bool operator <=(IntRange a, IntRange b) => IntRange.Compare(a, b) <= 0;

      public static bool operator >=(IntRange a, IntRange b) => IntRange.Compare(a, b) >= 0;

      public static bool operator ==(IntRange a, IntRange b) => IntRange.Compare(a, b) == 0;

      public static bool operator !=(IntRange a, IntRange b) => IntRange.Compare(a, b) != 0;

      public override bool Equals(object a) => a is IntRange && IntRange.Compare(this, (IntRange) a) == 0;

      /// <summary>
      /// Uses both fields, matching what Compare treats as equal.
      /// </summary>
      public override int GetHashCode()
      {
            return (391 + this.GetStart().GetHashCode()) * 23 + this.GetEnd().GetHashCode();
      }
}
