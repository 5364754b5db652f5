/*
 * First text tag kind; only its tag type differs from the text base.
 */
namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfDefineTextTag : SwfDefineTextBaseTag
    {
        public override SwfTagType TagType { get { return SwfTagType.DefineText; } }
    }
}
