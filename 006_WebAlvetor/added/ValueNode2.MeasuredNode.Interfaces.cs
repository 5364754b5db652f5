// ValueNode2.MeasuredNode implements INumericProperty.IsInteger with its abstract IsInteger.
internal abstract partial class ValueNode2
{
	protected abstract partial class MeasuredNode
	{
		bool INumericProperty.IsInteger() { return IsInteger(); }
	}
}
