/*
 * Plain morph shape tag, with all behavior taken from the morph base.
 */
namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfDefineMorphShapeTag : SwfDefineMorphShapeBaseTag
    {
        public override SwfTagType TagType { get { return SwfTagType.DefineMorphShape; } }
    }
}
