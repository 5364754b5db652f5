// The number/operand formatter the PDF writers call.
using System.Globalization;
using System.Text;

internal static class Formatter
{
    public static string Format(double value)
    {
        return value.ToString("0.#####", CultureInfo.InvariantCulture);
    }

    public static string Format(AffineMatrix2 matrix)
    {
        return Join(matrix.ScaleX, matrix.ShearY, matrix.ShearX, matrix.ScaleY, matrix.OffsetX, matrix.OffsetY);
    }

    public static string Format(ColorValue color)
    {
        switch (color.GetModel())
        {
            case ValueKind3.Gray:
                return Join(color.Quaternary);
            case ValueKind3.CMYK:
                return Join(color.Primary, color.Secondary, color.Tertiary);
            default:
                return Join(color.Primary, color.Secondary, color.Tertiary, color.Quaternary);
        }
    }

    public static string FormatBounds(RectangleD bounds)
    {
        return Join(bounds.X, bounds.Y, bounds.X + bounds.Width, bounds.Y + bounds.Height);
    }

    public static string Format(ValueKind3 model)
    {
        return "[token Formatter.Format(ValueKind3." + model + ")]";
    }

    private static string Join(params double[] values)
    {
        StringBuilder text = new StringBuilder();
        foreach (double value in values)
        {
            if (text.Length > 0)
                text.Append(' ');
            text.Append(Format(value));
        }
        return text.ToString();
    }
}
