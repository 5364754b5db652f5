// Restored for the build: the callback delegates of the document handle, missing from every copy; their
// signatures are those of the methods the code hands them (Document2.OnMessage, Document2.OnFontRequest,
// the character handler of PageRenderer2).
internal partial struct NativeHandle5
{
    internal delegate void NotifyCallback(string message, object state);
    internal delegate void OpenCallback(string a, string b, int c, bool d, nint e, int f, nint g, int h, nint i);
    internal delegate void EventCallback(nint chars, int count, int flags, nint context);
}
