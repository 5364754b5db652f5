/*
 * Base for definition tags that can be drawn: subclasses supply bounds and hit tests for a given
 * ratio, and the protected helpers do this for a plain integer rectangle. The bounds helper
 * returns the rectangle untransformed when there is no matrix, the transformed box when there is
 * one, and null when the matrix is not invertible.
 */
using System.Drawing;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    abstract class SwfVisualTag
        : SwfDefinitionTag
    {
        public abstract RectD GetBounds(SwfContext context, ushort ratio, MatrixD matrix);

        public abstract bool HitTest(SwfContext context, ushort ratio, double x, double y);

        public abstract bool HitTest(SwfContext context, ushort ratio, RectD rect);

        protected SwfVisualTag()
        { }

        protected RectD GetBounds(Rectangle bounds, MatrixD matrix)
        {
            if (matrix == null)
            {
                return new RectD(bounds);
            }
            if (!matrix.IsInvertible)
            {
                return null;
            }
            var rectD = new RectD();
            matrix.GetRectBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height, out rectD.X, out rectD.Y, out rectD.Width, out rectD.Height);
            return rectD;
        }

        protected bool HitTest(Rectangle bounds, double x, double y)
        {
            // Half-open test: the left and top edges hit but the right and bottom edges do not, so
            // for a box at X 0 with width 10, x = 10 misses.
            return x >= bounds.Left && x < bounds.Right && y >= bounds.Top && y < bounds.Bottom;
        }

        protected bool HitTest(Rectangle bounds, RectD rect)
        {
            // Normalizes a rectangle with negative width or height first; e.g. X 5 and Width -3
            // span 2 to 5. The comparisons are strict, so rectangles that only touch along an edge
            // do not hit.
            var num = rect.X + rect.Width;
            double num2;
            double num3;
            if (rect.X <= num)
            {
                num2 = rect.X;
                num3 = num;
            }
            else
            {
                num2 = num;
                num3 = rect.X;
            }
            var num4 = rect.Y + rect.Height;
            double num5;
            double num6;
            if (rect.Y <= num4)
            {
                num5 = rect.Y;
                num6 = num4;
            }
            else
            {
                num5 = num4;
                num6 = rect.Y;
            }
            return num2 < bounds.Right && num3 > bounds.Left && num5 < bounds.Bottom && num6 > bounds.Top;
        }
    }
}
