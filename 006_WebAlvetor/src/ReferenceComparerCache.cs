/// <summary>
/// Hands out one shared comparer for IntPair and ColorSpacePair that uses each type's == operator
/// and GetHashCode. GetComparer casts with as, so for any T other than those two it returns null.
/// One instance exists per closed type argument T.
/// </summary>
internal static class ReferenceComparerCache<T>
{
    public static System.Collections.Generic.IEqualityComparer<T> GetComparer()
    {
        return ReferenceComparerCache<T>.ReferenceComparer.SharedInstance as System.Collections.Generic.IEqualityComparer<T>;
    }

    private sealed class ReferenceComparer
        : System.Collections.Generic.IEqualityComparer<IntPair>,
        System.Collections.Generic.IEqualityComparer<ColorSpacePair>
    {
        public ReferenceComparer()
        {
        }

        public static readonly ReferenceComparerCache<T>.ReferenceComparer SharedInstance = new ReferenceComparerCache<T>.ReferenceComparer();
        public bool Equals(IntPair x, IntPair y)
        {
            return x == y;
        }

        public int GetHashCode(IntPair value)
        {
            return value.GetHashCode();
        }

        public bool Equals(ColorSpacePair x, ColorSpacePair y)
        {
            return x == y;
        }

        public int GetHashCode(ColorSpacePair value)
        {
            return value.GetHashCode();
        }
    }
}
