// Restored for the build: enums nested in JsValue, missing from every copy; their members are the names the code uses.
// JsType crosses into the native script engine (Interop.JsValueKind shares its numbers): native value not shown:
// distinct placeholder value (lead decision; the engine is a stand-in of this project).
partial class JsValue
{
	internal enum JsType
	{
		Boolean = 0,
		Null = 1,
		Number = 2,
		String = 3,
		Undefined = 4,
	}
}
