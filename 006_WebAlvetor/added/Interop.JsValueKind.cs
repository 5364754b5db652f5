// The kind of a script value as the native engine reports it.
internal static partial class Interop
{
	internal enum JsValueKind
	{
		Boolean = JsValue.JsType.Boolean,
		Null = JsValue.JsType.Null,
		Undefined = JsValue.JsType.Undefined,
	}
}
