/*
 * Second morph shape tag kind, which adds start and end bounds without strokes, plus stroke info
 * flags, to the morph base.
 */
namespace WebAlvetor.FlashEngine
{
    using System.Drawing;

    internal sealed class SwfDefineMorphShape2Tag : SwfDefineMorphShapeBaseTag
    {
        public Rectangle StartNonStrokeBounds;
        public Rectangle EndNonStrokeBounds;
        public SwfStrokeInfoFlags StrokeInfoFlags;

        public override SwfTagType TagType { get { return SwfTagType.DefineMorphShape2; } }
    }
}
