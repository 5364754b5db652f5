// Restored for the build: the kind of a script value as the native engine reports it (NativeBridge.GetValueKind);
// JsValue switches on it and casts it to JsValue.JsType, so the two share their numbering: each member is the
// JsType of its name. The engine's own numbers are not shown anywhere: native value not shown:
// distinct placeholder value (lead decision; the engine is a stand-in of this project).
internal static partial class Interop
{
	internal enum JsValueKind
	{
		Boolean = (int)JsValue.JsType.Boolean,
		Null = (int)JsValue.JsType.Null,
		Undefined = (int)JsValue.JsType.Undefined,
	}
}
