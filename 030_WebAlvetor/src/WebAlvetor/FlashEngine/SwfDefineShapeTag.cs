/*
 * First shape tag kind; only its tag type differs from the shape base.
 */
namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfDefineShapeTag : SwfDefineShapeBaseTag
    {
        public override SwfTagType TagType { get { return SwfTagType.DefineShape; } }
    }
}
