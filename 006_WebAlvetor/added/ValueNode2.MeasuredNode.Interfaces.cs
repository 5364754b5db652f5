// ValueNode2.MeasuredNode implements INumericProperty.IsInteger under another name: its one bool() member,
// the abstract __n4f33c08b6ca9e0e9ebffffd1.
internal abstract partial class ValueNode2
{
	protected abstract partial class MeasuredNode
	{
		bool INumericProperty.IsInteger() { return __n4f33c08b6ca9e0e9ebffffd1(); }
	}
}
