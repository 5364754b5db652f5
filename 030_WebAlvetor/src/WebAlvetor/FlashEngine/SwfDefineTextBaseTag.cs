/*
 * Text definition tag holding bounds, its own matrix and its text records. Bounds and hit tests
 * pass Bounds to the inherited helpers, so the tag's Matrix, the records and the ratio are not
 * consulted there.
 */
namespace WebAlvetor.FlashEngine
{
    using System.Collections.Generic;
    using System.Drawing;

    internal abstract class SwfDefineTextBaseTag : SwfVisualTag
    {
        public Rectangle Bounds;
        public SwfMatrix Matrix;
        public List<SwfTextRecord> Records;

        public override RectD GetBounds(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, MatrixD matrix)
        {
            return GetBounds(Bounds, matrix);
        }

        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, double x, double y)
        {
            return HitTest(Bounds, x, y);
        }

        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, RectD rect)
        {
            return HitTest(Bounds, rect);
        }
    }
}
