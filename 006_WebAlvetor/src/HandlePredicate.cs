/// <summary>
/// Tests a native handle; IViewObject.Draw marshals it as a native function pointer.
/// </summary>
internal delegate bool HandlePredicate(nint handle);
