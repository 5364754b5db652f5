// Restored for the build: the enum nested in Interop.INativeObject is missing from every copy; its members are
// the names the code uses (a script value is undefined, null or a value).
internal static partial class Interop
{
	internal partial interface INativeObject
	{
		internal enum ObjectKind
		{
			Undefined,
			Null,
			Value,
		}
	}
}
