// Restored for the build: the number/operand formatter the PDF writers call (declared in no copy; 015 calls the same
// members as MatrixFormatter.Format). Its callers put its text into PDF objects and content streams: the matrix
// operands before the page's transform operator (ImageGlue8/9 Bitmap), the matrix's element list (Matrix.ToString,
// each element followed by a separator), and PageRenderer2.BuildGradientKey's function and shading dictionaries.
// - Format(double): a PDF real number (ISO 32000-1, 7.3.3: decimal digits with an optional sign and point, never an
//   exponent), invariant culture, at most 5 fractional digits (the precision Annex C gives for reals).
// - Format(AffineMatrix2): the six operands a b c d e f of a PDF transform (8.3.4) in the order Matrix.ToString lists
//   the elements: ScaleX, ShearY, ShearX, ScaleY, OffsetX, OffsetY.
// - Format(ColorValue): the colour's components, the channels its model uses as ColorValue.IsEqualTo compares them
//   (Gray: Quaternary; CMYK: Primary, Secondary, Tertiary; Lab: Primary, Secondary, Tertiary, Quaternary).
// - FormatBounds(RectangleD): the rectangle as its two corners x0 y0 x1 y1 (a PDF rectangle, 7.9.5; BuildGradientKey
//   hands the mapped gradient axis as the shading's coordinates).
// - Format(ValueKind3): the colour space name of the model. The names are strings the code hides and no id of them
//   is shown: the member answers a placeholder naming itself and the model, as StringDecoder answers one naming the id.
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
