/*
 * Tag giving a frame a label, with a flag for whether that label is an anchor.
 */
namespace WebAlvetor.FlashEngine
{
	sealed class SwfFrameLabelTag : SwfTag
	{
		public string Label;
		public bool IsAnchor;

		public SwfFrameLabelTag() : base() { }

		public override SwfTagType TagType
		{
			get { return SwfTagType.FrameLabel; }
		}
	}
}
