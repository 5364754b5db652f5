using System;

// Restored for the build: document-handle members the code calls that no copy (005/006/012/015/023/028/030) declares
// and whose native call cannot be told from the callers; each refuses plainly, naming itself, instead of guessing.
// - GetContextId() (Interop.InvokeWithCallback: the object id a script is set on) and alzb() (FormatDescriptor: the id
//   whose entry names the record): argument-less int getters; NDoc_get_Root / get_Page / get_Layer / get_Outline all fit
//   and nothing in the callers favours one.
// - NotifyInteraction(target) (FormDocument.Submit): no NDoc_ entry point takes a document and one string.
// - GetStreamLengthLimit() (ReadOptions' PDF stream read): the limit's source (an option key or a native getter) is
//   shown nowhere.
// - alxj(callback, context, text[, text]) (ImageUrlLoader's response, IGException.GetErrorMessage): NDoc_GenericStrCallback
//   has this shape but also takes an int code that neither caller shows.
// - amcd(path, out error) (Doc.LoadFontFile): no NDoc_ entry point loads a font file (AddFont/EmbedFont take a font handle).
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
        return new NotSupportedException("NativeHandle5." + member + ": the native call behind it is shown in no copy of the library.");
    }
}
