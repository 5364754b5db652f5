/*
 * Holds a shape's fixed bounds and paths, and answers bounds and hit tests by passing Bounds to
 * the inherited helpers. As a result, the ratio argument has no effect.
 */
namespace WebAlvetor.FlashEngine
{
    using System.Collections.Generic;
    using System.Drawing;

    internal abstract class SwfDefineShapeBaseTag : SwfVisualTag
    {
        public Rectangle Bounds;
        public List<SwfPath> Paths;

        public override RectD GetBounds(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, MatrixD matrix)
        {
            return GetBounds(Bounds, matrix);
        }

        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, double x, double y)
        {
            // Both hit-test overloads use Bounds alone; Paths play no part.
            return HitTest(Bounds, x, y);
        }

        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, RectD rect)
        {
            return HitTest(Bounds, rect);
        }
    }
}
