/// <summary>
/// Callback taking a handle, a NativeHandle7 state and data, returning pointer-sized value.
/// </summary>
internal delegate nint CloseHandler(nint handle, NativeHandle7 state, nint data);
