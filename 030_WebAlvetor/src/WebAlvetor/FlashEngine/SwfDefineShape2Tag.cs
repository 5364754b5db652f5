/*
 * Second shape tag kind; only its tag type differs from the shape base.
 */
namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfDefineShape2Tag : SwfDefineShapeBaseTag
    {
        public override SwfTagType TagType { get { return SwfTagType.DefineShape2; } }
    }
}
