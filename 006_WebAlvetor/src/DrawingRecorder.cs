/*
 * Records drawing commands as byte text in a chunked per-page buffer, and leaves positioned
 * placeholders for resource references that are resolved and spliced in only when the page is
 * written. DrawingRecorder formats numeric operands with the invariant culture after clamping them
 * to the int range. BeginPage must run before each page: it clears the buffer, resets the depth
 * and counts the page. WriteResource then hands the buffer to a PageRenderer2, which turns each
 * placeholder into bytes. AtomBase pairs a GeometryBase with an optional transform held in
 * _strokePaint and answers bounds and containment queries through that transform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

internal sealed partial class DrawingRecorder : IRealNumberOps {
    /// <summary>
    /// A mutable struct held in a field, so each this._buffer call changes the field in place;
    /// copying it into a local and writing there would leave the recorder's buffer untouched.
    /// </summary>
    private ContentBuffer _buffer;
    public readonly PathForwarder Adapter;
    /// <summary>
    /// Only BeginPage changes this, and only by adding one per call.
    /// </summary>
    private int _pageCount;
    /// <summary>
    /// Reset to 0 by BeginPage; BeginGroup, BeginPath, BeginBlock, WriteTextFontSize and
    /// WriteNamedOperand each add one, and AddDepth adds any amount, including a negative one.
    /// </summary>
    private int _depth;
    public DrawingRecorder() {
        this.Adapter = new PathForwarder(this);
    }
    public int GetPageCount() {
        return this._pageCount;
    }
    private void SetPageCount(int count) {
        this._pageCount = count;
    }
    public int GetDepth() {
        return this._depth;
    }
    private void SetDepth(int depth) {
        this._depth = depth;
    }
    /// <summary>
    /// Must come before a page's first write, because Clear drops the previous page's chunks,
    /// placeholder entries and resource lists while keeping the current array for reuse.
    /// </summary>
    public void BeginPage() {
        this._buffer.Clear();
        this.SetDepth(0);
        var pages = this.GetPageCount();
        this.SetPageCount(pages + 1);
    }
    /// <summary>
    /// Flush leaves the buffer as it is, so a second call before the next BeginPage writes the same
    /// page content again.
    /// </summary>
    public void WriteResource(PageRenderer2 renderer) {
        this._buffer.Flush(renderer);
    }
    public void AddDepth(int amount) {
        this.SetDepth(this.GetDepth() + amount);
    }
    public void EmitFirstOperator() {
        this.WriteText(ManifestStrings.ResolveString(-42186416));
    }
    public void EmitSecondOperator() {
        this.WriteText(ManifestStrings.ResolveString(-42186322));
    }
    /// <summary>
    /// Works on the copy m and leaves the caller's matrix unchanged. Non-finite terms become
    /// finite, offsets beyond the int range are shifted down by powers of two, and columns whose
    /// input terms have fine remainders are multiplied up by 32 per step. The shift and step counts
    /// are written as repeated fixed entries around the residual matrix, which is written only when
    /// it is not the identity.
    /// </summary>
    public void ClampOperands(in AffineMatrix2 matrix) {
        AffineMatrix2 m = matrix;
        SanitizeFinite(ref m.ScaleX);
        SanitizeFinite(ref m.ShearY);
        SanitizeFinite(ref m.ShearX);
        SanitizeFinite(ref m.ScaleY);
        SanitizeFinite(ref m.OffsetX);
        SanitizeFinite(ref m.OffsetY);
        int shiftX = 0;
        // The shift is the exponent from MathUtil.Frexp minus 30. If shiftX comes out as 11, for
        // example, the X offset and the ScaleX and ShearX terms are all divided by 2048.
        if (Math.Abs(m.OffsetX) > 2147483647d) {
            MathUtil.Frexp(m.OffsetX, out shiftX);
            shiftX -= 30;
            if (shiftX <= 30) {
                // Shifts up to 30 fit an int divisor (1 << 30); larger ones use Math.Pow so that
                // the divisor cannot overflow.
                int divisor = 1 << shiftX;
                m.OffsetX /= divisor;
                m.ShearX /= divisor;
                m.ScaleX /= divisor;
            } else {
                double divisor = Math.Pow(2d, shiftX);
                m.OffsetX /= divisor;
                m.ShearX /= divisor;
                m.ScaleX /= divisor;
            }
        }
        int shiftY = 0;
        // Same reduction for the Y offset, applied together with the ScaleY and ShearY terms.
        if (Math.Abs(m.OffsetY) > 2147483647d) {
            MathUtil.Frexp(m.OffsetY, out shiftY);
            shiftY -= 30;
            if (shiftY <= 30) {
                int divisor = 1 << shiftY;
                m.OffsetY /= divisor;
                m.ScaleY /= divisor;
                m.ShearY /= divisor;
            } else {
                double divisor = Math.Pow(2d, shiftY);
                m.OffsetY /= divisor;
                m.ScaleY /= divisor;
                m.ShearY /= divisor;
            }
        }
        int stepsX = 0;
        int stepsY = 0;
        int factorX = 1;
        int factorY = 1;
        // These ref locals let one loop body serve both pairs. For k 0 and 1 they point at the X
        // step count, the X factor and the ScaleX/ShearY limit; case 2 redirects them to the Y
        // pair. first always refers to the pair's first term.
        ref int steps = ref stepsX;
        ref int factor = ref factorX;
        ref double element = ref m.ScaleX;
        ref double first = ref m.ScaleX;
        double limit = Math.Max(Math.Abs(m.ScaleX), Math.Abs(m.ShearY));
        double original = matrix.ScaleX;
        for (var k = 0; k < 4; k++) {
            switch (k) {
                case 1:
                    element = ref m.ShearY;
                    original = matrix.ShearY;
                    break;
                case 2:
                    steps = ref stepsY;
                    factor = ref factorY;
                    limit = Math.Max(Math.Abs(m.ShearX), Math.Abs(m.ScaleY));
                    element = ref m.ShearX;
                    first = ref m.ShearX;
                    original = matrix.ShearX;
                    break;
                case 3:
                    element = ref m.ScaleY;
                    original = matrix.ScaleY;
                    break;
            }
            SanitizeFinite(ref original);
            // Carries the scaling of the pair's earlier term forward. If ScaleX took two steps
            // (factor 1024), ShearY is multiplied by 1024 before its own test.
            if (factor != 1) {
                element = element * factor;
            }
            // Only terms whose input value has a fractional part finer than single-float epsilon
            // are scaled further; whole or near-whole terms add no steps.
            double fraction = Math.Abs(GetRemainder(original));
            if (fraction > 1.1920928955078125e-07) {
                fraction = Math.Abs(GetRemainder(element));
                // Each step multiplies the term, the factor and the limit by 32. The test compares
                // 20 times the remainder against the larger magnitude in the pair, so a term with
                // a large neighbour needs fewer steps.
                while (fraction * 20d > limit) {
                    steps = steps + 1;
                    factor = factor * 32;
                    limit *= 32d;
                    element = element * 32d;
                    // The column's first term, already passed, takes each later step too.
                    if (k == 1 || k == 3) {
                        first = first * 32d;
                    }
                    fraction = Math.Abs(GetRemainder(element));
                }
            }
        }
        // Splits each shift into a remainder below 30 and whole 30-bit blocks. For shiftX 65 and
        // shiftY 35, both remainders are 5, so 32 and 32 are written, and then the block counts
        // are 2 and 1.
        if (shiftX > 0 || shiftY > 0) {
            int restX = shiftX % 30;
            int restY = shiftY % 30;
            if (restX > 0 || restY > 0) {
                this.WriteFormatted(ManifestStrings.ResolveString(-42186332), new object[] { 1 << restX, 1 << restY });
            }
            int blocksX = shiftX / 30;
            int blocksY = shiftY / 30;
            // Writes blocksY - blocksX entries for Y alone (the loop writes all but the last) and
            // leaves blocksY equal to blocksX. With 3 and 1, two entries are written.
            if (blocksY > blocksX) {
                while (--blocksY > blocksX) {
                    this.WriteText(ManifestStrings.ResolveString(-42186349));
                }
                this.WriteText(ManifestStrings.ResolveString(-42186254));
            }
            // Mirror of the Y case. With blocksX 2 and blocksY 1, one X-only entry is written and
            // blocksX drops to 1.
            if (blocksX > blocksY) {
                while (--blocksX > blocksY) {
                    this.WriteText(ManifestStrings.ResolveString(-42186286));
                }
                this.WriteText(ManifestStrings.ResolveString(-42185155));
            }
            // Both counts are now equal, so this writes that many shared entries: one in the 65/35
            // example.
            if (blocksX > 0) {
                while (--blocksX > 0) {
                    this.WriteText(ManifestStrings.ResolveString(-42185187));
                }
                this.WriteText(ManifestStrings.ResolveString(-42185099));
            }
        }
        // Clamping runs after all scaling, so a term that was multiplied past the int range ends
        // at int.MaxValue or int.MinValue.
        ClampToInt(ref m.ScaleX);
        ClampToInt(ref m.ShearY);
        ClampToInt(ref m.ShearX);
        ClampToInt(ref m.ScaleY);
        ClampToInt(ref m.OffsetX);
        ClampToInt(ref m.OffsetY);
        // An identity residual (ones on the diagonal, zeros elsewhere within the near tests)
        // writes nothing.
        if (!this.IsNearOne(m.ScaleX) || !this.IsNearZeroValue(m.ShearY) || !this.IsNearZeroValue(m.ShearX)
            || !this.IsNearOne(m.ScaleY) || !this.IsNearZeroValue(m.OffsetX) || !this.IsNearZeroValue(m.OffsetY)) {
            this.WriteFormatted(ManifestStrings.ResolveString(-42185054), new object[] { m.ScaleX, m.ShearY, m.ShearX, m.ScaleY, m.OffsetX, m.OffsetY });
        }
        if (stepsX > 0 && stepsY > 0) {
            // The non-short-circuit & decrements both counts on every pass. With stepsX 1 and
            // stepsY 3, stepsY still drops to 2 when the test fails, so one shared entry and then
            // two Y-only entries are written, which is three for Y in all. With && only the shared
            // entry would reduce stepsX, and stepsY would stay at 3.
            while (--stepsX > 0 & --stepsY > 0) {
                this.WriteText(ManifestStrings.ResolveString(-42184975));
            }
            this.WriteText(ManifestStrings.ResolveString(-42185001));
        }
        if (stepsX > 0) {
            while (--stepsX > 0) {
                this.WriteText(ManifestStrings.ResolveString(-42184950));
            }
            this.WriteText(ManifestStrings.ResolveString(-42184938));
        }
        if (stepsY > 0) {
            while (--stepsY > 0) {
                this.WriteText(ManifestStrings.ResolveString(-42184845));
            }
            this.WriteText(ManifestStrings.ResolveString(-42184865));
        }
    }
    /// <summary>
    /// Inserts str between fixed resolved strings as given, with no escaping, and picks one of two
    /// middle strings by relative.
    /// </summary>
    public static string FormatOperand(string str, bool relative) {
        return ManifestStrings.ResolveString(-42185668) + str + ManifestStrings.ResolveString(-42056028)
            + (relative ? ManifestStrings.ResolveString(-42046309) : ManifestStrings.ResolveString(-42046323))
            + ManifestStrings.ResolveString(-42045813);
    }
    /// <summary>
    /// BeginElement and EndElement differ only in the flag passed to FormatColor: true here, false
    /// in EndElement.
    /// </summary>
    public void BeginElement(ColorValue color) {
        this.WriteRaw(this.FormatColor(color, true));
    }
    public void EndElement(ColorValue color) {
        this.WriteRaw2(this.FormatColor(color, false));
    }
    public void WriteRaw(string s) {
        this.WriteText(s);
    }
    public void WriteRaw2(string str) {
        this.WriteText(str);
    }
    public void EmitThirdOperator() {
        this.WriteText(ManifestStrings.ResolveString(-42185728));
    }
    public void EmitFourthOperator() {
        this.WriteText(ManifestStrings.ResolveString(-42185700));
    }
    public void EmitFifthOperator() {
        this.WriteText(ManifestStrings.ResolveString(-42185623));
    }
    /// <summary>
    /// BeginGroup, BeginPath and BeginBlock write their fixed text and then raise the depth by one.
    /// </summary>
    public void BeginGroup() {
        this.WriteText(ManifestStrings.ResolveString(-42185625));
        var depth = this.GetDepth() + 1;
        this.SetDepth(depth);
    }
    public void BeginPath() {
        this.WriteText(ManifestStrings.ResolveString(-42185603));
        var depth = this.GetDepth() + 1;
        this.SetDepth(depth);
    }
    public void BeginBlock() {
        this.WriteText(ManifestStrings.ResolveString(-42185656));
        var depth = this.GetDepth() + 1;
        this.SetDepth(depth);
    }
    public void WriteRectangleOperands(double x, double y, double width, double height) {
        this.WriteFormatted(ManifestStrings.ResolveString(-42185658), new object[] { ClampToInt(x), ClampToInt(y), ClampToInt(width), ClampToInt(height) });
    }
    public void WriteMoveTo(double x, double y) {
        this.WriteFormatted(ManifestStrings.ResolveString(-42185587), new object[] { ClampToInt(x), ClampToInt(y) });
    }
    public void WriteLineTo(double x, double y) {
        this.WriteFormatted(ManifestStrings.ResolveString(-42185501), new object[] { ClampToInt(x), ClampToInt(y) });
    }
    /// <summary>
    /// When the second control point equals the end point, the shorter four-number form is written
    /// with the first control point and the end point.
    /// </summary>
    public void WriteCurveTo(double x1, double y1, double x2, double y2, double x3, double y3) {
        if (x2 == x3 && y2 == y3) {
            this.WriteFormatted(ManifestStrings.ResolveString(-42185535), new object[] { ClampToInt(x1), ClampToInt(y1), ClampToInt(x3), ClampToInt(y3) });
        } else {
            this.WriteFormatted(ManifestStrings.ResolveString(-42185457), new object[] { ClampToInt(x1), ClampToInt(y1), ClampToInt(x2), ClampToInt(y2), ClampToInt(x3), ClampToInt(y3) });
        }
    }
    public void WriteQuadCurveTo(double x1, double y1, double x2, double y2) {
        this.WriteFormatted(ManifestStrings.ResolveString(-42185379), new object[] { ClampToInt(x1), ClampToInt(y1), ClampToInt(x2), ClampToInt(y2) });
    }
    public void WriteSingleNumber(double w) {
        this.WriteFormatted(ManifestStrings.ResolveString(-42185317), new object[] { ClampToInt(w) });
    }
    public void WriteLineCap(CapKind cap) {
        this.WriteFormatted(ManifestStrings.ResolveString(-42185235), new object[] { (int)cap });
    }
    public void WriteLineJoin(JoinKind join) {
        this.WriteFormatted(ManifestStrings.ResolveString(-42185217), new object[] { (int)join });
    }
    public void WriteLineWidth(double width) {
        this.WriteFormatted(ManifestStrings.ResolveString(-42185271), new object[] { ClampToInt(width) });
    }
    /// <summary>
    /// A null or empty pattern writes only the phase form. Otherwise the first element, each later
    /// element and the phase are written in order with separate format strings.
    /// </summary>
    public void WriteDashPattern(double[] pattern, double phase) {
        if (pattern == null || pattern.Length == 0) {
            this.WriteFormatted(ManifestStrings.ResolveString(-42185261), new object[] { ClampToInt(phase) });
        } else {
            this.WriteFormatted(ManifestStrings.ResolveString(-42188232), new object[] { ClampToInt(pattern[0]) });
            for (var i = 1; i < pattern.Length; ++i) {
                this.WriteFormatted(ManifestStrings.ResolveString(-42188273), new object[] { ClampToInt(pattern[i]) });
            }
            this.WriteFormatted(ManifestStrings.ResolveString(-42188270), new object[] { ClampToInt(phase) });
        }
    }
    /// <summary>
    /// Records a placeholder entry at the current write position before the trailing text; the
    /// reference bytes are only produced in Flush.
    /// </summary>
    public void WriteFontSelection(PageRenderer2.FontSizeKey key) {
        this.WriteFontReference(key);
        this.WriteText(ManifestStrings.ResolveString(-42028360));
    }
    public void WriteGraphicStateSelection(PageRenderer2.FontSizeKey key) {
        this.WriteGraphicStateReference(key);
        this.WriteText(ManifestStrings.ResolveString(-42028360));
    }
    public void WriteIntOperand(int value) {
        this.WriteFormatted(ManifestStrings.ResolveString(-42188166), new object[] { value });
    }
    /// <summary>
    /// Records an Index placeholder whose bytes come from the renderer at Flush, then writes fixed
    /// text and raises the depth.
    /// </summary>
    public void WriteTextFontSize(int index) {
        this.WriteIndexReference(index);
        this.WriteText(ManifestStrings.ResolveString(-42188171));
        var depth = this.GetDepth() + 1;
        this.SetDepth(depth);
    }
    public void WriteNamedOperand(string str) {
        this.WriteText(ManifestStrings.ResolveString(-42045708));
        this.WriteText(str);
        this.WriteText(ManifestStrings.ResolveString(-42188171));
        var depth = this.GetDepth() + 1;
        this.SetDepth(depth);
    }
    /// <summary>
    /// Only records a placeholder; no text follows it.
    /// </summary>
    public void WriteShadingReference(PageRenderer2.GlyphKey key) {
        this._buffer.AddShadingReference(key);
    }
    /// <summary>
    /// Copies length bytes starting at the native address source into the page buffer, so that
    /// memory must stay readable for the whole call.
    /// </summary>
    public void WriteBytesFrom(nint source, long length) {
        this._buffer.WriteBytes(source, length);
    }
    /// <summary>
    /// ResolveFontId and ResolveGraphicStateId format key.Value with the invariant culture into a
    /// fixed pattern and return the id that document.AddObject gives for that text.
    /// </summary>
    public static int ResolveFontId(PageRenderer2 context, PageRenderer2.FontSizeKey key) {
        return context.document.AddObject(string.Format(NumberFormatInfo.InvariantInfo, ManifestStrings.ResolveString(-42188223), key.Value));
    }
    public static int ResolveGraphicStateId(PageRenderer2 context, PageRenderer2.FontSizeKey key) {
        return context.document.AddObject(string.Format(NumberFormatInfo.InvariantInfo, ManifestStrings.ResolveString(-42188100), key.Value));
    }
    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, this is true for any n of at least 1e-05. Below
    /// that, it is true only when n and its quantized value both pass
    /// MathUtil.IsGreaterThanEpsilon.
    /// </summary>
    public bool IsNearZero(double n) {
        return n >= 1e-05 || MathUtil.IsGreaterThanEpsilon(n) && MathUtil.IsGreaterThanEpsilon(Quantize(n));
    }
    public bool IsNearOneOrAbove(double n) {
        return MathUtil.IsNearOneOrAbove(n) || MathUtil.IsNearOneOrAbove(Quantize(n));
    }
    public double RoundToPrecision(double n) {
        return Quantize(n);
    }
    public double NormalizeAngle(double n) {
        return Quantize(n);
    }
    public double QuantizeValue(double n) {
        return Quantize(n);
    }
    /// <summary>
    /// Returns 0, 1 and -1 exactly as they are. Any other value has the remainder subtracted that
    /// MathUtil.RemainderByStep gives for step 100000.
    /// </summary>
    public static double Quantize(double n) {
        if ((n != 0.0)
            && (n != 1.0)
            && (n != -1.0)) {
            return n - GetRemainder(n);
        }
        return n;
    }
    private static double GetRemainder(double n) {
        return MathUtil.RemainderByStep(n, 100_000.0);
    }
    /// <summary>
    /// An exact zero returns true without quantizing.
    /// </summary>
    private bool IsNearZeroValue(double n) {
        return n == 0.0 || MathUtil.IsNearMinimum(Quantize(n));
    }
    public bool IsNearOne(double n) {
        return n == 1.0 || MathUtil.IsNearZero(Quantize(n) - 1.0);
    }
    private static double ClampToInt(double nd) {
        ClampToInt(ref nd);
        return nd;
    }
    /// <summary>
    /// !(nd &gt;= int.MinValue) is also true for NaN, which becomes 0. Values below the range
    /// become int.MinValue, and values above it become int.MaxValue (3e9 becomes 2147483647).
    /// In-range values keep their fraction.
    /// </summary>
    private static void ClampToInt(ref double nd) {
        if (!(nd >= int.MinValue)) {
            nd = double.IsNaN(nd) ? default(int) : int.MinValue;
        } else if (!(nd <= int.MaxValue)) {
            nd = int.MaxValue;
        }
    }
    /// <summary>
    /// Positive infinity becomes double.MaxValue, negative infinity double.MinValue, and any other
    /// non-finite value, such as NaN, becomes 0.
    /// </summary>
    private static void SanitizeFinite(ref double nd) {
        if (!MathUtil.IsFiniteValue(nd)) {
            nd = double.IsPositiveInfinity(nd)
                ? double.MaxValue
                : (double.IsNegativeInfinity(nd)
                    ? double.MinValue
                    : 0.0);
        }
    }
    public void WriteText(string str) {
        this._buffer.WriteText(str);
    }
    public void WriteFormatted(string format, object[] args) {
        this._buffer.WriteFormatted(format, args);
    }
    private void WriteIndexReference(int index) {
        this._buffer.AddEntry(EntryKind.Index, index);
    }
    private void WriteFontReference(PageRenderer2.FontSizeKey key) {
        this._buffer.AddFontReference(key);
    }
    private void WriteGraphicStateReference(PageRenderer2.FontSizeKey key) {
        this._buffer.AddGraphicStateReference(key);
    }
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    private struct ContentBuffer {
        private List<byte[]> _chunks;
        private List<EntryInfo> _entries;
        private byte[] _current;
        private int _position;
        private List<PageRenderer2.FontSizeKey> _fonts;
        private List<PageRenderer2.FontSizeKey> _graphicStates;
        private List<PageRenderer2.GlyphKey> _shadings;
        /// <summary>
        /// _current is kept and only _position is reset, so a page reuses the previous page's
        /// array.
        /// </summary>
        public void Clear() {
            if (this._chunks is not null) {
                this._chunks.Clear();
            }
            if (this._entries is not null) {
                this._entries.Clear();
            }
            this._position = 0;
            if (this._fonts is not null) {
                this._fonts.Clear();
            }
            if (this._graphicStates is not null) {
                this._graphicStates.Clear();
            }
            if (this._shadings is not null) {
                this._shadings.Clear();
            }
        }
        /// <summary>
        /// Allocates an 8192-byte array on the first write. A full array is moved to _chunks only
        /// when more data arrives, and each new array has the same length as the last, which Flush
        /// relies on when it sums sizes.
        /// </summary>
        public void WriteBytes(nint source, long length) {
            while (length > 0) {
                if (this._current is null) {
                    this._current = new byte[8192];
                } else if (this._position >= this._current.Length) {
                    if (this._chunks is null) {
                        this._chunks = new List<byte[]>();
                    }
                    this._chunks.Add(this._current);
                    this._current = new byte[this._current.Length];
                    this._position = 0;
                }
                var count = this._current.Length - this._position;
                if (count > length) {
                    count = (int)length;
                }
                NativeInterop.CopyArray(source, this._current, this._position, count);
                this._position += count;
                length -= count;
                source += count;
            }
        }
        /// <summary>
        /// Each char is stored as its low byte, so only chars up to U+00FF come through unchanged.
        /// An empty string writes and allocates nothing.
        /// </summary>
        public void WriteText(string str) {
            for (var i = 0; i < str.Length;) {
                if (this._current is null) {
                    this._current = new byte[8192];
                } else if (this._position >= this._current.Length) {
                    if (this._chunks is null) {
                        this._chunks = new List<byte[]>();
                    }
                    this._chunks.Add(this._current);
                    this._current = new byte[this._current.Length];
                    this._position = 0;
                }
                // Copies up to the room left in the current array; the outer loop starts a new
                // array for the rest.
                var end = Math.Min(str.Length, i + (this._current.Length - this._position));
                do {
                    this._current[this._position] = (byte)str[i];
                    ++this._position;
                    var next = i + 1;
                    i = next;
                } while (i < end);
            }
        }
        public void WriteFormatted(string format, object[] args) {
            WriteText(string.Format(NumberFormatInfo.InvariantInfo, format, args));
        }
        /// <summary>
        /// Chunk is the index the current array will have in _chunks, and Offset is the write
        /// position. When the current array is full (rollover happens lazily), the entry points at
        /// offset 0 of the next chunk instead.
        /// </summary>
        public void AddEntry(EntryKind type, int constructIndex) {
            EntryInfo entry;
            entry = default;
            entry.Kind = type;
            entry.Index = constructIndex;
            if (this._chunks is not null) {
                entry.Chunk = this._chunks.Count;
            }
            if ((this._current is null) || (this._position < this._current.Length)) {
                entry.Offset = this._position;
            } else {
                ++entry.Chunk;
            }
            if (this._entries is null) {
                this._entries = new List<EntryInfo>();
            }
            this._entries.Add(entry);
        }
        public void AddFontReference(PageRenderer2.FontSizeKey key) {
            this.AddEntry<PageRenderer2.FontSizeKey>(ref this._fonts, EntryKind.FontResource, key);
        }
        public void AddGraphicStateReference(PageRenderer2.FontSizeKey key) {
            this.AddEntry<PageRenderer2.FontSizeKey>(ref this._graphicStates, EntryKind.GraphicStateResource, key);
        }
        public void AddShadingReference(PageRenderer2.GlyphKey key) {
            this.AddEntry<PageRenderer2.GlyphKey>(ref this._shadings, EntryKind.ShadingResource, key);
        }
        /// <summary>
        /// Stores the key once and points the entry at its list index, found by LastIndexOf with
        /// the key type's default equality. The keys A, B, A give indices 0, 1, 0.
        /// </summary>
        private void AddEntry<ConstructT>(ref List<ConstructT> constructs, EntryKind kind, ConstructT construct) {
            EntryInfo entry;
            entry = default;
            entry.Kind = kind;
            if (constructs is null) {
                constructs = new List<ConstructT>();
                constructs.Add(construct);
                entry.Index = 0;
            } else {
                entry.Index = constructs.LastIndexOf(construct);
                if (entry.Index < 0) {
                    entry.Index = constructs.Count;
                    constructs.Add(construct);
                }
            }
            if (this._chunks is not null) {
                entry.Chunk = this._chunks.Count;
            }
            if ((this._current is null) || (this._position < this._current.Length)) {
                entry.Offset = this._position;
            } else {
                ++entry.Chunk;
            }
            if (this._entries is null) {
                this._entries = new List<EntryInfo>();
            }
            this._entries.Add(entry);
        }
        /// <summary>
        /// Resolves each placeholder to bytes in entry order, adds up the text and placeholder
        /// sizes, and writes one stream only when the total is above zero. The three caches last
        /// for one call and are kept apart by kind, so equal index numbers of different kinds do
        /// not share bytes.
        /// </summary>
        public void Flush(PageRenderer2 renderer) {
            EntryInfo current;
            byte[] bytes;
            var total = 0;
            SortedDictionary<int, byte[]> indexCache;
            SortedDictionary<int, byte[]> resourceCache;
            SortedDictionary<int, byte[]> shadingCache;
            indexCache = null;
            resourceCache = null;
            shadingCache = null;
            EntryList<byte[]> values = null;
            if (this._entries is not null) {
                values = new EntryList<byte[]>(this._entries);
                for (var i = 0; i < this._entries.Count; i++) {
                    bytes = null;
                    current = this._entries[i];
                    switch (current.Kind) {
                        case EntryKind.Index:
                            // Repeated indices reuse the bytes fetched the first time instead of
                            // asking the renderer again.
                            if ((indexCache is null) || !indexCache.TryGetValue(current.Index, out bytes)) {
                                bytes = renderer.GetEncodedBytes(renderer.GetGlyphEncoder().GetFirstKey(), current.Index, 47);
                                if (indexCache is null) {
                                    indexCache = new SortedDictionary<int, byte[]>();
                                }
                                indexCache.Add(current.Index, bytes);
                            }
                            break;
                        case EntryKind.Resource:
                            if ((resourceCache is null) || !resourceCache.TryGetValue(current.Index, out bytes)) {
                                bytes = renderer.GetEncodedBytes(renderer.GetGlyphEncoder().GetSecondKey(), current.Index, 47);
                                if (resourceCache is null) {
                                    resourceCache = new SortedDictionary<int, byte[]>();
                                }
                                resourceCache.Add(current.Index, bytes);
                            }
                            break;
                        case EntryKind.Shading:
                            if ((shadingCache is null) || !shadingCache.TryGetValue(current.Index, out bytes)) {
                                bytes = renderer.GetEncodedBytes(renderer.GetGlyphEncoder().GetThirdKey(), current.Index, 47);
                                if (shadingCache is null) {
                                    shadingCache = new SortedDictionary<int, byte[]>();
                                }
                                shadingCache.Add(current.Index, bytes);
                            }
                            break;
                        // Resource-list entries are first mapped to a renderer index through the
                        // stored key and then share the Resource or Shading path, including its
                        // cache.
                        case EntryKind.FontResource:
                            current.Index = renderer.GetGlyphWidth(this._fonts[current.Index]);
                            goto case EntryKind.Resource;
                        case EntryKind.GraphicStateResource:
                            current.Index = renderer.GetGlyphHeight(this._graphicStates[current.Index]);
                            goto case EntryKind.Resource;
                        case EntryKind.ShadingResource:
                            current.Index = renderer.FlushGlyphs(this._shadings[current.Index]);
                            goto case EntryKind.Shading;
                    }
                    // Reached when no case produced bytes, such as for an entry kind that matches
                    // no case, so a placeholder is never written empty.
                    if (bytes is null) {
                        throw new NullReferenceException(ManifestStrings.ResolveString(-42186377));
                    }
                    values.SetValue(i, bytes);
                    total += bytes.Length;
                }
            }
            // Full chunks all have the current array's length, so their size is that length times
            // their count. For example, two full 8192-byte chunks plus position 100 give 16484
            // bytes before placeholders.
            if (this._current is not null) {
                if (this._chunks is not null) {
                    total += this._current.Length * this._chunks.Count;
                }
                total += this._position;
            }
            if (total > 0) {
                var view = new ChunkedView<byte>(this._chunks, this._current, this._position, values);
                renderer.WriteStream(renderer.GetGlyphEncoder().GetIdentityKey(), total, view);
            }
        }
        /// <summary>
        /// A read-only list pairing each entry's resolved value with its chunk and offset. Every
        /// member that would change the list throws NotSupportedException.
        /// </summary>
        internal sealed class EntryList<T> : IList<PositionedValue2<T>> {
            private List<EntryInfo> _entries;
            private T[] _values;
            public EntryList(List<EntryInfo> entries) {
                this._entries = entries;
                this._values = new T[this._entries.Count];
            }
            public int Count {
                get {
                    return this._entries.Count;
                }
            }
            public bool IsReadOnly {
                get {
                    return true;
                }
            }
            public PositionedValue2<T> this[int index] {
                get {
                    var entry = this._entries[index];
                    return new PositionedValue2<T>(this._values[index], entry.Chunk, entry.Offset);
                }
                set {
                    throw new NotSupportedException();
                }
            }
            public void SetValue(int i, T value) {
                this._values[i] = value;
            }
            IEnumerator IEnumerable.GetEnumerator() {
                return this.GetEnumerator();
            }
            public IEnumerator<PositionedValue2<T>> GetEnumerator() {
                // Runs over _values, which was sized from the entry count at construction, so
                // entries added after that point are not listed.
                for (var i = 0; i < this._values.Length; ++i) {
                    var entry = this._entries[i];
                    yield return new PositionedValue2<T>(this._values[i], entry.Chunk, entry.Offset);
                }
            }
            void ICollection<PositionedValue2<T>>.Clear() {
                throw new NotSupportedException();
            }
            bool ICollection<PositionedValue2<T>>.Contains(PositionedValue2<T> item) {
                throw new NotSupportedException();
            }
            void ICollection<PositionedValue2<T>>.Add(PositionedValue2<T> item) {
                throw new NotSupportedException();
            }
            bool ICollection<PositionedValue2<T>>.Remove(PositionedValue2<T> item) {
                throw new NotSupportedException();
            }
            void ICollection<PositionedValue2<T>>.CopyTo(PositionedValue2<T>[] array, int arrayIndex) {
                throw new NotSupportedException();
            }
            int IList<PositionedValue2<T>>.IndexOf(PositionedValue2<T> item) {
                throw new NotSupportedException();
            }
            void IList<PositionedValue2<T>>.Insert(int index, PositionedValue2<T> item) {
                throw new NotSupportedException();
            }
            void IList<PositionedValue2<T>>.RemoveAt(int index) {
                throw new NotSupportedException();
            }
        }
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        internal struct EntryInfo {
            public EntryKind Kind;
            /// <summary>
            /// Before Flush, this is an index into the matching key list (or the caller's index for
            /// Index entries). Flush remaps resource kinds to renderer indices.
            /// </summary>
            public int Index;
            public int Chunk;
            public int Offset;
        }
    }
}
/// <summary>
/// Shares the painter and the plain paint references between copies, but clones a fill paint that
/// is an ElementPairFactory and a stroke paint that is an AffineMatrix3, so those two can change
/// per copy.
/// </summary>
internal abstract class AtomBase : CoreBase, IClipRegion {
    public int _renderMode;
    public GeometryBase _painter;
    public ISystemSnapshot _fillPaint;
    public ILayoutMetrics _strokePaint;
    public bool _isClipped;
    public bool _isOverprint;
    protected abstract AtomBase CreateCopy();
    public AtomBase() {
    }
    public AtomBase(AtomBase other) {
        this._renderMode = other._renderMode;
        this._painter = other._painter;
        this._fillPaint = other._fillPaint is ElementPairFactory factory
            ? factory.Clone()
            : other._fillPaint;
        this._strokePaint = other._strokePaint is AffineMatrix3 matrix
            ? matrix.Clone()
            : other._strokePaint;
        this._isClipped = other._isClipped;
        this._isOverprint = other._isOverprint;
    }
    /// <summary>
    /// True only when neither paint slot holds its dynamic type and the clip flag is off.
    /// </summary>
    public bool IsClosed() {
        return !this.HasDynamicPaint() && !this._isClipped;
    }
    public bool HasDynamicPaint() {
        return this._strokePaint is AffineMatrix3
            || this._fillPaint is ElementPairFactory;
    }
    /// <summary>
    /// Replaces the fill paint, on first call, with a ChannelFactors when it is null or otherwise
    /// with the result of GetSecondaryInfo, so later calls return the same stored object.
    /// </summary>
    public NumericOperation EnsureFillPaint() {
        if (this._fillPaint is NumericOperation operation) {
            return operation;
        }
        NumericOperation created = this._fillPaint == null
            ? new ChannelFactors()
            : this._fillPaint.GetSecondaryInfo();
        this._fillPaint = created;
        return created;
    }
    /// <summary>
    /// Same pattern for the stroke slot: null gives a new AffineMatrix3, another value gives
    /// GetBounds(), and the result is stored.
    /// </summary>
    public AffineMatrix3 EnsureStrokePaint() {
        if (this._strokePaint is AffineMatrix3 matrix) {
            return matrix;
        }
        AffineMatrix3 created = this._strokePaint == null
            ? new AffineMatrix3()
            : this._strokePaint.GetBounds();
        this._strokePaint = created;
        return created;
    }
    public virtual ushort GetPaintIndex() {
        return 0;
    }
    IClipRegion IClipRegion.Copy() {
        return this.CreateCopy();
    }
    /// <summary>
    /// Returns null without a painter. The stroke transform is used alone when no transform is
    /// passed, and otherwise combined with it in a new AffineMatrix3, so the caller's transform is
    /// not changed.
    /// </summary>
    public Rectangle2 Intersect(Evaluator2 evaluator, AffineMatrix3 transform) {
        if (this._painter == null) {
            return null;
        }
        if (this._strokePaint != null) {
            if (transform == null) {
                transform = this._strokePaint.GetBounds();
            } else {
                transform = new AffineMatrix3(transform, this._strokePaint);
            }
        }
        return this._painter.TransformRect(evaluator, this.GetPaintIndex(), transform);
    }
    public bool Contains(Evaluator2 evaluator, double x, double y) {
        if (this._painter == null) {
            return false;
        }
        if (this._strokePaint != null) {
            // When IsRotated reports false, the containment tests return false without asking the
            // painter.
            if (!this._strokePaint.IsRotated()) {
                return false;
            }
            // The stored matrix is cloned before Invert, so inverting does not change
            // _strokePaint; a non-matrix stroke paint supplies a new matrix through GetBounds.
            AffineMatrix3 inverse = this._strokePaint as AffineMatrix3;
            inverse = inverse == null ? this._strokePaint.GetBounds() : inverse.Clone();
            inverse.Invert();
            inverse.TransformPoint(x, y, out x, out y);
        }
        return this._painter.ContainsPoint(evaluator, this.GetPaintIndex(), x, y);
    }
    public bool Contains(Evaluator2 evaluator, Rectangle2 rect) {
        if (this._painter == null) {
            return false;
        }
        if (this._strokePaint != null) {
            if (!this._strokePaint.IsRotated()) {
                return false;
            }
            AffineMatrix3 inverse = this._strokePaint as AffineMatrix3;
            inverse = inverse == null ? this._strokePaint.GetBounds() : inverse.Clone();
            inverse.Invert();
            // The mapped bounds go into a new rectangle, so the caller's rectangle is left as it is.
            Rectangle2 mapped = new Rectangle2();
            inverse.GetBounds(rect, out mapped.X, out mapped.Y, out mapped.Width, out mapped.Height);
            rect = mapped;
        }
        return this._painter.IntersectsRect(evaluator, this.GetPaintIndex(), rect);
    }
}
