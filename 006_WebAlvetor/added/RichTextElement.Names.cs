// Restored for the build: RichTextElement under two names its callers use:
// - FindEnclosingSequence() (its variable link is resolved "inside a sequence, in that sequence's context") =
//   GetCurrentNode(), the enclosing timeline ElementBinding asks up the parents for (the name ElementBinding's
//   GetSequenceNode joins for the same use in NamedChildContainer);
// - GetRectangle() (the text field group's apply sets its Width/Height to the offsets × 20 before applying, i.e. the
//   stored bounds, held at 20 units per output unit) = GetRawBounds(), the stored Rectangle2 itself (GetHitResult
//   computes a new one).
internal sealed partial class RichTextElement
{
	public SequenceNode FindEnclosingSequence() { return GetCurrentNode(); }
	public Rectangle2 GetRectangle() { return GetRawBounds(); }
}
