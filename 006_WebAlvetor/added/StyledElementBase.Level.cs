// The text elements' nesting level (the base of ElementNode and ShapeElement4): ElementNode's (loader, level)
// constructor stores it as `base.level = level` ("Level is assigned only after Load"); ShapeElement4.Load hands its own as
// `new ElementNode(Context, Level)` to the spans it creates, and TextPathElement (a ShapeElement4) sets `level = -1`
// right before base.Load so that "a value left from an earlier load is not reused" there: Level reads
// that one int of the shared base.
internal abstract partial class StyledElementBase
{
	protected int level;

	protected int Level => level;
}
