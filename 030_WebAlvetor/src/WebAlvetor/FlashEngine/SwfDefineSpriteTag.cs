/*
 * Sprite definition that carries its frame control list and its nested movie. For geometry it
 * reports nothing: GetBounds returns null and both hit tests return false, whatever the ratio,
 * matrix, point or rectangle.
 */
namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfDefineSpriteTag : SwfVisualTag
    {
        public SwfFrameControlList FrameControlList;
        public SwfMovie Movie;

        public override SwfTagType TagType { get { return SwfTagType.DefineSprite; } }

        public override RectD GetBounds(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, MatrixD matrix)
        {
            return null; // Sprites don't have a bounds rect.
        }

        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, double x, double y)
        {
            return false;
        }

        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, RectD rect)
        {
            return false;
        }
    }
}
