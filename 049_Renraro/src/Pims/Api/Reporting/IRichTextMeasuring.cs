/*
 * Contract for finding the Size that an RTF string takes up when laid out at a given block width.
 */
using System.Drawing;

namespace Pims.Api.Reporting
{
    public interface IRichTextMeasuring
    {
        Size MeasureRtf(string rtf, int blockWidth);
    }
}
