internal partial struct NativeHandle5
{
    internal delegate void NotifyCallback(string message, object state);
    internal delegate void OpenCallback(string a, string b, int c, bool d, nint e, int f, nint g, int h, nint i);
    internal delegate void EventCallback(nint chars, int count, int flags, nint context);
}
