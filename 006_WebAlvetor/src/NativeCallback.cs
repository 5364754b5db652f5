/// <summary>
/// Void callback taking a native handle and a raw data pointer.
/// </summary>
internal delegate void NativeCallback(nint handle, nint data);
