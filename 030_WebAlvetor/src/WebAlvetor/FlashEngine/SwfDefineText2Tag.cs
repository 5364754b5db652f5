/*
 * Second text tag kind; only its tag type differs from the text base.
 */
namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfDefineText2Tag : SwfDefineTextBaseTag
    {
        public override SwfTagType TagType { get { return SwfTagType.DefineText2; } }
    }
}
