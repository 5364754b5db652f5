/*
 * Holds a rectangle as two corners whose coordinates may be stored in either order on each axis,
 * and fills it from text through a native entry point chosen by process bitness. The min and max
 * getters take the smaller or larger coordinate, and each setter writes whichever stored field
 * currently holds that extreme, so a reversed axis stays reversed. Equality treats a rectangle and
 * its axis-swapped copy as equal, and hashing and ordering normalize each axis before using it.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Internal;

[SecuritySafeCriticalAttribute]
internal struct PdfRect : IEquatable<PdfRect>, IComparable<PdfRect>
{
    [SuppressUnmanagedCodeSecurityAttribute()]
    private static class NativeMethods
    {
        /// <summary>
        /// Each entry point is declared once per library build. The _64 methods bind to the 64-bit
        /// library and the others to the 32-bit one, and EntryPoint gives both the same exported
        /// name.
        /// </summary>
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NPDFRect_get_String", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern String NPDFRect_get_String_64(IntPtr context, ref PdfRect rect);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NPDFRect_get_String", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern String NPDFRect_get_String(IntPtr context, ref PdfRect rect);
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NPDFRect_put_String", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern void NPDFRect_put_String(IntPtr context, ref PdfRect rect, [MarshalAs(UnmanagedType.LPWStr)] String value);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NPDFRect_put_String", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern void NPDFRect_put_String_64(IntPtr context, ref PdfRect rect, [MarshalAs(UnmanagedType.LPWStr)] String value);
    }

    /// <summary>
    /// The struct is passed by ref to the native calls, so the declared order x1, y1, x2, y2 is the
    /// sequential layout native code sees; reordering these fields changes that layout.
    /// </summary>
    private Double x1;

    private Double y1;
    private Double x2;
    private Double y2;

    public PdfRect(String value)
    {
        // A struct constructor must assign every field before this can be passed by ref, which
        // SetFromString does.
        x1 = 0;
        y1 = 0;
        x2 = 0;
        y2 = 0;

        SetFromString(value);
    }

    private Boolean IsXReversed()
    {
        // An axis is reversed when x1 > x2, or when x1 is NaN, but never when x2 is NaN. For
        // example, x1 = 5, x2 = 2 is reversed and x1 = 2, x2 = 5 is not.
        return !(x1 <= x2) && !Double.IsNaN(x2);
    }
    private Boolean IsYReversed()
    {
        return !(y1 <= y2) && !Double.IsNaN(y2);
    }

    public void SetFromString(String value)
    {
        LicenseGuard.Verify();
        // Product.Uses32Bit selects the library build; both paths pass this by ref so the native
        // call can write into the fields.
        if (Product.Uses32Bit)
        {
            NativeMethods.NPDFRect_put_String(NativeContextProvider.GetContext(), ref this, value);
        }
        else
        {
            NativeMethods.NPDFRect_put_String_64(NativeContextProvider.GetContext(), ref this, value);
        }
    }

    public Double GetMaxY()
    {
        return Math.Max(y1, y2);
    }

    public void SetMaxY(Double value)
    {
        // Writes the field that currently holds the larger y. With y1 = 10, y2 = 2 (reversed),
        // SetMaxY(12) sets y1 and keeps y2 = 2 as the minimum.
        if (IsYReversed())
        {
            y1 = value;
        }
        else
        {
            y2 = value;
        }
    }

    public Double GetMinX()
    {
        return MathHelper.Min(x1, x2);
    }

    public void SetMinX(Double value)
    {
        // On a reversed x axis x2 holds the smaller value, so the new minimum goes there.
        if (IsXReversed())
        {
            x2 = value;
        }
        else
        {
            x1 = value;
        }
    }

    public Double GetMinY()
    {
        return MathHelper.Min(y1, y2);
    }

    public void SetMinY(Double value)
    {
        // On a reversed y axis y2 holds the smaller value, so the new minimum goes there.
        if (IsYReversed())
        {
            y2 = value;
        }
        else
        {
            y1 = value;
        }
    }

    public Double GetMaxX()
    {
        return Math.Max(x1, x2);
    }

    public void SetMaxX(Double value)
    {
        if (IsXReversed())
        {
            x1 = value;
        }
        else
        {
            x2 = value;
        }
    }

    public Double GetWidth()
    {
        // Width is the absolute difference, so the stored order does not matter: x1 = 8, x2 = 3
        // gives 5.
        if (x1 > x2)
        {
            return x1 - x2;
        }

        return x2 - x1;
    }

    public void OffsetX(Double value)
    {
        // Sets the width by moving the larger-side field to the smaller plus value. With x1 = 2,
        // x2 = 7, OffsetX(4) makes x2 = 6; on a reversed axis x1 becomes x2 + value instead.
        if (IsXReversed())
        {
            x1 = x2 + value;
        }
        else
        {
            x2 = x1 + value;
        }
    }

    public Double GetHeight()
    {
        if (y1 > y2)
        {
            return y1 - y2;
        }

        return y2 - y1;
    }

    public void OffsetY(Double value)
    {
        // Same as OffsetX on the y axis: the field on the larger side becomes the smaller one plus
        // value.
        if (IsYReversed())
        {
            y1 = y2 + value;
        }
        else
        {
            y2 = y1 + value;
        }
    }

    public override Int32 GetHashCode()
    {
        Boolean xReversed = IsXReversed();
        Boolean yReversed = IsYReversed();

        // Hashes max y, then min y, then min x, then max x, so for non-NaN values a rectangle and
        // its axis-swapped copy, which Equals reports as equal, also get the same hash.
        Int32 hashCode = HashCombiner.Combine(19, (yReversed ? y1 : y2).GetHashCode());
        HashCombiner.Combine(ref hashCode, (yReversed ? y2 : y1).GetHashCode());
        HashCombiner.Combine(ref hashCode, (xReversed ? x2 : x1).GetHashCode());
        return HashCombiner.Combine(hashCode, (xReversed ? x1 : x2).GetHashCode());
    }

    public override Boolean Equals(Object obj)
    {
        PdfRect other;
        // Null or a boxed value of any other type returns false rather than throwing.
        if (obj is PdfRect)
        {
            other = (PdfRect)obj;
        }
        else
        {
            return false;
        }
        return Equals(other);
    }

    public Boolean Equals(PdfRect other)
    {
        // Each axis matches if its pair is equal in either order, so (x1, x2) = (1, 4) matches (4,
        // 1). Double.Equals treats NaN as equal to NaN.
        return (x1.Equals(other.x1)
                && x2.Equals(other.x2) ||
                x1.Equals(other.x2)
                && x2.Equals(other.x1)) &&
                (y1.Equals(other.y1) &&
                y2.Equals(other.y2) ||
                y1.Equals(other.y2) &&
                y2.Equals(other.y1));
    }

    public Int32 CompareTo(PdfRect other)
    {
        Int32 result;
        Double value;

        Boolean xReversed = IsXReversed();
        Boolean yReversed = IsYReversed();

        Boolean otherXReversed = other.IsXReversed();
        Boolean otherYReversed = other.IsYReversed();

        // Compares normalized coordinates in the same order the hash uses (max y, min y, min x,
        // max x), and the first difference decides.
        value = yReversed ? y1 : y2;
        if ((result = value.CompareTo(otherYReversed ? other.y1 : other.y2)) != 0)
        {
            return result;
        }

        value = yReversed ? y2 : y1;
        if ((result = value.CompareTo(otherYReversed ? other.y2 : other.y1)) != 0)
        {
            return result;
        }

        value = xReversed ? x2 : x1;
        if ((result = value.CompareTo(otherXReversed ? other.x2 : other.x1)) != 0)
        {
            return result;
        }

        value = xReversed ? x1 : x2;
        return value.CompareTo(otherXReversed ? other.x1 : other.x2);
    }

    public static Boolean operator ==(PdfRect left, PdfRect right)
    {
        // Both operators defer to Equals, so swapped corners compare equal here too.
        return left.Equals(right);
    }
    public static Boolean operator !=(PdfRect left, PdfRect right)
    {
        return !left.Equals(right);
    }
}
