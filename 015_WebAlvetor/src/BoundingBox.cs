/*
 * Mutable integer rectangle stored as top-left X and Y plus Width and Height, with far edges and
 * corners computed on demand as sums. Size and location go in and out as GridCell and IntPair
 * values. Equality compares all four fields, both in the typed Equals and in the operators.
 */
using System;
using System.Runtime.InteropServices;

/*
<summary>
The arrangement of a rectangle in the X and Y plane.
<para>
int x <br/> 
int y <br/> 
int width <br/> 
int height
</para>
</summary>
*/
[StructLayout(LayoutKind.Auto)]
internal struct BoundingBox : IEquatable<BoundingBox>
{
    /*
    <summary>x-component</summary> 
    */
    public int X;

    /*
    <summary>y-component</summary> 
    */
    public int Y;

    /*
    <summary>x-component extent</summary> 
    */
    public int Width;

    /*
    <summary>y-component extent</summary> 
    */
    public int Height;

    public BoundingBox(int x, int y, int width, int height)
    {
        X = x;
        Y = y;
        Width = width;
        Height = height;
    }

    public int GetX()
    {
        return X;
    }

    /// <summary>
    /// The far edge is X plus Width, so X 2 with Width 4 gives 6; this is plain int addition and
    /// wraps in an unchecked context.
    /// </summary>
    public int GetRight()
    {
        return X + Width;
    }

    public int GetY()
    {
        return Y;
    }

    /// <summary>
    /// Same rule vertically: Y 3 with Height 5 gives 8.
    /// </summary>
    public int GetBottom()
    {
        return Y + Height;
    }

    public GridCell GetSize()
    {
        return new GridCell(Width, Height);
    }

    /// <summary>
    /// Width comes from the cell's Row and Height from its Column, matching GetSize, which puts
    /// Width first and Height second into the GridCell.
    /// </summary>
    public void SetSize(GridCell s)
    {
        Width = s.Row;
        Height = s.Column;
    }

    public IntPair GetLocation()
    {
        return new IntPair(X, Y);
    }

    public void SetLocation(IntPair p)
    {
        X = p.X;
        Y = p.Y;
    }

    public IntPair GetTopRight()
    {
        return new IntPair(X + Width, Y);
    }

    public IntPair GetBottomLeft()
    {
        return new IntPair(X, Y + Height);
    }

    /// <summary>
    /// Example: box (2, 3, 4, 5) gives the point (6, 8).
    /// </summary>
    public IntPair GetBottomRight()
    {
        return new IntPair(X + Width, Y + Height);
    }

    /// <summary>
    /// ValueType.Equals compares the boxed struct field by field, so a boxed box with the same four
    /// values is equal here too.
    /// </summary>
    public override bool Equals(object obj)
    {
        return base.Equals(obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public bool Equals(BoundingBox other)
    {
        if (!X.Equals(other.X)) return false;
        if (!Y.Equals(other.Y)) return false;
        if (!Width.Equals(other.Width)) return false;
        if (!Height.Equals(other.Height)) return false;

        return true;
    }

    public static bool operator ==(BoundingBox lhs, BoundingBox rhs)
    {
        if (lhs.X != rhs.X) return false;
        if (lhs.Y != rhs.Y) return false;
        if (lhs.Width != rhs.Width) return false;
        if (lhs.Height != rhs.Height) return false;

        return true;
    }

    /// <summary>
    /// Returns true at the first field that differs, so it always gives the opposite of ==.
    /// </summary>
    public static bool operator !=(BoundingBox lhs, BoundingBox rhs)
    {
        if (lhs.X != rhs.X) return true;
        if (lhs.Y != rhs.Y) return true;
        if (lhs.Width != rhs.Width) return true;
        if (lhs.Height != rhs.Height) return true;

        return false;
    }
}
