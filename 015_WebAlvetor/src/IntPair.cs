/*
 * Plain pair of ints that the typed Equals and the == and != operators compare field by field,
 * while the object overloads of Equals and GetHashCode defer to ValueType.
 */
using System;

internal struct IntPair : IEquatable<IntPair>
{
    public int X;
    public int Y;
    public IntPair (int x, int y)
    {
        X = x;
        Y = y;
    }
    public override bool Equals (object other)
    {
        return base.Equals (other);
    }
    public override int GetHashCode ()
    {
        return base.GetHashCode ();
    }
    public bool Equals (IntPair other)
    {
        return X.Equals (other.X) && Y.Equals (other.Y);
    }
    public static bool operator == (IntPair left, IntPair right)
    {
        return left.X == right.X && left.Y == right.Y;
    }
    public static bool operator != (IntPair left, IntPair right)
    {
        return left.X != right.X || left.Y != right.Y;
    }
}
