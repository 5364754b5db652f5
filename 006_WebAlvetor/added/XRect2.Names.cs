internal sealed partial class XRect2
{
	internal NativeRect NativeRect { get { return nativeRect; } }
}
