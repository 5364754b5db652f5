using System.Globalization;

// Restored for the build: ImageGlue.2 writes a Word frame's bounds (WordFrameReader.ReadFrameBounds: the range's
// position relative to the page, in points from the top left, height from the font size) as the rectangle text of
// a new annotation row: `item.Bounds.ToRectString(pageHeight)`. The same rows' rectangle text is read back by
// NumberListParser.ParseFourNumbers (four numbers, single spaces, invariant culture) and compared by
// ReportWriter.ClampAxisBounds as min x, min y, max x, max y: the PDF rectangle [llx lly urx ury] (PDF 32000-1
// 7.9.5), with y flipped against the page height.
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
