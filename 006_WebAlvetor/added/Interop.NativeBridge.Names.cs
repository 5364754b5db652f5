internal static partial class Interop
{
	internal abstract partial class NativeBridge
	{
		public JsValueKind GetValueType(System.IntPtr value) { return (JsValueKind)GetValueKind(value); }
	}
}
