using System.Globalization;

// A Word frame's bounds as the rectangle text of a new annotation row.
internal sealed partial class FloatRectangle
{
    public string ToRectString(double pageHeight)
    {
        double left = X;
        double right = (double)X + Width;
        double top = pageHeight - Y;
        double bottom = top - Height;
        return left.ToString(NumberFormatInfo.InvariantInfo) + " " + bottom.ToString(NumberFormatInfo.InvariantInfo) + " "
            + right.ToString(NumberFormatInfo.InvariantInfo) + " " + top.ToString(NumberFormatInfo.InvariantInfo);
    }
}
