internal sealed partial class FontObject
{
	internal NativeThingHandle MeasureContext { get { return Handle; } }
}
