using System;
using System.Globalization;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;

// Restored for the build: the content-stream readers of the page, ported from the older Page.ReadDictAtom /
// ReadDictOnProcessBI / ReadPixMapOnProcessBI over ObjectUtils.ReadFromStream and ParseReadResult (030 ABCpdf8
// Objects/Page.cs, Internal/ImageGlue.cs). Twins by caller: ib_Entry.ReadNestedDictionary ("the scanner has already
// consumed the opening <<", position - 2) = the older ReadDictAtomOnOpenDict -> ParseDictionary(listener, data, ...)
// (method ReadAtom, mode 0); ReadDictionary = ReadDictOnBI -> ReadDictOnProcessBI (method ReadImageOnProcessBI, mode 4 over
// one buffer, 5 over the object list); ReadObjectValue = ReadPixMapOnBI -> ReadPixMapOnProcessBI (mode 0/2 buffer, 1/3 list,
// the passed-through flag being skipOnly). The leading bool every caller passes as false is not in the older copy: it
// is accepted and not used (its meaning is shown nowhere).
// Method keys (judgement): LookupKeys3.LookupKey044 = ReadAtom, LookupKey045 = ReadImageOnProcessBI, because LookupKeys3
// follows the older ObjectMethod order exactly here: 038 Layers, 039 Annotations, 040 Rotate (PageRef.Properties.cs),
// 042 Recolor (same string id as LookupKeys2.LookupKey005, the key RecolorOperation invokes), 043 VectorizeText, then
// ReadAtom, ReadImageOnProcessBI; alternative: none shown (LookupKeys2.LookupKey033 shares 044's id as 005 shares 042's).
// The reply is "OK:" + hex address, object index, new position (the older ParseReadResult; the prefix is the native
// wire text the older copy shows). The older copy's "returned incorrect values" message is hidden text in this
// generation: a placeholder naming it is returned instead.
partial class PageRef
{
    private const string ReadIncorrectValues = "[string PageRef.Read.IncorrectValues]";

    private string ReadFromStream(PdfLexerBase listener, int method, int flags, nint data, uint length, ref uint pos, out nint value)
    {
        NativeCallDispatcher.DispatchCallback invoke = (listener == null) ? null : listener.CreateCallback();
        string parameters = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}",
            (invoke == null) ? "0" : Utilities.FormatPointer(Marshal.GetFunctionPointerForDelegate(invoke)), Utilities.FormatPointer(data), length, pos);
        string result = Handle.InvokeMethod(method, 0, flags, parameters);
        GC.KeepAlive(invoke);
        GC.KeepAlive(this);
        int objectIndex;
        string error = ParseReadResult(result, ref pos, out value, out objectIndex);
        return objectIndex == 0 ? error : ReadIncorrectValues;
    }

    private string ReadFromStream(PdfLexerBase listener, int method, int flags, IndirectObject[] objects, ref uint pos, out nint value, out int objectIndex)
    {
        NativeCallDispatcher.DispatchCallback invoke = (listener == null) ? null : listener.CreateCallback();
        nint[] pointers = new nint[objects.Length];
        for (int i = 0; i < objects.Length; ++i) pointers[i] = objects[i].Handle.GetRawPointer();
        GCHandle pin = new GCHandle();
        string result;
        try
        {
            pin = GCHandle.Alloc(pointers, GCHandleType.Pinned);
            string parameters = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}",
                (invoke == null) ? "0" : Utilities.FormatPointer(Marshal.GetFunctionPointerForDelegate(invoke)), Utilities.FormatPointer(pin.AddrOfPinnedObject()), objects.Length, pos);
            result = Handle.InvokeMethod(method, 0, flags, parameters);
            GC.KeepAlive(invoke);
        }
        finally
        {
            if (pin.IsAllocated) pin.Free();
        }
        GC.KeepAlive(objects);
        GC.KeepAlive(this);
        return ParseReadResult(result, ref pos, out value, out objectIndex);
    }

    private static string ParseReadResult(string result, ref uint pos, out nint value, out int objectIndex)
    {
        value = IntPtr.Zero;
        objectIndex = 0;
        if (result == null) return ReadIncorrectValues;
        if (!result.StartsWith("OK:", StringComparison.Ordinal)) return result;
        string[] parts = result.Substring(3).Split(' ');
        uint newPos;
        if (parts.Length < 3 || !Utilities.TryParseHexPointer(parts[0], 0, parts[0].Length, out value)
            || !Utilities.TryParseInt(parts[1], out objectIndex) || !Utilities.TryParseUInt(parts[2], out newPos))
        {
            value = IntPtr.Zero;
            objectIndex = 0;
            return ReadIncorrectValues;
        }
        pos = newPos;
        return null;
    }

    private static DictAtom AsDictionary(nint atom) { return Atom.Wrap(new AtomHandle(atom)) as DictAtom; }

    private static PixMap AsPixMap(nint thing) { return ObjectFactory.CreateObject(new NativeThingHandle(thing), null) as PixMap; }

    internal string ParseDictionary(PdfLexerBase listener, nint data, uint length, ref uint pos, out DictAtom dict)
    {
        nint atom;
        string error = ReadFromStream(listener, LookupKeys3.LookupKey044, 0, data, length, ref pos, out atom);
        dict = (error != null || atom == IntPtr.Zero) ? null : AsDictionary(atom);
        return error;
    }

    internal string ParseDictionary(PdfLexerBase listener, bool unused, nint data, uint length, ref uint pos, out DictAtom dict)
    {
        nint atom;
        string error = ReadFromStream(listener, LookupKeys3.LookupKey045, 4, data, length, ref pos, out atom);
        dict = (error != null || atom == IntPtr.Zero) ? null : AsDictionary(atom);
        return error;
    }

    internal string ParseDictionary(PdfLexerBase listener, bool unused, IndirectObject[] objects, ref uint pos, out DictAtom dict, out int objectIndex)
    {
        nint atom;
        string error = ReadFromStream(listener, LookupKeys3.LookupKey045, 5, objects, ref pos, out atom, out objectIndex);
        dict = (error != null || atom == IntPtr.Zero) ? null : AsDictionary(atom);
        return error;
    }

    internal string ParseInlineImage(PdfLexerBase listener, bool unused, bool skipOnly, nint data, uint length, ref uint pos, out PixMap image)
    {
        nint thing;
        string error = ReadFromStream(listener, LookupKeys3.LookupKey045, skipOnly ? 2 : 0, data, length, ref pos, out thing);
        image = (error != null || thing == IntPtr.Zero) ? null : AsPixMap(thing);
        return error;
    }

    internal string ParseObjectValue(PdfLexerBase listener, bool unused, bool skipOnly, IndirectObject[] objects, ref uint pos, out PixMap image, out int objectIndex)
    {
        nint thing;
        string error = ReadFromStream(listener, LookupKeys3.LookupKey045, skipOnly ? 3 : 1, objects, ref pos, out thing, out objectIndex);
        image = (error != null || thing == IntPtr.Zero) ? null : AsPixMap(thing);
        return error;
    }
}
