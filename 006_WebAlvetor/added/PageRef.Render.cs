using System;
using System.Globalization;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;

partial class PageRef
{
    private const string RenderIncorrectValues = "[string PageRef.Render.IncorrectValues]";

    private static string AtomAddress(Atom atom) { return Utilities.FormatPointer(atom == null ? IntPtr.Zero : atom.handle.GetHandle()); }

    private static string ObjectAddress(IndirectObject obj) { return Utilities.FormatPointer(obj == null ? IntPtr.Zero : obj.Handle.GetRawPointer()); }

    internal string ReadTextRun(int flags, DictAtom resources, RenderingIntent2 intent, Atom colorSpace, double[] color, IndirectObject patternObject, Atom patternAtom, double dpiX, double dpiY, XRect2 rect,
        out int width, out int height, out bool hasAlpha, out nint data, out nint table, out int tableMax, out bool deleteTable)
    {
        GCHandle pin = new GCHandle();
        string result;
        try
        {
            if (color != null && color.Length > 0) pin = GCHandle.Alloc(color, GCHandleType.Pinned);
            string parameters = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5} {6} {7} {8} {9}",
                AtomAddress(resources), (int)intent, AtomAddress(colorSpace), Utilities.FormatPointer(pin.IsAllocated ? pin.AddrOfPinnedObject() : IntPtr.Zero), (color == null) ? 0 : color.Length,
                ObjectAddress(patternObject), AtomAddress(patternAtom), dpiX, dpiY, Utilities.FormatPointer(rect.nativeRect.GetHandle()));
            result = Handle.InvokeMethod(LookupKeys3.LookupKey046, 0, flags, parameters);
        }
        finally
        {
            if (pin.IsAllocated) pin.Free();
        }
        GC.KeepAlive(this); GC.KeepAlive(resources); GC.KeepAlive(colorSpace); GC.KeepAlive(patternObject); GC.KeepAlive(patternAtom); GC.KeepAlive(rect);
        return ParseRenderResult(result, out width, out height, out hasAlpha, out data, out table, out tableMax, out deleteTable);
    }

    internal string ReadTextLine(int flags, DictAtom resources, RenderingIntent2 intent, IndirectObject shadingObject, Atom shadingAtom, double dpiX, double dpiY, XRect2 rect,
        out int width, out int height, out bool hasAlpha, out nint data, out nint table, out int tableMax, out bool deleteTable)
    {
        string parameters = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5} {6}",
            AtomAddress(resources), (int)intent, ObjectAddress(shadingObject), AtomAddress(shadingAtom), dpiX, dpiY, Utilities.FormatPointer(rect.nativeRect.GetHandle()));
        string result = Handle.InvokeMethod(LookupKeys3.LookupKey047, 0, flags, parameters);
        GC.KeepAlive(this); GC.KeepAlive(resources); GC.KeepAlive(shadingObject); GC.KeepAlive(shadingAtom); GC.KeepAlive(rect);
        return ParseRenderResult(result, out width, out height, out hasAlpha, out data, out table, out tableMax, out deleteTable);
    }

    private static string ParseRenderResult(string result, out int width, out int height, out bool hasAlpha, out nint data, out nint table, out int tableMax, out bool deleteTable)
    {
        width = 0; height = 0; hasAlpha = false; data = IntPtr.Zero; table = IntPtr.Zero; tableMax = 0; deleteTable = false;
        if (result == null) return RenderIncorrectValues;
        if (!result.StartsWith("OK:", StringComparison.Ordinal)) return result;
        if (result.Length < 7) return RenderIncorrectValues;
        char alpha = result[3], delete = result[4];
        if ((alpha != '0' && alpha != '1') || (delete != '0' && delete != '1') || result[5] != ' ') return RenderIncorrectValues;
        string[] parts = result.Substring(6).Split(' ');
        if (parts.Length < 5 || !Utilities.TryParseInt(parts[0], out width) || !Utilities.TryParseInt(parts[1], out height)
            || !Utilities.TryParseHexPointer(parts[2], 0, parts[2].Length, out data) || !Utilities.TryParseHexPointer(parts[3], 0, parts[3].Length, out table)
            || !Utilities.TryParseInt(parts[4], out tableMax))
        {
            width = 0; height = 0; data = IntPtr.Zero; table = IntPtr.Zero; tableMax = 0;
            return RenderIncorrectValues;
        }
        hasAlpha = alpha == '1';
        deleteTable = delete == '1';
        return null;
    }
}
