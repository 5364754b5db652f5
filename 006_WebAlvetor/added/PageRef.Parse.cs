using System;
using System.Globalization;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;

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
