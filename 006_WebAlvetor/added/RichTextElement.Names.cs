internal sealed partial class RichTextElement
{
	public SequenceNode FindEnclosingSequence() { return GetCurrentNode(); }
	public Rectangle2 GetRectangle() { return GetRawBounds(); }
}
