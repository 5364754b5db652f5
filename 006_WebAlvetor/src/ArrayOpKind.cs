/// <summary>
/// Void callback taking a NativeHandle4 and a raw data pointer.
/// </summary>
internal delegate void ArrayOpKind(NativeHandle4 handle, nint data);
