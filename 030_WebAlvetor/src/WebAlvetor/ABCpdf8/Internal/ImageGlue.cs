/*
 * Bridges managed callers to native PDF objects in two ways: byte buffers for properties
 * (SetPropData/GetPropData) and text commands sent with InvokeMethod, whose space-separated fields
 * include memory addresses. Buffers and delegates whose addresses go into those commands are
 * pinned or kept alive only until the native call returns, then released. Replies come back as
 * text beginning with "OK:" followed by flag characters and space-separated numbers or addresses.
 * The parsers fill out parameters and return null on success or an error message otherwise.
 * XMethod holds integer codes derived from four-character tags.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.IO;
using System.Drawing;
using System.Drawing.Design;

namespace WebAlvetor.ABCpdf8.Internal
{
    // hash codes must be up to 4 ASCII CHARS
    internal static class ObjectUtils
    {
        //
        // constants
        //

        // 1 or 3 channels
        public const string CalGrayCS = "[/CalGray <</WhitePoint [0.9505 1.0000 1.0890] /Gamma 2.222>>]";
        /// <summary>
        /// CalRGBCS uses the same WhitePoint as CalGrayCS and LabCS; each constant is a complete
        /// PDF color-space array kept as literal text, so any change means editing the PDF syntax
        /// in the string itself.
        /// </summary>
        public const string CalRGBCS = "[/CalRGB <</WhitePoint [0.9505 1.0000 1.0890] /Gamma [1.8000 1.8000 1.8000] /Matrix [0.4497 0.2446 0.0252 0.3163 0.6720 0.1412 0.1845 0.0833 0.9227]>>]";

        // 1, 3 or 4 channels
        public const string ICCBasedCS = "[/ICCBased null]";

        // 3 channels
        public const string LabCS = "[/Lab <</WhitePoint [0.9505 1.0000 1.0890] /Range [-128 127 -128 127]>>]";

        // 1 channel
        public const string IndexedCS = "[/Indexed /DeviceRGB 15 <000000 800000 008000 808000 000080 800080 008080 C0C0C0 808080 FF0000 00FF00 FFFF00 0000FF FF00FF 00FFFF FFFFFF>]";

        // 1 channel
        public const string PatternCS = "[/Pattern /DeviceRGB]";

        // 1 channel
        public const string SeparationCS = "[/Separation /None /DeviceCMYK null]";

        // 1 to 4 channels
        public const string DeviceNCS = "[/DeviceN [/None] /DeviceCMYK null]";

        //
        // helpers
        //

        // data may be null
        public unsafe static void SetPropData(NIndirectObject obj, int type, int typeIndex, byte[] data, int index, int count)
        {
            // Validation comes first: a negative index throws, and so does any count reaching past
            // the array, with a null array counted as length 0, so null data is accepted only with
            // index 0 and count 0.
            if (index < 0) {
                throw new ArgumentOutOfRangeException("index", (object)index, "Index was out of range.");
            }
            if (count < 0 || index + count > ((data == null) ? 0 : data.Length)) {
                throw new ArgumentException("Index and count were out of bounds.", "index and count");
            }
            // An empty range, including index equal to data.Length with count 0, clears the
            // property by sending a null pointer and zero length.
            if (data == null || count <= 0 || index >= data.Length) {
                obj.set_PropData(type, typeIndex, IntPtr.Zero, 0);
            }
            else {
                // fixed pins the array only while set_PropData runs, so the pointer b + index is
                // valid just inside this block.
                fixed (byte* b = data) {
                    obj.set_PropData(type, typeIndex, new IntPtr(b + index), Math.Min(count, data.Length - index));
                }
            }
        }

        /// <summary>
        /// Normalizes input so the native side never receives a null pointer with a positive count,
        /// or a pointer with a zero or negative count; either case becomes (IntPtr.Zero, 0).
        /// </summary>
        public static void SetPropData(NIndirectObject obj, int type, int typeIndex, IntPtr data, int count)
        {
            if (data == IntPtr.Zero || count <= 0) {
                count = 0;
                data = IntPtr.Zero;
            }
            obj.set_PropData(type, typeIndex, data, count);
        }

        /// <summary>
        /// Reads a native property buffer into outData starting at index, allocating an array when
        /// outData is null; count, when given, is the exact span of outData to fill. For example,
        /// with count 8 and a native length of 5, five bytes are copied at index and the next three
        /// are cleared. Without count, outData must already have room for index plus the native
        /// length, or Marshal.Copy throws and the error is rethrown through PDFException.Transcode.
        /// </summary>
        public static byte[] GetPropData(NIndirectObject obj, int type, int typeIndex, byte[] outData, int index, int? count)
        {
            if (outData != null) {
                // A non-positive count returns outData untouched without querying the native
                // object; bounds are checked only when the caller supplies an array.
                if (count.HasValue && count.Value <= 0) {
                    return outData;
                }
                if (index < 0) {
                    throw new ArgumentOutOfRangeException("index", (object)index, "Index was out of range.");
                }
                if (count.HasValue && index + count.Value > outData.Length) {
                    throw new ArgumentException("Index and count were out of bounds.", "index and count");
                }
            }

            IntPtr data;
            int length;
            // The native side hands back a buffer that must be released with FreeData; the finally
            // block does that on every path after this call, including thrown exceptions.
            obj.get_PropData(type, typeIndex, out data, out length);
            try {
                // sanity checks
                if (length < 0) {
                    length = 0;
                }

                // No data: a null outData becomes a zero-filled array of the reported length
                // (empty when length is 0), while a supplied array has its requested span cleared.
                if (length <= 0 || data == IntPtr.Zero) {
                    if (outData == null) {
                        outData = new byte[length];
                    }
                    else if (count.HasValue) {
                        Array.Clear(outData, index, count.Value);
                    }
                    return outData;
                }

                // Caps the copy at count so it never writes past the caller's span.
                if (count.HasValue && length > count.Value) {
                    length = count.Value;
                }
                if (outData == null) {
                    // The new array is sized index + length with the first index bytes left zero;
                    // index 4 and native length 10 give a 14-byte array with data in bytes 4 to
                    // 13.
                    outData = new byte[index + length];
                }
                else if (count.HasValue && count.Value > length) {
                    Array.Clear(outData, index + length, count.Value - length);
                }

                Marshal.Copy(data, outData, index, length);
                return outData;
            }
            catch (Exception exception) {
                // Any failure in the copy, including Marshal.Copy range errors, surfaces as the
                // exception produced by PDFException.Transcode.
                throw PDFException.Transcode(exception);
            }
            finally {
                NIndirectObject.FreeData(data);
            }
        }

        //
        // Page.RenderPreview*
        //

        public static string EnumerateContent(NIndirectObject page, global::WebAlvetor.ABCpdf8.Internal.Render.IPageContentSink contentSink, NRender render, int flags)
        {
            // Sinks reporting a required runtime version of 3 or higher trigger CheckRuntime3
            // before enumeration; the string returned by the native enumeration is passed straight
            // back.
            if (contentSink.RequiredRuntimeVersion >= 3) {
                CheckRuntime3();
            }
            return page.EnumeratePageContent(contentSink, render, flags);
        }

        /// <summary>
        /// Constructing a System.Windows.Point forces the runtime to resolve that type when this
        /// method runs, so a missing assembly fails here before page enumeration starts; the value
        /// itself is discarded.
        /// </summary>
        private static void CheckRuntime3()
        {
            System.Windows.Point point = new System.Windows.Point(0.0, 0.0);
        }

        //
        // PixMap.RenderPattern
        //

        public static string RenderPatternRGB8(NIndirectObject page, int flags, NAtom resourceDict, int intent, NAtom colorSpace, double[] color, NIndirectObject patternObj, NAtom patternAtom, double dpiX, double dpiY, NRect rect, out int outWidth, out int outHeight, out bool outHasAlpha, out IntPtr outData, out IntPtr outTable, out int outTableMax, out bool outDeleteTable)
        {
            // The color array is pinned so its address can be written into the command text; the
            // handle stays allocated until InvokeMethod returns and is freed in finally even if
            // the call throws.
            GCHandle handle = new GCHandle();
            string val;
            string result;
            try {
                if (color != null && color.Length > 0) {
                    handle = GCHandle.Alloc(color, GCHandleType.Pinned);
                }
                // Ten space-separated fields in invariant culture, so doubles such as a dpi of
                // 72.5 always print with a period; a null or empty color sends address zero and
                // count 0.
                val = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5} {6} {7} {8} {9}", new object[] {
                    resourceDict.AddressString, intent, colorSpace.AddressString, Utilities.GetAddressString(handle.IsAllocated ? handle.AddrOfPinnedObject() : IntPtr.Zero), (color == null) ? 0 : color.Length,
                    patternObj.AddressString, patternAtom.AddressString, dpiX, dpiY, rect.AddressString
                });
                result = page.InvokeMethod(ObjectMethod.RenderPatternRGB8, 0, flags, val);
            }
            finally {
                if (handle.IsAllocated) {
                    handle.Free();
                }
            }
            return ParseRenderResult(result, "Page.RenderPatternRGB8 returned incorrect values.", out outWidth, out outHeight, out outHasAlpha, out outData, out outTable, out outTableMax, out outDeleteTable);
        }

        //
        // PixMap.RenderShading
        //

        public static string RenderShadingRGB8(NIndirectObject page, int flags, NAtom resourceDict, int intent, NIndirectObject shadingObj, NAtom shadingAtom, double dpiX, double dpiY, NRect rect, out int outWidth, out int outHeight, out bool outHasAlpha, out IntPtr outData, out IntPtr outTable, out int outTableMax, out bool outDeleteTable)
        {
            // Same protocol as RenderPatternRGB8 but with seven fields and no color array, so
            // nothing needs pinning.
            string val = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5} {6}", new object[] {
                resourceDict.AddressString, intent, shadingObj.AddressString, shadingAtom.AddressString, dpiX, dpiY,
                rect.AddressString
            });
            string result = page.InvokeMethod(ObjectMethod.RenderShadingRGB8, 0, flags, val);
            return ParseRenderResult(result, "Page.RenderShadingRGB8 returned incorrect values.", out outWidth, out outHeight, out outHasAlpha, out outData, out outTable, out outTableMax, out outDeleteTable);
        }

        /// <summary>
        /// Decodes a render reply of "OK:" plus an alpha flag and a delete-table flag, then
        /// space-separated width, height, data address, table address and table max. Returns null
        /// on success, the native message unchanged when the reply lacks "OK:", and incorrectValue
        /// for null or malformed replies; outputs are zeroed first, but a parse that fails partway
        /// leaves earlier fields filled.
        /// </summary>
        private static string ParseRenderResult(string result, string incorrectValue, out int outWidth, out int outHeight, out bool outHasAlpha, out IntPtr outData, out IntPtr outTable, out int outTableMax, out bool outDeleteTable)
        {
            outWidth = 0;
            outHeight = 0;
            outHasAlpha = false;
            outData = IntPtr.Zero;
            outTable = IntPtr.Zero;
            outTableMax = 0;
            outDeleteTable = false;

            if (result == null) {
                return incorrectValue;
            }

            if (!result.StartsWith("OK:", StringComparison.Ordinal)) {
                return result;
            }
            // Seven characters is the shortest reply that can hold "OK:", two flags, a space and
            // one more character.
            if (result.Length < 7) {
                return incorrectValue;
            }

            // 3
            int startIndex = 3;

            // has alpha
            if (result[startIndex] == 49) {
                // Flag characters are compared by code: 49 is '1' and 48 is '0', and any other
                // character rejects the reply.
                outHasAlpha = true;
            }
            else if (result[startIndex] != 48) {
                return incorrectValue;
            }

            // delete table
            if (result[++startIndex] == 49) {
                outDeleteTable = true;
            }
            else if (result[startIndex] != 48) {
                return incorrectValue;
            }

            // Searching from the character after the flags skips anything before the first space,
            // so width starts right after it; no space, or a space as the last character, is
            // rejected.
            int indexOf = result.IndexOf(' ', ++startIndex);
            if (indexOf < startIndex || indexOf + 1 >= result.Length) {
                return incorrectValue;
            }

            // width
            startIndex = indexOf + 1;
            // Each middle field must be non-empty and followed by a space with more text after it.
            // Tracing "OK:10 640 480 A T 255" with A and T as addresses gives alpha true, delete
            // table false, width 640, height 480, data A, table T and table max 255.
            indexOf = result.IndexOf(' ', startIndex);
            if (indexOf <= startIndex || indexOf + 1 >= result.Length || !Utilities.TryParseInt32(result.Substring(startIndex, indexOf - startIndex), out outWidth)) {
                return incorrectValue;
            }

            // height
            startIndex = indexOf + 1;
            indexOf = result.IndexOf(' ', startIndex);
            if (indexOf <= startIndex || indexOf + 1 >= result.Length || !Utilities.TryParseInt32(result.Substring(startIndex, indexOf - startIndex), out outHeight)) {
                return incorrectValue;
            }

            // data
            startIndex = indexOf + 1;
            indexOf = result.IndexOf(' ', startIndex);
            if (indexOf <= startIndex || indexOf + 1 >= result.Length || !Utilities.ParseAddress(result, startIndex, indexOf - startIndex, out outData)) {
                return incorrectValue;
            }

            // table
            startIndex = indexOf + 1;
            indexOf = result.IndexOf(' ', startIndex);
            if (indexOf <= startIndex || indexOf + 1 >= result.Length || !Utilities.ParseAddress(result, startIndex, indexOf - startIndex, out outTable)) {
                return incorrectValue;
            }

            // table max
            startIndex = indexOf + 1;
            indexOf = result.IndexOf(' ', startIndex);
            // The last field runs to the end of the reply when no further space follows; any text
            // after another space is ignored.
            if (indexOf <= startIndex) {
                indexOf = result.Length;
            }
            if (!Utilities.TryParseInt32(result.Substring(startIndex, indexOf - startIndex), out outTableMax)) {
                return incorrectValue;
            }
            // null signals success to the caller.
            return null;
        }


        //
        // Page.ReadFromStream
        //

        public static string ReadFromStream(PdfValidator validator, string incorrectValue, NIndirectObject page, int method, int flags, IntPtr data, uint length, ref uint pos, out IntPtr outV)
        {
            // With a validator, its InvokeDelegate is converted to a native function pointer and
            // sent as the first field; without one the field is "0".
            var invoke = (validator == null) ? null : validator.InvokeDelegate;

            // "address of callback" 0 = no callback
            // "address of src data"
            // "length of src data"
            // "pos in src data"

            string val = string.Format("{0} {1} {2} {3}", new object[] {
                (invoke == null) ? "0" : Utilities.GetAddressString(Marshal.GetFunctionPointerForDelegate(invoke)), Utilities.GetAddressString(data), length, pos
            });

            string result = page.InvokeMethod(method, 0, flags, val);

            // GetFunctionPointerForDelegate does not keep the delegate alive, so KeepAlive holds
            // it until the native call that may invoke it has returned.
            GC.KeepAlive(invoke);

            int objIndex;
            string val2 = ParseReadResult(result, incorrectValue, ref pos, out outV, out objIndex);
            // This overload sends no object list, so a reply naming a nonzero object index is
            // answered with incorrectValue, even though pos has already been updated by the parse.
            if (objIndex == 0) {
                return val2;
            }
            return incorrectValue;
        }

        /// <summary>
        /// Like the overload above, but sends the pinned address and element count of objList and
        /// returns the object index the native side reports.
        /// </summary>
        public static string ReadFromStream(PdfValidator validator, string incorrectValue, NIndirectObject page, int method, int flags, IntPtr[] objList, ref uint pos, out IntPtr outV, out int outObjIndex)
        {
            var invoke = (validator == null) ? null : validator.InvokeDelegate;

            // "address of callback" 0 = no callback
            // "address of obj list"
            // "length of obj list"
            // "pos in src data"

            GCHandle handle = new GCHandle();
            String result;
            try {
                // Pinning keeps the array's address stable while it is embedded in the command
                // text; the handle is released in finally once InvokeMethod returns.
                handle = GCHandle.Alloc(objList, GCHandleType.Pinned);

                String val = string.Format("{0} {1} {2} {3}", new object[] {
                    (invoke == null) ? "0" : Utilities.GetAddressString(Marshal.GetFunctionPointerForDelegate(invoke)), Utilities.GetAddressString(handle.AddrOfPinnedObject()), objList.Length, pos
                });

                result = page.InvokeMethod(method, 0, flags, val);

                GC.KeepAlive(invoke);
            }
            finally {
                if (handle.IsAllocated) {
                    handle.Free();
                }
            }

            return ParseReadResult(result, incorrectValue, ref pos, out outV, out outObjIndex);
        }

        /// <summary>
        /// Decodes "OK:" followed directly by an address, then a space-separated object index and
        /// new stream position; "OK:A 2 1024" gives outV A, object index 2 and pos 1024. Same
        /// return convention as ParseRenderResult; outPos keeps the caller's value if an earlier
        /// field fails.
        /// </summary>
        private static string ParseReadResult(string result, string incorrectValue, ref uint outPos, out IntPtr outV, out int outObjIndex)
        {
            outV = IntPtr.Zero;
            outObjIndex = 0;

            if (result == null) {
                return incorrectValue;
            }
            if (!result.StartsWith("OK:", StringComparison.Ordinal)) {
                return result;
            }

            // 3
            int startIndex = 3;
            // Read replies carry no flag characters, so the address starts immediately after the
            // colon; an empty address (a space at index 3) is rejected.
            int indexOf = result.IndexOf(' ', startIndex);
            if (indexOf <= startIndex || indexOf + 1 >= result.Length || !Utilities.ParseAddress(result, startIndex, indexOf - startIndex, out outV)) {
                return incorrectValue;
            }

            startIndex = indexOf + 1;
            indexOf = result.IndexOf(' ', startIndex);
            if (indexOf <= startIndex || indexOf + 1 >= result.Length || !Utilities.TryParseInt32(result.Substring(startIndex, indexOf - startIndex), out outObjIndex)) {
                return incorrectValue;
            }

            startIndex = indexOf + 1;
            indexOf = result.IndexOf(' ', startIndex);
            // As with render replies, a missing trailing space makes the position run to the end
            // of the reply.
            if (indexOf <= startIndex) {
                indexOf = result.Length;
            }
            if (!Utilities.TryParseUInt32(result.Substring(startIndex, indexOf - startIndex), out outPos)) {
                return incorrectValue;
            }
            return null;
        }




        //
        // PixMap.GetRGB8
        //

        public static string GetRGB8(NIndirectObject page, NColorPipeMap pipeMap, NIndirectObject pixmap, int flags, int intent, Color? fillColor, out int outWidth, out int outHeight, out bool outIsMask, out bool outHasAlpha, out IntPtr outData, out IntPtr outTable, out int outTableMax, out bool outDeleteData, out bool outDeleteTable)
        {
            // The fill color is optional: without it the fourth field is an empty "[]", and with
            // it the R, G and B bytes go inside the brackets, e.g. "[255 0 0]" for pure red.
            string val = (!fillColor.HasValue) ? string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} []", new object[] {
                page.AddressString, pipeMap.AddressString, intent
            }) : string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} [{3} {4} {5}]", new object[] {
                page.AddressString, pipeMap.AddressString, intent, fillColor.GetValueOrDefault().R, fillColor.GetValueOrDefault().G, fillColor.GetValueOrDefault().B
            });

            string result = pixmap.InvokeMethod(ObjectMethod.GetRgb8, 0, flags, val);

            // Outputs are reset only after InvokeMethod, which still assigns them before every
            // return below.
            outWidth = 0;
            outHeight = 0;
            outIsMask = false;
            outHasAlpha = false;
            outData = IntPtr.Zero;
            outTable = IntPtr.Zero;
            outTableMax = 0;
            outDeleteData = false;
            outDeleteTable = false;

            if (result == null) {
                return "PixMap.GetRGB8 returned incorrect values.";
            }

            if (!result.StartsWith("OK:", StringComparison.Ordinal)) {
                return result;
            }
            // Nine characters is the shortest reply holding "OK:", the four flags, a space and one
            // more character.
            if (result.Length < 9) {
                return "PixMap.GetRGB8 returned incorrect values.";
            }

            // OK: XXXX 000
            // 3
            int startIndex = 3;

            // is mask
            if (result[startIndex] == 49) {
                // Four flags in fixed order follow "OK:": mask, alpha, delete data, delete table,
                // each '1' (49) or '0' (48); "OK:0110" means not a mask, has alpha, delete data,
                // keep table.
                outIsMask = true;
            }
            else if (result[startIndex] != 48) {
                return "PixMap.GetRGB8 returned incorrect values.";
            }

            // has alpha
            if (result[++startIndex] == 49) {
                outHasAlpha = true;
            }
            else if (result[startIndex] != 48) {
                return "PixMap.GetRGB8 returned incorrect values.";
            }

            // delete data
            if (result[++startIndex] == 49) {
                outDeleteData = true;
            }
            else if (result[startIndex] != 48) {
                return "PixMap.GetRGB8 returned incorrect values.";
            }

            // delete table
            if (result[++startIndex] == 49) {
                outDeleteTable = true;
            }
            else if (result[startIndex] != 48) {
                return "PixMap.GetRGB8 returned incorrect values.";
            }

            // From here the fields follow the same layout as in ParseRenderResult, repeated with a
            // fixed error message.
            int indexOf = result.IndexOf(' ', ++startIndex);
            if (indexOf < startIndex || indexOf + 1 >= result.Length) {
                return "PixMap.GetRGB8 returned incorrect values.";
            }

            // width
            startIndex = indexOf + 1;
            indexOf = result.IndexOf(' ', startIndex);
            if (indexOf < startIndex || indexOf + 1 >= result.Length || !Utilities.TryParseInt32(result.Substring(startIndex, indexOf - startIndex), out outWidth)) {
                return "PixMap.GetRGB8 returned incorrect values.";
            }

            // height
            startIndex = indexOf + 1;
            indexOf = result.IndexOf(' ', startIndex);
            if (indexOf < startIndex || indexOf + 1 >= result.Length || !Utilities.TryParseInt32(result.Substring(startIndex, indexOf - startIndex), out outHeight)) {
                return "PixMap.GetRGB8 returned incorrect values.";
            }

            // data
            startIndex = indexOf + 1;
            indexOf = result.IndexOf(' ', startIndex);
            if (indexOf <= startIndex || indexOf + 1 >= result.Length || !Utilities.ParseAddress(result, startIndex, indexOf - startIndex, out outData)) {
                return "PixMap.GetRGB8 returned incorrect values.";
            }

            // table
            startIndex = indexOf + 1;
            indexOf = result.IndexOf(' ', startIndex);
            if (indexOf <= startIndex || indexOf + 1 >= result.Length || !Utilities.ParseAddress(result, startIndex, indexOf - startIndex, out outTable)) {
                return "PixMap.GetRGB8 returned incorrect values.";
            }

            // table max
            startIndex = indexOf + 1;
            indexOf = result.IndexOf(' ', startIndex);
            if (indexOf <= startIndex) {
                indexOf = result.Length;
            }
            if (!Utilities.TryParseInt32(result.Substring(startIndex, indexOf - startIndex), out outTableMax)) {
                return "PixMap.GetRGB8 returned incorrect values.";
            }
            return null;
        }

        //
        // Widget.Rect
        //

        public static void SetRect(NIndirectObject layer, double x, double y, double w, double h)
        {
            // Converts origin plus size into corner form "x1 y1 x2 y2" with invariant formatting;
            // x 10, y 20, w 100, h 50 gives "10 20 110 70".
            layer.set_PropString(ObjectMethod.Rect, 0, string.Format(NumberFormatInfo.InvariantInfo, "{0} {1} {2} {3}", new object[] {
                x, y, (x + w), (y + h)
            }));
        }
    }

    /// <summary>
    /// Integer codes built by Utilities.GetCode from four-character tags, computed once when the
    /// class initializes because they are static readonly rather than const; every tag here is
    /// exactly four characters, within the limit noted above ObjectUtils.
    /// </summary>
    internal static class XMethod
    {
        //
        // NFontBurn
        //
        #region NFontBurn

        //
        // constants
        //

        public static readonly int PrintToXps = Utilities.GetCode("PXps");
        public static readonly int CloseXpsApp = Utilities.GetCode("CXps");
        public static readonly int ManageResourceKeyPtr = Utilities.GetCode("MRKy");
        public static readonly int LinkDests = Utilities.GetCode("LkDt");
        public static readonly int RecolorPage = Utilities.GetCode("rclr");
        public static readonly int ImportXps = Utilities.GetCode("IXps");
        public static readonly int FlattenTransparency = Utilities.GetCode("FltT");
        public static readonly int Names = Utilities.GetCode("nams");
        public static readonly int Weight = Utilities.GetCode("wght");
        public static readonly int Italic = Utilities.GetCode("ital");
        public static readonly int FixedPitch = Utilities.GetCode("fixd");
        public static readonly int Script = Utilities.GetCode("scrp");
        public static readonly int Serif = Utilities.GetCode("serf");
        public static readonly int NamePS = Utilities.GetCode("naps");
        public static readonly int NameFace = Utilities.GetCode("nafc");
        public static readonly int NameFamily = Utilities.GetCode("nafm");
        public static readonly int Baseline = Utilities.GetCode("base");
        public static readonly int Widths = Utilities.GetCode("widt");
        public static readonly int UnloadFont = Utilities.GetCode("unld");
        public static readonly int Subfamily = Utilities.GetCode("subf");

        // Font
        public static readonly int EmbeddedCMapCount = Utilities.GetCode("cmct");

        //
        // File
        //
        public static readonly int DotsPerInch = Utilities.GetCode("dpin");
        public static readonly int DotsPerInchX = Utilities.GetCode("dpix");
        public static readonly int DotsPerInchY = Utilities.GetCode("dpiy");
        public static readonly int BitsPerChannel = Utilities.GetCode("bpch");
        public static readonly int PaletteSize = Utilities.GetCode("plsz");
        public static readonly int ColorSpace = Utilities.GetCode("clsp");
        public static readonly int SaveQuality = Utilities.GetCode("qual");
        public static readonly int NamedSeparation = Utilities.GetCode("nasp");

        //
        // PixMap
        //
        public static readonly int AntiAliasText = Utilities.GetCode("aate");
        public static readonly int AntiAliasPolygons = Utilities.GetCode("aapo");
        public static readonly int AntiAliasImages = Utilities.GetCode("aaim");
        public static readonly int AntiAliasScene = Utilities.GetCode("aasc");
        public static readonly int AlphaChannel = Utilities.GetCode("alph");
        public static readonly int Overprint = Utilities.GetCode("over");
        public static readonly int DrawAnnotations = Utilities.GetCode("anno");

        //
        // File
        //
        public static readonly int IccGray = Utilities.GetCode("iccg");
        public static readonly int IccRgb = Utilities.GetCode("iccr");
        public static readonly int IccCmyk = Utilities.GetCode("iccc");
        public static readonly int IccOutput = Utilities.GetCode("icco");
        /// <summary>
        /// The trailing space is part of the tag and pads it to four characters.
        /// </summary>
        public static readonly int Log = Utilities.GetCode("log ");
        public static readonly int UseEmbeddedHalftone = Utilities.GetCode("usht");
        public static readonly int DefaultHalftone = Utilities.GetCode("htop");
        public static readonly int AutoRotate = Utilities.GetCode("arot");
        public static readonly int AdvanceOpts = Utilities.GetCode("adop");
        public static readonly int NumTiffStrips = Utilities.GetCode("nstr");
        public static readonly int Metadata = Utilities.GetCode("meta");
        public static readonly int TextLayout = Utilities.GetCode("tlay");
        public static readonly int Depth = Utilities.GetCode("dept");
        public static readonly int Palette = Utilities.GetCode("palt");
        public static readonly int Title = Utilities.GetCode("titl");
        public static readonly int Author = Utilities.GetCode("auth");
        public static readonly int Comment = Utilities.GetCode("comm");
        public static readonly int Interlace = Utilities.GetCode("intl");
        public static readonly int Dither = Utilities.GetCode("dith");
        public static readonly int TransparentColor = Utilities.GetCode("trns");
        public static readonly int TiffCompression = Utilities.GetCode("tifc");
        public static readonly int EmbedDotsPerInchX = Utilities.GetCode("edpx");
        public static readonly int EmbedDotsPerInchY = Utilities.GetCode("edpy");

        #endregion NFontBurn
    }
}
