/*
 * Builds and formats colour values for XML output, converts them to RGB and shifts their
 * brightness or saturation. Also pins managed strings and byte slices for native read callbacks,
 * and wraps a native font handle whose name, metric and file data are filled by numbered native
 * calls. Parses tab-separated glyph metric tables and MIME-style headers and parameters, and holds
 * packing helpers for bit fields, comparers, line style mappings and two shared marker values. The
 * colour, font and header code each draw on shared helpers such as ManifestStrings, a resource
 * cache and the native call site; otherwise the types do not call one another.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

/// <summary>
/// Colour value in one of five colour spaces. GetAlpha, SetAlpha and ToRgb read components[0] as
/// alpha and components[1..] as channels. sRGB values are on the 0–255 scale and all other spaces
/// use 0–1. CMYK, NChannel and NamedColor colours also need a colorant name that the resource cache
/// can resolve.
/// </summary>
internal sealed class ColorValue3 : XmlElement2 {
    internal enum ColorSpaceKind : int {
        sRGB = 0, scRGB = 1, CMYK = 2, NChannel = 3,
        NamedColor = 4
    }

    private ColorValue3.ColorSpaceKind form;
    private string name;
    /// <summary>
    /// The array is returned and stored by reference, so SetAlpha and any caller that edits
    /// GetComponents() change this colour in place.
    /// </summary>
    private double[] values;

    private ColorValue3(ColorValue3.ColorSpaceKind form, double[] val, string name) {
        this.form = form;
        this.values = val;
        this.name = name;
    }

    public static ColorValue3 Create(Color32 c) {
        return new ColorValue3(ColorValue3.ColorSpaceKind.sRGB, new double[] { c.R, c.G, c.B, c.A }, null);
    }

    public static ColorValue3 Create(double[] c) {
        return new ColorValue3(ColorValue3.ColorSpaceKind.sRGB, c, null);
    }

    public static ColorValue3 Create(double[] c, string name, ColorValue3.ColorSpaceKind form) {
        return new ColorValue3(form, c, name);
    }

    /// <summary>
    /// Writes a single attribute whose value is the full colour operator string built below.
    /// </summary>
    public override void WriteElement(XpsResourceCache r, XmlWriter w) {
        w.WriteAttributeString(ManifestStrings.ResolveString(-42048983), this.BuildColorOperator(r));
    }

    /// <summary>
    /// Validates before building: any space other than sRGB or scRGB needs a non-null name that the
    /// cache maps to a non-null string, otherwise InvalidOperationException is thrown. sRGB and
    /// scRGB yield a prefix followed by the components. The other three spaces yield a prefix, the
    /// resolved name, a separator and then the components.
    /// </summary>
    public string BuildColorOperator(XpsResourceCache r) {
        string namearr = null;
        if (this.form != ColorSpaceKind.sRGB && this.form != ColorSpaceKind.scRGB) {
            if (this.name == null || (namearr = r[this.name]) == null) {
                throw new InvalidOperationException(ManifestStrings.ResolveString(-42433890));
            }
        }
        string res = string.Empty;
        switch (this.form) {
        case ColorSpaceKind.sRGB:
            res = ManifestStrings.ResolveString(-42046930) + this.ToComponentString();
            break;
        case ColorSpaceKind.scRGB:
            res = ManifestStrings.ResolveString(-42433801) + this.ToComponentString();
            break;
        case ColorSpaceKind.CMYK:
        case ColorSpaceKind.NChannel:
        case ColorSpaceKind.NamedColor:
            res = ManifestStrings.ResolveString(-42433843) + namearr + ManifestStrings.ResolveString(-42056028) + this.ToComponentString();
            break;
        default:
            throw new InvalidOperationException(ManifestStrings.ResolveString(-42433839));
        }
        return res;
    }

    /// <summary>
    /// Builds a key made of the colour space name, the components joined by '_', and the colorant
    /// name when one is set. Non-sRGB keys get an extra '_' after the space name and use a
    /// substituted decimal separator.
    /// </summary>
    public string ToCacheKey() {
        System.Text.StringBuilder res = new StringBuilder();
        res.Append(GetColorSpace().ToString());
        NumberFormatInfo format = InvariantConverter.InvariantFormat();
        if (this.GetColorSpace() != ColorSpaceKind.sRGB) {
            res.Append('_');
            // The format is cloned before the separator is changed, so the instance returned by
            // InvariantFormat is left untouched.
            format = (NumberFormatInfo)format.Clone();
            format.NumberDecimalSeparator = ManifestStrings.ResolveString(-42041727);
        }
        this.AppendComponents(res, '_', format);
        if (this.GetColorantName() != null) {
            res.Append('_');
            res.Append(this.GetColorantName());
        }
        return res.ToString();
    }

    /// <summary>
    /// sRGB components are cast to byte and written back to back with no delimiter. A four-value
    /// colour whose first value (alpha) is 255 or more leaves that value out. Other spaces join
    /// their values with delim. A four-value scRGB colour drops its first value when it is 1 or
    /// more.
    /// </summary>
    private void AppendComponents(StringBuilder sb, char delim, NumberFormatInfo nfi) {
        if (this.GetColorSpace() == ColorSpaceKind.sRGB) {
            for (int i = 0; i < this.values.Length; i++) {
                if (i > 0 || this.values.Length != 4 || this.values[i] < 255) {
                    sb.Append(((byte)this.values[i]).ToString(ManifestStrings.ResolveString(-42046938), nfi));
                }
            }
            return;
        }
        int num = sb.Length;
        for (int i = 0; i < this.values.Length; i++) {
            if (i > 0 || this.GetColorSpace() != ColorSpaceKind.scRGB || this.values.Length != 4 || this.values[i] < 1) {
                // The delimiter goes in only once this call has appended something, checked
                // against the start length num. A skipped first value therefore leaves no leading
                // delimiter, even though sb may already hold a prefix.
                if (sb.Length > num) {
                    sb.Append(delim);
                }
                sb.Append(InvariantConverter.DoubleToStringWith(this.values[i], nfi));
            }
        }
    }

    public ColorValue3.ColorSpaceKind GetColorSpace() {
        return this.form;
    }

    public void SetColorSpace(ColorValue3.ColorSpaceKind form) {
        this.form = form;
    }

    public string GetColorantName() {
        return this.name;
    }

    public void SetColorantName(string name) {
        this.name = name;
    }

    public double Chroma(ProgressProvider prof) {
        return ColorValue3.Chroma(this.ToRgb(prof));
    }

    /// <summary>
    /// Weighted length of the RGB vector after a fixed linear transform, scaled so that white maps
    /// to 1. For (1,1,1): d1≈1.3848, d2≈0.1311, d3≈0.0361, and the sum of squares ≈1.93616 equals
    /// the divisor, giving 1. Black gives 0.
    /// </summary>
    public static double Chroma(double[] rgb) {
        double d1 = 0.22668812500000002 * rgb[0] + 0.647148 * rgb[1] + 0.5109638750000001 * rgb[2];
        double d2 = 0.6818444909999999 * rgb[0] + -0.46941028000000007 * rgb[1] + -0.08133421099999999 * rgb[2];
        double d3 = -1.360000000005801e-06 * rgb[0] + 0.7027398 * rgb[1] + -0.66663844 * rgb[2];
        return Math.Sqrt((d1 * d1 + d2 * d2 + d3 * d3) / 1.93616146);
    }

    /// <summary>
    /// Difference between the largest and smallest RGB channel: 0 for greys and 1 for a fully
    /// saturated primary such as (1,0,0).
    /// </summary>
    public double Spread(ProgressProvider prof) {
        double[] rgbarr = this.ToRgb(prof);
        return Math.Max(rgbarr[0], Math.Max(rgbarr[1], rgbarr[2])) - Math.Min(rgbarr[0], Math.Min(rgbarr[1], rgbarr[2]));
    }

    /// <summary>
    /// sRGB alpha is stored on 0–255 and is divided down to 0–1. Other spaces store alpha already
    /// on 0–1.
    /// </summary>
    public double GetAlpha() {
        if (this.GetColorSpace() != ColorSpaceKind.sRGB) {
            return this.GetComponents()[0];
        }
        return this.GetComponents()[0] / 255.0;
    }

    public void SetAlpha(double val) {
        this.GetComponents()[0] = this.GetColorSpace() == ColorSpaceKind.sRGB ? val * 255.0 : val;
    }

    /// <summary>
    /// Pulls channels that fall outside 0–1 towards the Chroma value c, keeping their order.
    /// Example: rgb (1.2,0.5,0.5) gives c≈0.7256; the upper branch maps 1.2 to 1.0 and each 0.5 to
    /// ≈0.595. Both branches compute from the unclamped rgbarr, so when both limits are crossed the
    /// upper result replaces the lower. Returns an scRGB colour with the source alpha.
    /// </summary>
    private ColorValue3 ClampToGamut(ProgressProvider prof) {
        double[] orgbarr = new double[4];
        orgbarr[0] = this.GetAlpha();
        double[] rgbarr = this.ToRgb(prof);
        double chroma = ColorValue3.Chroma(rgbarr);
        const double low = 0;
        const double high = 1;
        double minval, maxval;
        minval = Math.Min(rgbarr[0], Math.Min(rgbarr[1], rgbarr[2]));
        maxval = Math.Max(rgbarr[0], Math.Max(rgbarr[1], rgbarr[2]));
        for (int i = 1; i < orgbarr.Length; i++) {
            orgbarr[i] = rgbarr[i - 1];
        }
        if (minval < low) {
            for (int i = 1; i < orgbarr.Length; i++) {
                // Scales each channel's distance from c by c/(c−min), which places the smallest
                // channel exactly at 0.
                orgbarr[i] = chroma + (rgbarr[i - 1] - chroma) * chroma / (chroma - minval);
            }
        }
        if (maxval > high) {
            for (int i = 1; i < orgbarr.Length; i++) {
                orgbarr[i] = chroma + (rgbarr[i - 1] - chroma) * (high - chroma) / (maxval - chroma);
            }
        }
        return ColorValue3.Create(orgbarr, null, ColorValue3.ColorSpaceKind.scRGB);
    }

    /// <summary>
    /// Shifts every channel by the same delta so that Chroma of the unclamped result equals val,
    /// then clamps to 0–1. The result is always scRGB. prof is only used to convert this colour,
    /// because ToRgb ignores it for scRGB.
    /// </summary>
    public ColorValue3 AdjustLuminance(ProgressProvider prof, double val) {
        double delta = val - ColorValue3.Chroma(this.ToRgb(prof));
        double[] orgbarr = new double[4];
        orgbarr[0] = this.GetAlpha();
        double[] rgbarr = this.ToRgb(prof);
        for (int i = 1; i < orgbarr.Length; i++) {
            orgbarr[i] = rgbarr[i - 1] + delta;
        }
        return ColorValue3.Create(orgbarr, null, ColorValue3.ColorSpaceKind.scRGB).ClampToGamut(prof);
    }

    public ColorValue3 ReduceChroma(ProgressProvider prof, double boost) {
        double[] rgbarr = this.ToRgb(prof);
        int max;
        // Index of the largest channel. Ties resolve towards the higher index; for example, equal
        // channels give 2.
        max = rgbarr[0] > rgbarr[1] ? rgbarr[0] > rgbarr[2] ? 0 : 2 : rgbarr[1] > rgbarr[2] ? 1 : 2;
        int min;
        min = rgbarr[0] < rgbarr[1] ? rgbarr[0] < rgbarr[2] ? 0 : 2 : rgbarr[1] < rgbarr[2] ? 1 : 2;
        // Indices 0–2 are bits 1, 2 and 4 of the mask 7. Clearing the max and min bits leaves the
        // middle channel's bit, and shifting right by one turns 1, 2 or 4 into 0, 1 or 2. Example:
        // rgb (0.2,0.8,0.5) has max=1 and min=0, so the mask is 4 and middle is 2.
        int middle = 7 & ~(1 << min) & ~(1 << max);
        middle >>= 1;
        double[] orgbarr = new double[4];
        orgbarr[0] = this.GetAlpha();
        // Stretches the colour so the largest channel becomes boost, the smallest 0 and the middle
        // one keeps its relative position. For (0.2,0.8,0.5) that gives (0, boost, 0.5·boost). A
        // grey, where max equals min, becomes black.
        if (rgbarr[max] > rgbarr[min]) {
            orgbarr[middle + 1] = (rgbarr[middle] - rgbarr[min]) * boost / (rgbarr[max] - rgbarr[min]);
            orgbarr[max + 1] = boost;
            orgbarr[min + 1] = 0;
        } else {
            orgbarr[1] = orgbarr[2] = orgbarr[3] = 0;
        }
        return ColorValue3.Create(orgbarr, null, ColorValue3.ColorSpaceKind.scRGB);
    }

    /// <summary>
    /// Returns three 0–1-style channels with alpha dropped. sRGB is divided by 255 and scRGB is
    /// copied. CMYK may go through the profile handle. NChannel and NamedColor take four values as
    /// RGB, five or more as CMYK, and anything shorter as mid-grey 0.5.
    /// </summary>
    public double[] ToRgb(ProgressProvider prof) {
        double[] res = new double[3];
        switch (this.GetColorSpace()) {
        case ColorSpaceKind.sRGB:
            res[0] = this.GetComponents()[1] / 255.0;
            res[1] = this.GetComponents()[2] / 255.0;
            res[2] = this.GetComponents()[3] / 255.0;
            break;
        case ColorSpaceKind.scRGB:
            res[0] = this.GetComponents()[1];
            res[1] = this.GetComponents()[2];
            res[2] = this.GetComponents()[3];
            break;
        case ColorSpaceKind.CMYK:
            NativeHandle8 cmyk;
            // With no profile provider the handle stays default.
            cmyk = prof != null ? prof.Invoke() : default(NativeHandle8);
            // The native conversion runs only when IsSatisfied reports false. If it reports fewer
            // than 3 converted channels, the handle is reset to default.
            if (!cmyk.IsSatisfied()) {
                double[] cmykarr = new double[4];
                cmykarr[0] = this.GetComponents()[1];
                cmykarr[1] = this.GetComponents()[2];
                cmykarr[2] = this.GetComponents()[3];
                cmykarr[3] = this.GetComponents()[4];
                if (cmyk.ConvertColor(cmykarr, res) < 3) {
                    cmyk = default(NativeHandle8);
                }
            }
            // When the handle reports IsSatisfied, res is filled with the plain (1−X)(1−K)
            // formula. Example: C=0.2, K=0.5 gives red (0.8)(0.5)=0.4.
            if (cmyk.IsSatisfied()) {
                res[0] = (1 - this.GetComponents()[1]) * (1 - this.GetComponents()[4]);
                res[1] = (1 - this.GetComponents()[2]) * (1 - this.GetComponents()[4]);
                res[2] = (1 - this.GetComponents()[3]) * (1 - this.GetComponents()[4]);
            }
            break;
        default:
            if (this.GetComponents().Length == 4) {
                res[0] = this.GetComponents()[1];
                res[1] = this.GetComponents()[2];
                res[2] = this.GetComponents()[3];
            } else if (this.GetComponents().Length >= 5) {
                res[0] = (1 - this.GetComponents()[1]) * (1 - this.GetComponents()[4]);
                res[1] = (1 - this.GetComponents()[2]) * (1 - this.GetComponents()[4]);
                res[2] = (1 - this.GetComponents()[3]) * (1 - this.GetComponents()[4]);
            } else {
                res[0] = res[1] = res[2] = 0.5;
            }
            break;
        }
        return res;
    }

    public double[] GetComponents() {
        return this.values;
    }

    public void SetComponents(double[] val) {
        this.values = val;
    }

    public string ToComponentString() {
        System.Text.StringBuilder res = new StringBuilder();
        this.AppendComponents(res, ',', InvariantConverter.InvariantFormat());
        return res.ToString();
    }
}

/// <summary>
/// Feeds lists of strings or byte slices to native code through two callbacks. For each item,
/// native code gets its length in an int array and a pinned address in a pointer array. Pins stay
/// in place until the same slot is reused or Release is called, so native code can read them
/// between calls.
/// </summary>
internal sealed class PinnedBufferReader {

    public IList<string> strings;
    public IList<ArraySlice<byte>> buffers;

    /// <summary>
    /// Delegates are cached in fields so each pointer stays backed by a live delegate. Repeated
    /// calls return a pointer for the same delegate object.
    /// </summary>
    private PinnedBufferReader.ReadCallback stringCallback;
    private PinnedBufferReader.ReadCallback byteCallback;
    /// <summary>
    /// Fixed pool of 16 pin slots. handleCount is the highest number of slots used so far, which
    /// Release walks to free them.
    /// </summary>
    private GCHandle[] handles;
    private int handleCount;

    public PinnedBufferReader() {
    }

    public IntPtr GetStringCallbackPointer() {
        if (this.stringCallback == null) {
            this.stringCallback = new PinnedBufferReader.ReadCallback(this.ReadStrings);
        }
        return NativeInterop.GetFunctionPointerForDelegate(this.stringCallback);
    }

    public IntPtr GetByteCallbackPointer() {
        if (this.byteCallback == null) {
            this.byteCallback = new PinnedBufferReader.ReadCallback(this.ReadBuffers);
        }
        return NativeInterop.GetFunctionPointerForDelegate(this.byteCallback);
    }

    /// <summary>
    /// Call only after native code no longer reads the buffers. The KeepAlive calls keep both
    /// delegates reachable up to this point, and every allocated pin is then freed.
    /// </summary>
    public void Release() {
        GC.KeepAlive(this.stringCallback);
        GC.KeepAlive(this.byteCallback);
        this.strings = null;
        this.buffers = null;
        if (this.handles != null) {
            for (int i = 0; i < this.handleCount; i++) {
                if (this.handles[i].IsAllocated) {
                    NativeInterop.FreeGCHandle(ref this.handles[i]);
                }
            }
            this.handleCount = 0;
        }
    }

    /// <summary>
    /// Callback contract: from is the first index, count is the number requested, and data and size
    /// receive one pointer and one Int32 per item. Returns 0 when from is out of range, otherwise
    /// the number written, negated when the batch reaches the end of the list. Example: with 20
    /// strings, from=0 and count=20 are capped to 16 and return 16; from=16 and count=10 return −4.
    /// </summary>
    private int ReadStrings(IntPtr token, int from, IntPtr data, IntPtr size, int count) {
        if (from < 0 || from >= this.strings.Count) {
            return 0;
        }
        if (this.handles == null) {
            this.handles = new GCHandle[16];
        }
        if (count > this.strings.Count - from) {
            count = this.strings.Count - from;
        }
        if (count <= 0) {
            return 0;
        }
        // Never exceeds the 16 pin slots, because slot i holds item from+i for this batch.
        if (count > this.handles.Length) {
            count = this.handles.Length;
        }
        if (this.handleCount < count) {
            this.handleCount = count;
        }
        int i, pos1 = 0, sizeTSize = Marshal.SizeOf(typeof(int)), pos2 = 0, dataTSize = Marshal.SizeOf(typeof(IntPtr));
        for (i = 0; i < count; i++) {
            // The length written is the string's char count.
            NativeInterop.WriteInt32At(size, pos1, this.strings[from + i].Length);
            pos1 += sizeTSize;
            // The previous batch's pin in this slot is freed first, so addresses from an earlier
            // call become invalid once a later call reuses the slot.
            if (this.handles[i].IsAllocated) {
                NativeInterop.FreeGCHandle(ref this.handles[i]);
            }
            this.handles[i] = NativeInterop.AllocGCHandle(this.strings[from + i], GCHandleType.Pinned);
            NativeInterop.WriteIntPtrAt(data, pos2, NativeInterop.GetPinnedObjectAddress(ref this.handles[i]));
            pos2 += dataTSize;
        }
        if (from + count >= this.strings.Count) {
            return -count;
        }
        return count;
    }

    /// <summary>
    /// Same contract as ReadStrings, but each entry is a slice: its Count is reported and the
    /// pinned array's address is advanced by Offset so native code starts at the slice's first
    /// byte.
    /// </summary>
    private int ReadBuffers(IntPtr token, int from, IntPtr data, IntPtr size, int count) {
        if (from < 0 || from >= this.buffers.Count) {
            return 0;
        }
        if (this.handles == null) {
            this.handles = new GCHandle[16];
        }
        if (count > this.buffers.Count - from) {
            count = this.buffers.Count - from;
        }
        if (count <= 0) {
            return 0;
        }
        if (count > this.handles.Length) {
            count = this.handles.Length;
        }
        if (this.handleCount < count) {
            this.handleCount = count;
        }
        int i;
        int sizeTSize = Marshal.SizeOf(typeof(int));
        int pos1 = 0;
        int dataTSize = Marshal.SizeOf(typeof(IntPtr));
        int pos2 = 0;
        for (i = 0; i < count; i++) {
            ArraySlice<byte> slice = this.buffers[from + i];
            NativeInterop.WriteInt32At(size, pos1, slice.Count);
            pos1 += sizeTSize;
            if (this.handles[i].IsAllocated) {
                NativeInterop.FreeGCHandle(ref this.handles[i]);
            }
            this.handles[i] = NativeInterop.AllocGCHandle(slice.Items, GCHandleType.Pinned);
            IntPtr address = NativeInterop.GetPinnedObjectAddress(ref this.handles[i]);
            if (slice.Offset != 0) {
                address = IntPtr.Add(address, slice.Offset);
            }
            NativeInterop.WriteIntPtrAt(data, pos2, address);
            pos2 += dataTSize;
        }
        if (from + count >= this.buffers.Count) {
            return -count;
        }
        return count;
    }

    private delegate int ReadCallback(IntPtr token, int from, IntPtr data, IntPtr size, int count);
}

/// <summary>
/// Packs small fields into an int: bit 31 is a flag, bits 16–28 are a 13-bit middle field and bits
/// 0–15 are a low word.
/// </summary>
internal static class BitFlags2 {
    public static bool IsNonNegative(int f) {
        return f >= 0;
    }

    public static bool IsNegative(int f) {
        return f < 0;
    }

    /// <summary>
    /// Tests bit 31, which gives the same answer as IsNegative.
    /// </summary>
    public static bool HasSignBit(int f) {
        return (f & Int32.MinValue) != 0;
    }

    public static int GetLowWord(int f) {
        return f & 65535;
    }

    /// <summary>
    /// Reads bits 16–28. Example: Pack(1,7,300) gives 7, and after SetFlagBit gives 7|4096 = 4103,
    /// because bit 28 falls inside this field.
    /// </summary>
    public static int GetMidBits(int f) {
        return (f >> 16) & 8191;
    }

    public static int GetLowBit(int f) {
        return f & 1;
    }

    /// <summary>
    /// v is not masked, so it must fit in 16 bits for GetLowWord to return it unchanged.
    /// </summary>
    public static int Pack(int f, int n, int v) {
        return f << 31 | n << 16 | v;
    }

    /// <summary>
    /// A positive value becomes Pack(1,7,low 16 bits), a negative int with the flag set. Example:
    /// 300 gives 0x80070000|300. Zero and negative values pass through unchanged.
    /// </summary>
    public static int PackIfPositive(int f) {
        if (f > 0) {
            return Pack(1, 1 + 6, f & 65535);
        }
        return f;
    }

    public static int SetFlagBit(int f) {
        return f | 1 << 28;
    }
}

/// <summary>
/// Wraps a native font handle. TryLoadDescriptor, TryLoadMetrics, TryLoadEmbeddedFile and
/// TryLoadSubsetFile each run one numbered native call and copy its result into fields. The object
/// owns the current font stream and disposes it when it is replaced or when the descriptor is
/// disposed.
/// </summary>
internal sealed class FontDescriptor : IDisposable {
    internal enum FontFileType : byte {
        Undefined = 0, 
        Type0 = 1, 
        Type1 = 2, 
        MMType1 = 3, 
        TrueType = 4,
        Type3 = 5, 
        OpenType = 6
    }

    private FontDescriptor.FontFileType fontType;
    private string fileName;
    private IntPtr fontHandle;
    private string postScriptName;
    private string familyName;
    private string displayName;
    private string encodingName;
    private Stream stream;

    private bool embedded;
    private bool fixedPitch;
    private bool italic;
    private bool bold;
    private bool hasWidths;
    private bool loaded;

    private double ascent;
    private double descent;
    private double capHeight;
    private double stemV;
    private double xMin;
    private double yMin;
    private double xMax;
    private double yMax;
    private double italicAngle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private NativeCallSite callSite;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int[] widths;

    internal FontDescriptor(NativeCallSite callSite, IntPtr fontHandle, string postScriptName, string familyName, string displayName, bool embedded, bool fixedPitch, FontDescriptor.FontFileType fontType, bool italic, System.IO.Stream stream) {
        this.callSite = callSite;
        this.SetHandle(fontHandle);
        this.SetPostScriptName(postScriptName);
        this.SetFamilyName(familyName);
        this.SetDisplayName(displayName);
        this.SetEmbedded(embedded);
        this.SetFixedPitch(fixedPitch);
        this.SetFontType(fontType);
        this.SetItalic(italic);
        this.SetStream(stream);
    }

    public void Dispose() {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only the stream is released; the native handle is left as is. KeepAlive keeps this object
    /// reachable until the stream has been disposed.
    /// </summary>
    private void Dispose(bool disposing) {
        if (disposing && this.GetStream() != null) {
            this.GetStream().Dispose();
        }
        System.GC.KeepAlive(this);
    }

    /// <summary>
    /// The native call and the read of its result pointer happen under one lock on the call site.
    /// This stops another descriptor sharing the call site from replacing the result in between. A
    /// null stream leaves the current stream and the loaded flag unchanged.
    /// </summary>
    public bool TryLoadEmbeddedFile() {
        System.IO.Stream stream;
        lock (callSite.AsObject()) {
            callSite.InvokeNative(1);
            stream = NativeReader.ReadStream(callSite.ResolvePointer());
        }
        if (stream != null) {
            if (this.GetStream() != null) {
                this.GetStream().Dispose();
            }
            this.SetStream(stream);
            this.SetLoaded(true);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reads, in this fixed order, the widths flag, the encoding name, the family name and the
    /// display name. Returns true only when the encoding name is non-empty. A null result pointer
    /// changes nothing and returns false.
    /// </summary>
    public bool TryLoadDescriptor() {
        lock (callSite.AsObject()) {
            callSite.InvokeNative(2);
            NativeReader? result = NativeReader.FromPointer(callSite.ResolvePointer());
            if (!result.HasValue) {
                return false;
            }
            NativeReader reader = result.GetValueOrDefault();
            this.SetHasWidths(reader.ReadBool());
            this.SetEncodingName(reader.ReadManagedString());
            this.SetFamilyName(reader.ReadManagedString());
            this.SetDisplayName(reader.ReadManagedString());
        }
        if (this.GetEncodingName() == null) {
            return false;
        }
        return this.GetEncodingName().Length > 0;
    }

    public bool TryLoadSubsetFile() {
        System.IO.Stream stream;
        lock (callSite.AsObject()) {
            callSite.InvokeNative(3);
            stream = NativeReader.ReadStream(callSite.ResolvePointer());
        }
        if (stream != null) {
            if (this.GetStream() != null) {
                this.GetStream().Dispose();
            }
            this.SetStream(stream);
            this.SetLoaded(true);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The nine doubles come in native order: ascent, descent, cap height, yMax, italic angle,
    /// stemV, xMin, yMin, xMax. Reordering these reads would shift every value into the wrong
    /// field.
    /// </summary>
    public bool TryLoadMetrics() {
        lock (callSite.AsObject()) {
            callSite.InvokeNative(4);
            NativeReader? result = NativeReader.FromPointer(callSite.ResolvePointer());
            if (result.HasValue) {
                NativeReader reader = result.GetValueOrDefault();
                this.SetAscent(reader.ReadDouble());
                this.SetDescent(reader.ReadDouble());
                this.SetCapHeight(reader.ReadDouble());
                this.SetYMax(reader.ReadDouble());
                this.SetItalicAngle(reader.ReadDouble());
                this.SetStemV(reader.ReadDouble());
                this.SetXMin(reader.ReadDouble());
                this.SetYMin(reader.ReadDouble());
                this.SetXMax(reader.ReadDouble());
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Lazy cache filled from the first installed font of the same family. It stays null when
    /// TryLoadDescriptor has not set HasWidths or when no font is found, and lookups are retried on
    /// later calls until one succeeds.
    /// </summary>
    private int[] LoadWidths() {
        if (widths == null && this.HasWidths()) {
            InstalledFont[] fonts = InstalledFont.FindFamily(this.GetFamilyName());
            if (fonts != null && fonts.Length != 0) {
                InstalledFont rec = fonts[0];
                widths = rec.CharWidths;
            }
        }
        return widths;
    }

    public FontDescriptor.FontFileType GetFontType() {
        return this.fontType;
    }

    private void SetFontType(FontDescriptor.FontFileType fontType) {
        this.fontType = fontType;
    }

    internal string GetFileName() {
        return this.fileName;
    }

    internal void SetFileName(string fileName) {
        this.fileName = fileName;
    }

    public IntPtr GetHandle() {
        return this.fontHandle;
    }

    private void SetHandle(IntPtr fontHandle) {
        this.fontHandle = fontHandle;
    }

    public string GetPostScriptName() {
        return this.postScriptName;
    }

    private void SetPostScriptName(string postScriptName) {
        this.postScriptName = postScriptName;
    }

    public string GetFamilyName() {
        return this.familyName;
    }

    private void SetFamilyName(string familyName) {
        this.familyName = familyName;
    }

    public string GetDisplayName() {
        return this.displayName;
    }

    private void SetDisplayName(string displayName) {
        this.displayName = displayName;
    }

    public string GetEncodingName() {
        return this.encodingName;
    }

    private void SetEncodingName(string encodingName) {
        this.encodingName = encodingName;
    }

    public Stream GetStream() {
        return this.stream;
    }

    private void SetStream(Stream stream) {
        this.stream = stream;
    }

    public bool IsEmbedded() {
        return this.embedded;
    }

    private void SetEmbedded(bool embedded) {
        this.embedded = embedded;
    }

    public bool IsFixedPitch() {
        return this.fixedPitch;
    }

    private void SetFixedPitch(bool fixedPitch) {
        this.fixedPitch = fixedPitch;
    }

    public bool IsItalic() {
        return this.italic;
    }

    private void SetItalic(bool italic) {
        this.italic = italic;
    }

    public bool IsBold() {
        return this.bold;
    }

    private void SetBold(bool bold) {
        this.bold = bold;
    }

    public bool HasWidths() {
        return this.hasWidths;
    }

    private void SetHasWidths(bool v) {
        this.hasWidths = v;
    }

    public bool IsLoaded() {
        return this.loaded;
    }

    private void SetLoaded(bool v) {
        this.loaded = v;
    }

    public double GetAscent() {
        return this.ascent;
    }

    private void SetAscent(double v) {
        this.ascent = v;
    }

    public double GetDescent() {
        return this.descent;
    }

    private void SetDescent(double v) {
        this.descent = v;
    }

    public double GetCapHeight() {
        return this.capHeight;
    }

    private void SetCapHeight(double v) {
        this.capHeight = v;
    }

    public double GetStemV() {
        return this.stemV;
    }

    private void SetStemV(double v) {
        this.stemV = v;
    }

    public double GetXMin() {
        return this.xMin;
    }

    private void SetXMin(double v) {
        this.xMin = v;
    }

    public double GetYMin() {
        return this.yMin;
    }

    private void SetYMin(double v) {
        this.yMin = v;
    }

    public double GetXMax() {
        return this.xMax;
    }

    private void SetXMax(double v) {
        this.xMax = v;
    }

    public double GetYMax() {
        return this.yMax;
    }

    private void SetYMax(double v) {
        this.yMax = v;
    }

    public double GetItalicAngle() {
        return this.italicAngle;
    }

    private void SetItalicAngle(double v) {
        this.italicAngle = v;
    }

    /// <summary>
    /// Sum of the XMin and YMax metrics; both stay 0 until TryLoadMetrics succeeds.
    /// </summary>
    public double GetWidthEstimate() {
        return this.GetXMin() + this.GetYMax();
    }

    public int[] GetGlyphIndices() {
        return this.LoadWidths();
    }
}

/// <summary>
/// One row of a tab-separated glyph table. Five fields are required: key, alias, horizontal
/// advance, vertical advance and a comma-separated list of kerning values. A row with fewer fields
/// throws IndexOutOfRangeException.
/// </summary>
[System.ComponentModel.CategoryAttribute("Component")]
internal sealed class GlyphMetrics {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string id;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string cname;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly double horizontalAdvance;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly double verticalAdvance;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double[] kerning;

    private GlyphMetrics() {
    }

    internal GlyphMetrics(string[] s) {
        this.id = s[0];
        this.cname = s[1];
        // Parsing uses the invariant culture. A value that fails to parse leaves the field at 0
        // rather than throwing.
        double.TryParse(s[2], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out this.horizontalAdvance);
        double.TryParse(s[3], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out this.verticalAdvance);
        string[] bits = s[4].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        this.kerning = new double[bits.Length];
        for (int i = 0; i < bits.Length; i++) {
            double.TryParse(bits[i], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out this.kerning[i]);
        }
    }

    /// <summary>
    /// Splits on CR and LF with empty lines dropped, so CRLF and LF text both work. A repeated key
    /// keeps the last row.
    /// </summary>
    internal static System.Collections.Generic.Dictionary<string, GlyphMetrics> ParseTable(string s) {
        string[] bits = s.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        System.Collections.Generic.Dictionary<string, GlyphMetrics> results = new System.Collections.Generic.Dictionary<string, GlyphMetrics>();
        for (int i = 0; i < bits.Length; i++) {
            GlyphMetrics tmp = new GlyphMetrics(bits[i].Split(new char[] { '\t' }));
            results[tmp.GetKey()] = tmp;
        }
        return results;
    }

    public string GetKey() {
        return this.id;
    }

    public string GetAlias() {
        return this.cname;
    }

    public double GetHorizontalAdvance() {
        return this.horizontalAdvance;
    }

    public double GetVerticalAdvance() {
        return this.verticalAdvance;
    }

    public double GetFirstKerning() {
        if (this.kerning == null || this.kerning.Length == 0) {
            return 0.0;
        }
        return this.kerning[0];
    }

    /// <summary>
    /// An empty or null list is replaced by a one-element array before the first value is set.
    /// </summary>
    public void SetFirstKerning(double d) {
        if (this.kerning == null || this.kerning.Length < 1) {
            this.kerning = new double[1];
        }
        this.kerning[0] = d;
    }

    public double[] GetKerningValues() {
        return this.kerning;
    }

    public void SetKerningValues(double[] p) {
        this.kerning = p;
    }

    /// <summary>
    /// Writes the kerning values back as an invariant-culture comma list, the same form the
    /// constructor parses. Null gives an empty string.
    /// </summary>
    internal string FormatKerningValues() {
        System.Text.StringBuilder res = new System.Text.StringBuilder();
        int num;
        num = this.kerning != null ? this.kerning.Length : 0;
        for (int i = 0; i < num; i++) {
            if (i > 0) {
                res.Append(',');
            }
            res.Append(this.kerning[i].ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        return res.ToString();
    }
}

[StructLayout(LayoutKind.Auto)]
internal struct ColorConversionState {
    public double alpha;
    public CapKind renderIntent;
    public JoinKind blackPointMode;
    public double limit;
    public double[] weights;
    public double tolerance;

    /// <summary>
    /// Only alpha (1) and limit (10) are set. All other fields keep their zero or null defaults.
    /// </summary>
    public void SetDefaults() {
        this.alpha = 1;
        this.limit = 10;
    }

    /// <summary>
    /// Flat and NoAnchor both map to Butt. Any other value also yields Butt but returns false.
    /// </summary>
    public static bool TryGetIntent(LineCapKind value, out CapKind result) {
        switch (value) {
        case LineCapKind.Flat:
        case LineCapKind.NoAnchor:
            result = CapKind.Butt;
            return true;
        case LineCapKind.Square:
            result = CapKind.Square;
            return true;
        case LineCapKind.Round:
            result = CapKind.Round;
            return true;
        default:
            result = CapKind.Butt;
            return false;
        }
    }

    public static bool TryGetIntent(DashCapKind satType, out CapKind result) {
        switch (satType) {
        case DashCapKind.Flat:
            result = CapKind.Butt;
            return true;
        case DashCapKind.Round:
            result = CapKind.Round;
            return true;
        default:
            result = CapKind.Butt;
            return false;
        }
    }

    /// <summary>
    /// Always returns true: any style other than Bevel or Round maps to Miter.
    /// </summary>
    public static bool TryGetBlackPoint(JoinStyle join, out JoinKind result) {
        switch (join) {
        case JoinStyle.Bevel:
            result = JoinKind.Bevel;
            return true;
        case JoinStyle.Round:
            result = JoinKind.Round;
            return true;
        default:
            result = JoinKind.Miter;
            return true;
        }
    }
}

/// <summary>
/// Compares values by converting them to Int32 with the invariant culture.
/// </summary>
internal sealed class ConvertibleComparer2<T0> : PrimitiveComparer<T0> where T0 : struct, System.IConvertible {
    public ConvertibleComparer2() : base() {
    }

    public override int Compare(T0 a, T0 b) {
        int ai = a.ToInt32(System.Globalization.CultureInfo.InvariantCulture), bi = b.ToInt32(System.Globalization.CultureInfo.InvariantCulture);
        if (ai < bi) {
            return -1;
        }
        return ai > bi ? 1 : 0;
    }

    /// <summary>
    /// Sign and size of a−b capped to −2..2. Example: 3 vs 5 gives −2, 4 vs 5 gives −1, 7 vs 6
    /// gives 1, 9 vs 6 gives 2. The comparisons are written so the +1 steps cannot overflow.
    /// </summary>
    public override int Difference(T0 a, T0 b) {
        int ai = a.ToInt32(System.Globalization.CultureInfo.InvariantCulture), bi = b.ToInt32(System.Globalization.CultureInfo.InvariantCulture);
        if (ai < bi) {
            if (ai + 1 < bi) {
                return -2;
            }
            return -1;
        } else {
            if (ai <= bi) {
                return 0;
            }
            if (ai <= bi + 1) {
                return 1;
            }
            return 2;
        }
    }

    public override int CompareValues(T0 a, T0 b) {
        return a.ToInt32(System.Globalization.CultureInfo.InvariantCulture) - b.ToInt32(System.Globalization.CultureInfo.InvariantCulture);                
    }

    /// <summary>
    /// The boxed Int32 can only be unboxed to Int32 or an Int32-based enum; any other T0 throws
    /// InvalidCastException.
    /// </summary>
    public override T0 Offset(T0 a, int r) {
        return (T0)(object)(a.ToInt32(System.Globalization.CultureInfo.InvariantCulture) + r);
    }
}

/// <summary>
/// Reads header blocks and semicolon parameter lists, and decodes encoded-word values with URL
/// decoding and quote trimming.
/// </summary>
internal static class HeaderParser {

    private static readonly string[] HeaderNames = new string[] { ManifestStrings.ResolveString(-42297122), ManifestStrings.ResolveString(-42296604), ManifestStrings.ResolveString(-42297131), ManifestStrings.ResolveString(-42297056), ManifestStrings.ResolveString(-42296698), ManifestStrings.ResolveString(-42297033), ManifestStrings.ResolveString(-42297081), ManifestStrings.ResolveString(-42296985), ManifestStrings.ResolveString(-42055422), ManifestStrings.ResolveString(-42297010) };

    public static readonly System.Text.RegularExpressions.Regex HeaderRegex = new System.Text.RegularExpressions.Regex(ManifestStrings.ResolveString(-42296993), System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.CultureInvariant);

    public static readonly System.Text.RegularExpressions.Regex ValueRegex = new System.Text.RegularExpressions.Regex(ManifestStrings.ResolveString(-42288669), System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.CultureInvariant);

    /// <summary>
    /// Reads lines until an empty line or the end of input. A header must begin with one of
    /// HeaderNames, ignoring case, followed directly by ':'; the stored key takes its HeaderNames
    /// spelling. Lines starting with a space or tab continue the current value with their first
    /// character dropped, so value "a" plus continuation " b" gives "ab". Any other line ends the
    /// continuation.
    /// </summary>
    public static void ReadHeaders(TextReader tr, System.Collections.Generic.SortedList<string, string> sl) {
        string s;
        string key = null;
        string val = string.Empty;
        bool inh = false;
        while (!string.IsNullOrEmpty(s = tr.ReadLine())) {
            int i;
            for (i = 0; i < HeaderNames.Length; i++) {
                if (s.Length > HeaderNames[i].Length && s[HeaderNames[i].Length] == ':' && s.StartsWith(HeaderNames[i], System.StringComparison.OrdinalIgnoreCase)) {
                    if (key != null) {
                        // SortedList.Add throws ArgumentException if the same header appears
                        // twice.
                        sl.Add(key, DecodeEncodedWord(val.TrimEnd()));
                    }
                    key = HeaderNames[i];
                    val = s.Substring(key.Length + 1).TrimStart();
                    inh = true;
                    break;
                }
            }
            if (i >= HeaderNames.Length && inh) {
                if (s[0] != ' ' && s[0] != '\t') {
                    inh = false;
                } else {
                    if (val != string.Empty) {
                        val += s.Substring(1);
                    } else {
                        val = s.TrimStart();
                    }
                }
            }
        }
        // At least one known header is required; otherwise an exception is thrown.
        if (key == null) {
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42296914));
        }
        sl.Add(key, DecodeEncodedWord(val));
    }

    /// <summary>
    /// Splits on ';' and then on the first '='. Values are trimmed and stripped of double quotes.
    /// The first occurrence of a key wins. A piece without '=' is stored under the same fixed key
    /// as HeaderNames[4], and later bare pieces overwrite it. Example: "a; b=\"c\"" stores "a"
    /// under that key and "c" under "b".
    /// </summary>
    public static void ParseParameters(System.Collections.Generic.SortedList<string, string> items, string s) {
        string[] cpChars = s.Split(new char[] { ';' });
        foreach (string cookie in cpChars) {
            string[] parts = cookie.Split(new char[] { '=' }, 2);
            string key = parts[0].Trim();
            if (!items.ContainsKey(key)) {
                if (parts.Length > 1) {
                    items.Add(key, parts[1].Trim().Trim(new char[] { '"' }));
                } else {
                    items[ManifestStrings.ResolveString(-42296698)] = key;
                }
            }
        }
    }

    /// <summary>
    /// Trims the name, removes three fixed substrings, then URL-decodes the result.
    /// </summary>
    public static string NormalizeName(string n) {
        return UrlCodec.UrlDecode(n.Trim().Replace(ManifestStrings.ResolveString(-42054783), string.Empty).Replace(ManifestStrings.ResolveString(-42054799), string.Empty).Replace(ManifestStrings.ResolveString(-42053583), string.Empty));
    }

    public static string DecodeValue(string p) {
        return UrlCodec.UrlEncode(p);
    }

    /// <summary>
    /// Removes at most one character at each end, and only when the text starts or ends with the
    /// matching fixed marker.
    /// </summary>
    public static string TrimQuotes(string s) {
        string res = s.Trim();
        if (res.StartsWith(ManifestStrings.ResolveString(-42053623), System.StringComparison.Ordinal)) {
            res = res.Remove(0, 1);
        }
        if (res.EndsWith(ManifestStrings.ResolveString(-42053631), System.StringComparison.Ordinal)) {
            res = res.Remove(res.Length - 1, 1);
        }
        return res;
    }

    /// <summary>
    /// Text before the marker is dropped. The rest, after its first two characters, is split on '?'
    /// into charset, mode and payload. Fewer than three parts, or an unknown mode, returns the
    /// input unchanged. One mode decodes quoted-printable and the other base64. An unknown charset
    /// or a bad payload lets the exception propagate.
    /// </summary>
    public static string DecodeEncodedWord(string str) {
        int begin = str.IndexOf(ManifestStrings.ResolveString(-42296952), System.StringComparison.Ordinal);
        if (begin == -1) {
            return str;
        }
        string[] bits = str.Substring(begin + 2).Split(new char[] { '?' });
        if (bits.Length <= 2) {
            return str;
        }
        string name = bits[0];
        string mime = bits[1];
        string enc = bits[2];
        try {
            // The code-pages provider returns null for names it does not know;
            // Encoding.GetEncoding is then tried.
            System.Text.Encoding use = System.Text.CodePagesEncodingProvider.Instance.GetEncoding(name) ?? System.Text.Encoding.GetEncoding(name);
            if (string.Compare(mime, ManifestStrings.ResolveString(-42046420), System.StringComparison.OrdinalIgnoreCase) == 0) {
                return use.GetString(QuotedPrintable.DecodeQuotedPrintable(enc));
            } else if (string.Compare(mime, ManifestStrings.ResolveString(-42055011), System.StringComparison.OrdinalIgnoreCase) == 0) {
                return use.GetString(Convert.FromBase64String(enc));
            }
        } catch (Exception) {
            throw;
        }
        return str;
    }
}

/// <summary>
/// Two shared instances marking undefined and null. The constructor is private and only these two
/// are created here, so they can be told apart by reference.
/// </summary>
[System.ComponentModel.CategoryAttribute("Settings")]
internal sealed class SpecialValue {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SpecialValue undefinedValue = new SpecialValue(ValueCode.Undefined);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SpecialValue nullValue = new SpecialValue(ValueCode.Null);

    private ValueCode code;

    private SpecialValue(ValueCode code) {
        this.code = code;
    }

    [System.ComponentModel.CategoryAttribute("Settings")]
    [System.ComponentModel.DescriptionAttribute("The undefined value.")]
    public static SpecialValue Undefined {
        get {
            return undefinedValue;
        }
    }

    [System.ComponentModel.CategoryAttribute("Settings")]
    [System.ComponentModel.DescriptionAttribute("The null value.")]
    public static SpecialValue Null {
        get {
            return nullValue;
        }
    }

    [System.ComponentModel.CategoryAttribute("Settings")]
    [System.ComponentModel.DescriptionAttribute("The type code.")]
    public ValueCode Code {
        get {
            return this.code;
        }
    }
}
