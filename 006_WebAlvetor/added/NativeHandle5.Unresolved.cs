using System;

internal partial struct NativeHandle5
{
    public int GetContextId() { throw Unresolved("GetContextId()"); }

    public int alzb() { throw Unresolved("alzb()"); }

    public void NotifyInteraction(string target) { throw Unresolved("NotifyInteraction(target)"); }

    public long GetStreamLengthLimit() { throw Unresolved("GetStreamLengthLimit()"); }

    public static nint alxj(NativeHandle3 callback, nint context, string text1, string text2) { throw Unresolved("alxj(callback, context, text, text)"); }

    public static nint alxj(NativeHandle7 callback, nint context, string text) { throw Unresolved("alxj(callback, context, text)"); }

    public int amcd(string path, out string error) { throw Unresolved("amcd(path, out error)"); }

    private static NotSupportedException Unresolved(string member)
    {
        return new NotSupportedException("NativeHandle5." + member + ": the native call behind it is not part of this build.");
    }
}
