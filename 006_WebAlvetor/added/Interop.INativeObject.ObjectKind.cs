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
