/// <summary>
/// Delegate signatures for callbacks and factories, most of them taking native handles as nint.
/// </summary>
delegate bool HandlePredicate (nint handle);

delegate PageTask PageTaskFactory ();

delegate void NativeCallback (nint handle, nint data);

delegate void NativeCallbackWithContext (NativeContext context, nint data);

delegate nint NativeHookProc (nint handle, ConverterArg arg, nint data);
