// NumericSlotBase implements INumericProperty.IsInteger under another name: its one bool() member, IsDefined.
internal abstract partial class NumericSlotBase
{
	bool INumericProperty.IsInteger() { return IsDefined(); }
}
