// The kind of a script value as the native engine reports it.
internal static partial class Interop
{
	internal enum JsValueKind
	{
		Boolean = (int)JsValue.JsType.Boolean,
		Null = (int)JsValue.JsType.Null,
		Undefined = (int)JsValue.JsType.Undefined,
	}
}
