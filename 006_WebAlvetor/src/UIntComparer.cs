/*
 * Comparer for uint that provides a three-way order, a coarse distance class, a wrapping 32-bit
 * difference and wrapping offset arithmetic.
 */
using System.Runtime.CompilerServices;
using WebAlvetor.ImageGlue;
using WebAlvetor.ImageGlue.Internal;

sealed class UIntComparer : PrimitiveComparer<uint>
{
    public UIntComparer()
    {
    }

    public override int Compare(uint x, uint y)
    {
        return (x < y) ? -1 : ((x > y) ? 1 : 0);
    }

    /// <summary>
    /// Sorts the gap into classes: 0 for equal, ±1 when the values differ by exactly one, and ±2
    /// otherwise, negative when x is smaller. So (5,7) gives -2, (6,7) gives -1, (8,7) gives 1 and
    /// (9,7) gives 2. The +1 cannot overflow, because it is only applied to the smaller value.
    /// </summary>
    public override int Difference(uint x, uint y)
    {
        if (x < y)
        {
            if (x + 1u < y)
            {
                return -2;
            }
            return -1;
        }
        else
        {
            if (x == y)
            {
                return 0;
            }
            if (x <= y + 1u)
            {
                return 1;
            }
            return 2;
        }
    }

    /// <summary>
    /// Unchecked subtraction read as an int: (3,5) wraps to 4294967294, which reads as -2. The sign
    /// matches Compare only while the values differ by less than 2^31.
    /// </summary>
    public override int CompareValues(uint x, uint y)
    {
        return (int)(x - y);
    }

    /// <summary>
    /// A uint plus an int is computed as long and truncated to 32 bits, so Offset(5, -2) is 3 and
    /// Offset(0, -1) wraps to 4294967295.
    /// </summary>
    public override uint Offset(uint value, int delta)
    {
        return (uint)(value + delta);
    }
}
