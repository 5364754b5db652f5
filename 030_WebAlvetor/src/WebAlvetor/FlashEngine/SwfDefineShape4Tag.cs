/*
 * Fourth shape tag kind, which adds bounds without strokes and stroke info flags to the shape
 * base.
 */
namespace WebAlvetor.FlashEngine
{
    using System.Drawing;

    internal sealed class SwfDefineShape4Tag : SwfDefineShapeBaseTag
    {
        public Rectangle NonStrokeBounds;
        public SwfStrokeInfoFlags StrokeInfoFlags;

        public override SwfTagType TagType { get { return SwfTagType.DefineShape4; } }
    }
}
