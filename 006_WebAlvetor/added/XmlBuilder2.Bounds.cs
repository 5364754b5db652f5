using System.Text;

internal static partial class XmlBuilder2
{
    public static string FormatBounds(double left, double top, double right, double bottom, int offset)
    {
        StringBuilder text = new StringBuilder("[token XmlBuilder2.FormatBounds]");
        foreach (double value in new double[] { left, top, right, bottom }) text.Append(' ').Append(InvariantNumbers.FormatNumber(value));
        text.Append(' ').Append(InvariantNumbers.FormatNumber(offset));
        return text.ToString();
    }

    public static string CreateBounds(double left, double top, double right, double bottom, int offset)
    {
        return FormatBounds(left, top, right, bottom, offset);
    }
}
