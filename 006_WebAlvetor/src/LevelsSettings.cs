/*
 * Holds a group of document-model types that read attributes or dictionary entries and then write
 * or check them. LevelsSettings fills a tone curve, gamma and name from style attributes and
 * writes them as a stroke color and line width, while StateHolder2 keeps an image handle inside a
 * ManagedImage and clears it on release. TextPathElement2 writes one XML element from its fields,
 * and BuildIndices encodes the index attribute from parallel count, repeat, advance, offset and
 * margin arrays. ThresholdElement and ImageRecordElement read typed values from a dictionary atom,
 * and their Accept methods walk the keys through a ContentVisitor in a fixed order, reporting bad
 * counts and out-of-range values to it. GroupElement18 writes its children inside a scoped state,
 * PixelBufferLock decompresses and converts a PixMap into a raw buffer with a clipped view, and
 * ToneCurveSampler maps its boxes' scales onto a line extended past both end points.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Xml;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Holds fill settings read from a styled element. ToneCurve and Gamma are the only fields WriteTo
/// emits, as a stroke color and a line width; Name is read but not written.
/// </summary>
internal sealed class LevelsSettings
{
    public string Name;
    public ColorParser ToneCurve;
    /// <summary>
    /// Starts at defaultGamma (1). WriteTo treats a negative value as "do not write", so a negative
    /// Gamma suppresses the line width.
    /// </summary>
    public double Gamma;
    private double defaultGamma = 1d;

    /// <summary>
    /// Gamma is set to the default before the read, so a value the helper leaves untouched stays 1
    /// instead of 0.
    /// </summary>
    public LevelsSettings(StyledElementBase c)
    {
        Gamma = defaultGamma;
        StyledElementBase.StyleData.ReadFillAttributes(c, ref ToneCurve, ref Gamma, ref Name);
    }

    /// <summary>
    /// Sets only Gamma to 1; ToneCurve and Name stay null, so WriteTo on this instance emits just a
    /// line width of 1.
    /// </summary>
    public LevelsSettings(ColorSpace3 d)
    {
        Gamma = defaultGamma;
    }

    /// <summary>
    /// Passes this instance's fields by reference, together with b's three values and the default
    /// gamma, so the helper can overwrite them from c, from b or from the default. b must not be
    /// null, because its fields are read before the call.
    /// </summary>
    public void MergeFrom(StyledElementBase c, SessionState state, LevelsSettings b)
    {
        StyledElementBase.StyleData.ReadFillAttributesFrom(c, state, ref ToneCurve, ref Gamma, ref Name, b.ToneCurve, b.Gamma, b.Name, defaultGamma);
    }

    public void WriteTo(ContentWriter writer)
    {
        // A null ToneCurve emits no stroke color, and the writer keeps whatever color it already
        // had.
        if (ToneCurve != null) writer.SetStrokeColor(ToneCurve.GetComponents());
        // Zero passes the check and is written as a zero width; only negative values are skipped.
        if (Gamma >= 0) writer.UseLineWidth(Gamma);
    }
}

/// <summary>
/// Wraps an ImageHandle2 as the Engine of a ManagedImage. The base is built with a default handle,
/// and the real one is set afterwards.
/// </summary>
internal sealed class StateHolder2 : ManagedImage
{
    public StateHolder2() : base(default(ImageHandle2)) { }

    /// <summary>
    /// Builds the holder with a default handle and only then stores the given one, so the base
    /// constructor never receives the real handle.
    /// </summary>
    public static StateHolder2 Create(ImageHandle2 handle)
    {
        StateHolder2 holder = new();
        holder.SetState(handle);
        return holder;
    }

    public void SetState(ImageHandle2 handle)
    {
        Engine = handle;
    }

    /// <summary>
    /// Engine is reset to the default handle before the base release runs, so the handle can no
    /// longer be reached through this holder afterwards.
    /// </summary>
    protected override void ReleaseResources(bool disposing)
    {
        Engine = default(ImageHandle2);
        base.ReleaseResources(disposing);
    }
}

/// <summary>
/// Writes one XML element whose attributes come from plain fields set through the accessors below.
/// Optional parts (unit transform, scale, font style, index string, closed flag, inner, footer and
/// shape children) are written only when set or when they differ from their defaults.
/// </summary>
internal sealed class TextPathElement2 : XmlElement2
{
    private string key;
    private string points;
    private RectElementBase inner;
    private SvgPath footer;
    private AffineMatrix4 unit;
    private double[] xs;
    private double[] offsets;
    private double[] margins;
    private int[] counts;
    private int[] repeats;
    private TextPathElement2.FontSimulation fontStyle;
    private bool isClosed;
    /// <summary>
    /// Default size of 12 is used when the one-argument state is not changed; the constructor
    /// overrides it.
    /// </summary>
    private double size = 12d;
    /// <summary>
    /// The origin's X and Y are written as two separate attributes.
    /// </summary>
    private Point origin = new Point(0d, 0d);

    public TextPathElement2(string key, double size)
    {
        this.key = key;
        this.size = size;
    }

    /// <summary>
    /// Writes the start tag, the label, then the attributes in a fixed order, then the nested child
    /// elements, and finally closes the element. Attributes must come before any WriteStartElement
    /// for a child, because XmlWriter cannot add attributes to an element once its content has
    /// started.
    /// </summary>
    public override void WriteElement(XpsResourceCache resources, XmlWriter writer)
    {
        // The key must resolve in the resource cache. A missing entry throws before anything is
        // written, so no half-written element is left open.
        string resource = resources[key];
        if (resource == null)
            throw new InvalidOperationException(ManifestStrings.ResolveString(-42433744));
        writer.WriteStartElement(ManifestStrings.ResolveString(-42433775));
        WriteLabel(resources, writer);
        if (GetUnit() != null)
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42433925), GetUnit().ToString());
        writer.WriteAttributeString(ManifestStrings.ResolveString(-42433694), resource);
        writer.WriteAttributeString(ManifestStrings.ResolveString(-42433668), InvariantConverter.DoubleToString(GetSize()));
        writer.WriteAttributeString(ManifestStrings.ResolveString(-42433702), InvariantConverter.DoubleToString(GetOrigin().X));
        writer.WriteAttributeString(ManifestStrings.ResolveString(-42433708), InvariantConverter.DoubleToString(GetOrigin().Y));
        // Invalid XML characters are stripped first, so the emptiness check and the leading-brace
        // check look at the text that is actually written.
        string text = InvariantConverter.StripInvalidXmlChars(GetPoints());
        if (text != null && text.Length > 0)
        {
            // A value that starts with '{' is written with a fixed prefix in front of it. Any
            // other non-empty value is written unchanged, and an empty or null value writes no
            // attribute at all.
            if (text[0] == '{')
                writer.WriteAttributeString(ManifestStrings.ResolveString(-42433626), ManifestStrings.ResolveString(-42433654) + text);
            else
                writer.WriteAttributeString(ManifestStrings.ResolveString(-42433626), text);
        }
        // Scale is written only when it differs from 1, so the default of 1 never appears in the
        // output.
        if (GetScale() != 1d)
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42431162), InvariantConverter.DoubleToString(GetScale()));
        // The enum member's name is written as the attribute text, so renaming a FontSimulation
        // member changes the output.
        if (GetFontStyle() != FontSimulation.None)
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42433661), GetFontStyle().ToString());
        // A null result from BuildIndices, which covers inconsistent arrays or no data, simply
        // omits the attribute.
        string indices = BuildIndices();
        if (indices != null)
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42433558), indices);
        if (IsClosed())
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42434500), ManifestStrings.ResolveString(-42045803));
        // The inner element is first offered a chance to write itself as a link attribute. Only
        // when that returns false is it written as a nested child, so a false return must leave
        // the writer unchanged.
        if (GetInner() != null && !GetInner().TryWriteLink(ManifestStrings.ResolveString(-42433564), resources, writer))
        {
            writer.WriteStartElement(ManifestStrings.ResolveString(-42433549));
            GetInner().WriteElement(resources, writer);
            writer.WriteEndElement();
        }
        if (GetFooter() != null)
        {
            writer.WriteStartElement(ManifestStrings.ResolveString(-42433599));
            GetFooter().WriteElement(resources, writer);
            writer.WriteEndElement();
        }
        // GetShape comes from the base class; it is written as the last child, after inner and
        // footer.
        if (GetShape() != null)
        {
            writer.WriteStartElement(ManifestStrings.ResolveString(-42433577));
            GetShape().WriteElement(resources, writer);
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
        // Runs after the element is closed, so anything it writes follows this element rather than
        // going inside it.
        XmlElement2.WriteHeader(writer);
    }

    /// <summary>
    /// Encodes one entry per item, separated by ';'. Each entry is an optional "(repeat" prefix,
    /// the glyph count, a comma, then the advance with optional offset and margin values. It
    /// returns null when there is nothing to encode or when the array lengths disagree.
    /// </summary>
    private string BuildIndices()
    {
        double[] advances = GetXs();
        int[] glyphCounts = GetCounts();
        int[] glyphRepeats = GetRepeats();
        // With neither advances nor counts there is nothing to encode. Offsets and margins alone
        // never produce an index string.
        if (advances == null && glyphCounts == null) return null;
        // Advances and counts, when both are present, must match in length, because the loop
        // indexes both by the same e.
        if (advances != null && glyphCounts != null && advances.Length != glyphCounts.Length) return null;
        // Repeats are only read inside the counts branch, so their length is checked against
        // counts only.
        if (glyphCounts != null && glyphRepeats != null && glyphCounts.Length != glyphRepeats.Length) return null;

        // total is the number of characters the repeats cover; it is compared with the text length
        // below when repeats are set.
        int total = 0;
        if (glyphRepeats != null)
        {
            foreach (int repeat in glyphRepeats)
                total += repeat;
        }
        string text = GetPoints();
        if (text != null && text.Length > 0)
        {
            // Without repeats each advance stands for one character. For example, text "abc" needs
            // exactly 3 advances, or the string is dropped.
            if (advances != null && glyphRepeats == null && text.Length != advances.Length) return null;
            // With repeats the text length must equal the sum of the repeats. For example, repeats
            // [2,1] need a 3-character text.
            if (advances != null && glyphRepeats != null && text.Length != total) return null;
        }

        // The item count comes from advances when present, otherwise from counts. Zero items
        // return null rather than an empty string.
        int count = advances != null ? advances.Length : glyphCounts != null ? glyphCounts.Length : 0;
        if (count == 0) return null;

        // Maps an item index to a negative advance carried into it from the item before. A
        // SortedDictionary keeps the entries ordered by index.
        SortedDictionary<int, double> carried = null;
        if (advances != null)
        {
            // The clone keeps the changes below off the caller's array.
            advances = (double[])advances.Clone();
            double[] shifts = GetOffsets();
            int shiftCount = shifts != null ? shifts.Length : 0;
            // Each offset from index 1 onward is taken off the previous glyph's advance. Offset 0
            // is never used. This changes a copy of the array returned by GetXs.
            for (int p = 1; p < shiftCount; p++)
                advances[p - 1] -= shifts[p];
            // Moves each negative advance onto the next item and sets it to zero. Example: [10,
            // -4, 6] becomes [10, 0, 2] with carried {2: -4}. Because the loop runs forward, a
            // next advance that turns negative is moved on again; a negative last advance is set
            // to 0 and carries nothing.
            for (int g = 0; g < advances.Length; g++)
            {
                if (advances[g] < 0d)
                {
                    if (carried == null)
                        carried = new SortedDictionary<int, double>();
                    // The carry is recorded at the receiving index, and that index later writes it
                    // as its offset value.
                    if (g + 1 < advances.Length)
                    {
                        carried[g + 1] = advances[g];
                        advances[g + 1] += advances[g];
                    }
                    advances[g] = 0d;
                }
            }
        }

        // When the item count differs from the text length, or there is no text, every count is
        // written, even 0. Otherwise zero counts are left out, so the entry starts directly with
        // the comma.
        bool writeAll = text == null || count != text.Length;
        double[] glyphMargins = GetMargins();
        // Margins are read in pairs, two per item, and are used only if the array covers every
        // item. A shorter array ignores all margins.
        bool hasMargins = glyphMargins != null && glyphMargins.Length >= count * 2;
        StringBuilder sb = new StringBuilder();
        for (int e = 0; e < count; e++)
        {
            if (glyphCounts != null)
            {
                // A repeat of 1 is the default and writes nothing. Other values open a "(" group
                // with the repeat and a fixed separator string.
                if (glyphRepeats != null && glyphRepeats[e] != 1)
                {
                    sb.Append('(');
                    sb.Append(InvariantConverter.IntToString(glyphRepeats[e]));
                    sb.Append(ManifestStrings.ResolveString(-42434547));
                }
                if (writeAll || glyphCounts[e] != 0)
                    sb.Append(InvariantConverter.IntToString(glyphCounts[e]));
            }
            // The comma is written even when there are no advances, so each entry keeps its count
            // before it.
            sb.Append(',');
            if (advances != null)
            {
                sb.Append(InvariantConverter.DoubleToString(advances[e]));
                double shift;
                // An item with a carry writes the carry plus the first margin unscaled, then the
                // second margin times 100. Example: carry -4, margins (1, 0.5) gives ",-3,50"
                // after the advance.
                if (carried != null && carried.TryGetValue(e, out shift))
                {
                    if (hasMargins)
                        shift += glyphMargins[e * 2];
                    sb.Append(',');
                    sb.Append(InvariantConverter.DoubleToString(shift));
                    if (hasMargins)
                    {
                        sb.Append(',');
                        sb.Append(InvariantConverter.DoubleToString(glyphMargins[e * 2 + 1] * 100d));
                    }
                }
                else if (hasMargins)
                {
                    // Without a carry, both margins are written times 100. Example: margins (0.2,
                    // 0.5) give ",20,50". Without margins the entry ends after the advance.
                    sb.Append(',');
                    sb.Append(InvariantConverter.DoubleToString(glyphMargins[e * 2] * 100d));
                    sb.Append(',');
                    sb.Append(InvariantConverter.DoubleToString(glyphMargins[e * 2 + 1] * 100d));
                }
            }
            // The separator goes between entries only, so there is no trailing ';'. Example with
            // advances [7, 5] and no counts: ",7;,5".
            if (e != count - 1)
                sb.Append(';');
        }
        return sb.ToString();
    }

    /// <summary>
    /// Plain field accessors. Arrays are stored and returned by reference without copying, so
    /// changing an array after SetXs and the others changes the next output.
    /// </summary>
    public string GetKey() { return key; }
    public void SetKey(string v) { key = v; }
    public double GetSize() { return size; }
    public void SetSize(double v) { size = v; }
    public Point GetOrigin() { return origin; }
    public void SetOrigin(Point v) { origin = v; }
    public string GetPoints() { return points; }
    public void SetPoints(string v) { points = v; }
    public RectElementBase GetInner() { return inner; }
    public void SetInner(RectElementBase v) { inner = v; }
    public SvgPath GetFooter() { return footer; }
    public void SetFooter(SvgPath v) { footer = v; }
    public AffineMatrix4 GetUnit() { return unit; }
    public void SetUnit(AffineMatrix4 v) { unit = v; }
    public double[] GetXs() { return xs; }
    public void SetXs(double[] v) { xs = v; }
    public double[] GetOffsets() { return offsets; }
    public void SetOffsets(double[] v) { offsets = v; }
    public double[] GetMargins() { return margins; }
    public void SetMargins(double[] v) { margins = v; }
    public int[] GetCounts() { return counts; }
    public void SetCounts(int[] v) { counts = v; }
    public int[] GetRepeats() { return repeats; }
    public void SetRepeats(int[] v) { repeats = v; }
    public FontSimulation GetFontStyle() { return fontStyle; }
    public void SetFontStyle(FontSimulation v) { fontStyle = v; }
    public bool IsClosed() { return isClosed; }
    public void SetIsClosed(bool v) { isClosed = v; }

    /// <summary>
    /// ItalicSimulation and BoldSimulation are single bits, and BoldItalicSimulation equals both
    /// bits combined (3 = 1 | 2).
    /// </summary>
    internal enum FontSimulation : int
    {
        None = 0,
        ItalicSimulation = 1,
        BoldSimulation = 2,
        BoldItalicSimulation = 3,
    }
}

internal sealed partial class ThresholdElement : Element
{
    /// <summary>
    /// Cached child for the levels array. GetLevels fills it, Accept attaches the visitor to it,
    /// and ResetElements clears it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Levels;
    /// <summary>
    /// Cached child for the context array that GetContext returns; it is cleared in ResetElements.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement3 Context;

    public ThresholdElement()
    {
    }

    /// <summary>
    /// Throws ArgumentException when Initialize rejects the atom, so a constructed instance is
    /// backed by a dictionary atom.
    /// </summary>
    public ThresholdElement(Atom atom, IndirectObject owner) : this()
    {
        if (!Initialize(atom, owner))
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }

    public ThresholdElement(IndirectObject owner) : this()
    {
        if (!Initialize(owner))
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }

    /// <summary>
    /// Default mode leaves ownership as the base sets it; only Owned and Borrowed change it. The
    /// parent must not be null, because its document is read.
    /// </summary>
    public ThresholdElement(Element parent, CreateMode mode = CreateMode.Default) : this()
    {
        if (mode == CreateMode.Owned)
            SetOwnsAtom(true);
        if (mode == CreateMode.Borrowed)
            SetOwnsAtom(false);
        AttachDocument(parent.GetDocument());
    }

    /// <summary>
    /// The base must succeed first and the atom must be a DictAtom; an array or scalar atom makes
    /// this false.
    /// </summary>
    public override bool Initialize(Atom atom, IndirectObject owner)
    {
        return base.Initialize(atom, owner) && GetAtom() is DictAtom;
    }

    /// <summary>
    /// Adds one key name after the base keys, so the base entries come first in the list.
    /// </summary>
    internal override void CollectKeys(List<string> keys)
    {
        base.CollectKeys(keys);
        keys.AddRange(new string[] { ManifestStrings.ResolveString(-42070790) });
    }

    /// <summary>
    /// A kind already given by the base wins. Otherwise the five listed keys are Atomic and any
    /// other key stays None.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != ElementFlags.None)
            return kind;
        if (key == ManifestStrings.ResolveString(-42046352)
            || key == ManifestStrings.ResolveString(-42055011)
            || key == ManifestStrings.ResolveString(-42070639)
            || key == ManifestStrings.ResolveString(-42046231)
            || key == ManifestStrings.ResolveString(-42070790))
            kind = ElementFlags.Atomic;
        return kind;
    }

    /// <summary>
    /// Walks the keys in a fixed order, reporting through the visitor. Exceptions are passed to
    /// ReportError instead of escaping, and the finally block clears the visitor and calls
    /// EndElement on every exit path.
    /// </summary>
    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            // Returning here still runs the finally block, so EndElement is called even when
            // BeginElement declined the element.
            if (!visitor.BeginElement(this))
                return;
            base.Accept(visitor);
            // The visitor is set after base.Accept, so the getters below run with it attached. The
            // finally block clears it again.
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42046352));
            GetIterations();
            visitor.BeginKey(ManifestStrings.ResolveString(-42055011));
            IList<double> levels = GetLevels();
            if (levels != null)
            {
                int count = levels.Count;
                // The levels array is expected to hold 3 entries. Another count is reported, but
                // the values that exist are still checked.
                if (count != 3)
                    visitor.SetSize(3, count);
                try
                {
                    // The visitor is attached to the cached Levels element only for the loop and
                    // is cleared in finally, even if a check throws.
                    Levels.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++)
                    {
                        double level = levels[i];
                        // Valid levels lie in [0, 1]. A value below 0 or above 1 is reported with
                        // its text, for example 1.5 is reported as "1.5".
                        if (level < 0d)
                            visitor.ProcessOperator(level.ToString());
                        if (level > 1d)
                            visitor.ProcessOperator(level.ToString());
                    }
                }
                finally
                {
                    Levels.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42070639));
            double? threshold = GetThreshold();
            // Lifted comparisons with a null threshold are false, so a missing value reports
            // nothing.
            if (threshold < 0d)
                visitor.ProcessOperator(threshold.ToString());
            if (threshold > 1d)
                visitor.ProcessOperator(threshold.ToString());
            visitor.BeginKey(ManifestStrings.ResolveString(-42046231));
            GetStep();
            visitor.BeginKey(ManifestStrings.ResolveString(-42070790));
            // The context array is visited last and only when present.
            ArrayElement3 context = GetContext();
            if (context != null)
                context.Accept(visitor);
        }
        catch (Exception ex)
        {
            // Errors from any key are reported against this element, and the walk stops at the
            // failing key.
            visitor.ReportError(this, ex);
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public int? GetIterations()
    {
        return GetIntValue(ManifestStrings.ResolveString(-42046352));
    }

    public void SetIterations(int? value)
    {
        SetIntValue(ManifestStrings.ResolveString(-42046352), value);
    }

    public double? GetThreshold()
    {
        return GetDoubleValue(ManifestStrings.ResolveString(-42070639));
    }

    public void SetThreshold(double? value)
    {
        SetDoubleValue(ManifestStrings.ResolveString(-42070639), value);
    }

    public int? GetStep()
    {
        return GetIntValue(ManifestStrings.ResolveString(-42046231));
    }

    public void SetStep(int? value)
    {
        SetIntValue(ManifestStrings.ResolveString(-42046231), value);
    }

    /// <summary>
    /// Clears the cached children after the base reset, so the next getter call rebuilds them from
    /// the dictionary.
    /// </summary>
    public override void ResetElements()
    {
        base.ResetElements();
        Levels = null;
        Context = null;
    }
}

/// <summary>
/// A node that reads a label attribute and child nodes under one tag, and writes its children in
/// order inside a scope.
/// </summary>
internal sealed class GroupElement18 : ElementNode2
{
    private string label;
    /// <summary>
    /// Filled by Load, then written in list order by Write.
    /// </summary>
    private List<ElementNode2> children = new List<ElementNode2>();

    /// <summary>
    /// TagName is set before Load, because Load reads the children under that same tag.
    /// </summary>
    public GroupElement18(ElementNode2 parent) : base(parent, new ElementNode2.PendingState())
    {
        TagName = ManifestStrings.ResolveString(-42041679);
        Load();
    }

    public string GetLabel() { return label; }

    /// <summary>
    /// The label is null when the attribute is absent.
    /// </summary>
    public override void Load()
    {
        label = Reader.GetAttribute(ManifestStrings.ResolveString(-42217696));
        Context.ReadChildren(ManifestStrings.ResolveString(-42041679), this, children);
    }

    /// <summary>
    /// When scopes is given, AdvanceState is applied before the children and the returned state is
    /// restored after them, so the children see the advanced scope and later siblings do not.
    /// </summary>
    public sealed override void Write(ContentWriter writer, ContextHolder holder, ScopeStack scopes)
    {
        // A null scopes skips both the advance and the restore.
        ElementNode2.PendingState pending = scopes == null ? null : AdvanceState(scopes);
        for (int i = 0; i < children.Count; i++)
        {
            children[i].Write(writer, holder, scopes);
        }
        // A null state from AdvanceState means there is nothing to restore.
        if (pending != null)
        {
            SetPending(pending);
        }
    }
}

/// <summary>
/// Exposes the raw pixel data of a PixMap as a pointer and length into a native buffer, limited to
/// a clip rectangle. Construction decompresses and converts the image, so it can throw; Dispose
/// releases the buffer and, for a copy, the image.
/// </summary>
internal sealed class PixelBufferLock : IDisposable
{
    private PixMap pixMap;
    private ElementBounds bounds;
    private bool ownsCopy;
    /// <summary>
    /// Byte offset of the clip's top-left pixel inside the buffer, set by SetClip.
    /// </summary>
    private int dataOffset;
    private NativeBuffer buffer;
    /// <summary>
    /// Width and Height start as the full image size and become the clip size after SetClip.
    /// </summary>
    private int width;
    private int height;
    private ColorFlags colorSpace;
    /// <summary>
    /// Despite its name this holds bits per pixel: 16, 24 or 32, set by ConfigureColorSpace.
    /// </summary>
    private int bitsPerComponent;
    /// <summary>
    /// Bytes per full image row. It is not shrunk by the clip, so a row step of Stride() moves to
    /// the same column of the next row.
    /// </summary>
    private int stride;

    /// <summary>
    /// With copy set, the lock works on a clone of source and disposes that clone later; otherwise
    /// it works on source directly and leaves it alive.
    /// </summary>
    internal PixelBufferLock(PixMap source, ElementBounds clip, ColorFlags format, bool copy)
    {
        this.pixMap = source;
        this.bounds = clip;
        this.ownsCopy = copy;

        // The full size must be set before Prepare, because Prepare computes the stride from it
        // and SetClip checks the clip against it.
        this.SetWidth(pixMap.Width);
        this.SetHeight(pixMap.Height);
        this.SetColorSpace(format);

        this.Prepare();
    }

    /// <summary>
    /// The finalizer runs the same Dispose, so an instance that was not disposed still releases its
    /// buffer.
    /// </summary>
    ~PixelBufferLock()
    {
        this.Dispose();
    }

    /// <summary>
    /// Safe to call twice: each resource is nulled after release, and the second call finds nothing
    /// to dispose.
    /// </summary>
    public void Dispose()
    {
        if (buffer != null)
            buffer.Dispose();
        buffer = null;

        // Only a clone made in Prepare is disposed here; a PixMap owned by the caller is left
        // alone.
        if (pixMap != null && ownsCopy)
            pixMap.Dispose();
        pixMap = null;

        this.SetStride(0);
        this.SetBitsPerComponent(0);
        this.SetHeight(0);
        this.SetWidth(0);
        this.SetColorSpace(ColorFlags.Undefined);

        // Stops the finalizer from running Dispose again after an explicit call.
        GC.SuppressFinalize(this);
    }

    public int Width()
    {
        return this.width;
    }

    private void SetWidth(int v)
    {
        width = v;
    }

    public int Height()
    {
        return this.height;
    }

    private void SetHeight(int v)
    {
        height = v;
    }

    public ColorFlags ColorSpace()
    {
        return this.colorSpace;
    }

    private void SetColorSpace(ColorFlags v)
    {
        colorSpace = v;
    }

    public int BitsPerComponent()
    {
        return this.bitsPerComponent;
    }

    private void SetBitsPerComponent(int v)
    {
        bitsPerComponent = v;
    }

    public int Stride()
    {
        return this.stride;
    }

    private void SetStride(int v)
    {
        stride = v;
    }

    /// <summary>
    /// Returns the address of the clip's first byte, or zero when there is no buffer, as happens
    /// after Dispose or Refresh.
    /// </summary>
    public nint GetDataPointer()
    {
        if (this.buffer == null) return IntPtr.Zero;
        return buffer.Address + dataOffset;
    }

    /// <summary>
    /// The length runs from the clip start to the end of the whole buffer, not just the clipped
    /// rows and columns.
    /// </summary>
    internal uint GetDataLength()
    {
        if (buffer == null) return 0;
        return buffer.Length - (uint)dataOffset;
    }

    /// <summary>
    /// Steps run in order: optional clone, decompress, convert to RGB, set the pixel layout, match
    /// the bits per component, then fetch the buffer and check its size. Each failure throws, so a
    /// constructed lock has a buffer whose size matches the layout.
    /// </summary>
    private void Prepare()
    {
        // The clone is added to the document's object store before it is used.
        if (ownsCopy)
        {
            PixMap copy = (PixMap)pixMap.CloneObject();
            pixMap.Document.IndirectObjectStore.AddObject(copy);
            pixMap = copy;
        }

        if (!pixMap.Decompress()) throw new Exception(ManifestStrings.ResolveString(-42228226));

        // Any image without 3 components is converted to DeviceRGB first, so the 24-bit layouts
        // below get three samples per pixel.
        if (pixMap.ComponentCount != 3)
            pixMap.Convert(new ColorSpaceConverter(pixMap.Document.IndirectObjectStore, ColorSpaceKind.DeviceRGB));
        this.ConfigureColorSpace();
        // The components are resized to 5 bits for the 555 format and 8 bits for any other.
        if (GetComponentBits(this.ColorSpace()) != pixMap.BitsPerComponent) pixMap.ConvertBitsPerComponent(GetComponentBits(this.ColorSpace()));

        // The stride rounds the row's bits up to whole bytes. Example: width 10 at 24 bits gives
        // (240 + 7) / 8 = 30 bytes.
        this.SetStride((this.Width() * this.BitsPerComponent() + 7) / 8);
        buffer = pixMap.GetData(false);
        if (buffer == null) throw new Exception(ManifestStrings.ResolveString(-42228271));

        // The buffer must hold exactly Stride times Height bytes; a buffer with padded rows fails
        // here.
        if (this.Stride() * this.Height() != buffer.Length) throw new Exception(ManifestStrings.ResolveString(-42223095));

        // SetClip runs last, because it needs the final stride and bits per pixel to compute
        // dataOffset.
        this.SetClip(bounds);
    }

    /// <summary>
    /// Does nothing for an owned copy. For the caller's PixMap it drops the buffer without fetching
    /// a new one, so the pointer and length read zero afterwards, and a 555 image is switched to 8
    /// bits per component and the 24-bit layout.
    /// </summary>
    internal void Refresh()
    {
        if (ownsCopy) return;
        if (buffer != null)
        {
            buffer.Dispose();
            buffer = null;
        }
        if (this.ColorSpace() == ColorFlags.Format16bppRgb555)
        {
            pixMap.ConvertBitsPerComponent(8);
            this.SetColorSpace(ColorFlags.Format24bppRgb);
        }
        this.ConfigureColorSpace();
    }

    /// <summary>
    /// Normalizes the corners with Min and Max, so a clip given with swapped corners works. It
    /// checks the clip against the current Width and Height, sets dataOffset from the top-left
    /// corner, and shrinks Width and Height to the clip.
    /// </summary>
    internal void SetClip(ElementBounds clip)
    {
        int left = Math.Min(clip.Left(), clip.Right()), top = Math.Min(clip.Top(), clip.Bottom()), right = Math.Max(clip.Left(), clip.Right()), bottom = Math.Max(clip.Top(), clip.Bottom());

        // Bounds are compared with the current Width and Height, which after an earlier SetClip
        // are the previous clip's size, not the image's.
        if (left < 0 || top < 0 || right > this.Width() || bottom > this.Height())
            throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42222979), clip, ManifestStrings.ResolveString(-42228395));
        // The left edge must fall on a byte boundary. At 24 or 32 bits any column does, while at
        // 16 bits any column also gives a multiple of 8.
        if (left * this.BitsPerComponent() % 8 != 0)
            throw new ArgumentException(ManifestStrings.ResolveString(-42223032));

        // Example: stride 30, top 2, left 3 at 24 bits gives 60 + 72 / 8 = 69. The offset is
        // computed from the buffer start each time, not added to the previous one.
        dataOffset = this.Stride() * top + this.BitsPerComponent() * left / 8;

        // Only Width and Height shrink; Stride keeps the full row length.
        this.SetWidth(right - left);
        this.SetHeight(bottom - top);
    }

    internal void ConfigureColorSpace()
    {
        switch (this.ColorSpace())
        {
            // The indexed format sets its bits and then throws, so it cannot be locked.
            case ColorFlags.Format8bppIndexed:
                this.SetBitsPerComponent(8);
                throw new NotImplementedException(ManifestStrings.ResolveString(-42222914));
            case ColorFlags.Format16bppRgb555:
                this.SetBitsPerComponent(16);
                // Passes the index order 0,1,2 with its reverse 2,1,0 to the PixMap.
                this.pixMap.SetDecodeArray(new int[] { 0, 1, 2 }, new int[] { 2, 1, 0 });
                break;
            case ColorFlags.Format24bppRgb:
                this.SetBitsPerComponent(24);
                this.pixMap.SetDecodeArray(new int[] { 0, 1, 2 }, new int[] { 2, 1, 0 });
                break;
            // The 32-bit format sets a four-entry order and then throws, so a lock with this
            // format fails in the constructor. A format that matches no case changes nothing.
            case ColorFlags.Format32bppPArgb:
                this.SetBitsPerComponent(32);
                this.pixMap.SetDecodeArray(new int[] { 0, 1, 2, 3 }, new int[] { 3, 2, 1, 0 });
                throw new NotImplementedException(ManifestStrings.ResolveString(-42222945));
        }
    }

    /// <summary>
    /// Returns 5 only for the 555 format and 8 for any other format, including Undefined.
    /// </summary>
    internal static int GetComponentBits(ColorFlags type)
    {
        if (type != ColorFlags.Format16bppRgb555)
            return 8;
        return 5;
    }
}

internal sealed partial class ToneCurveSampler : ContainerElement13
{
    private double minX;
    private double minY;
    private double maxY;
    /// <summary>
    /// Defaults place the start at (0, 0) and the end at (1, 0). These are kept unless an attribute
    /// or the referenced sampler supplies a value.
    /// </summary>
    private CssLength startX = (CssLength)0;
    private CssLength startY = (CssLength)0;
    private CssLength endX = (CssLength)1;
    private CssLength endY = (CssLength)0;
    private double maxX = 1;
    /// <summary>
    /// Set by Load when the matching attribute was present, so ResolveReference does not overwrite
    /// coordinates given explicitly.
    /// </summary>
    private bool hasStartX, hasStartY, hasEndX, hasEndY;

    /// <summary>
    /// Load runs from the constructor, after referenceId is set, so the attributes are read while
    /// the node is built.
    /// </summary>
    public ToneCurveSampler(string id, ElementNode2 parent) : base(parent, new ContainerElement13.LayoutData())
    {
        referenceId = id;
        Load();
    }

    public double MinX() { return minX; }
    public double MinY() { return minY; }
    public double MaxX() { return maxX; }
    public double MaxY() { return maxY; }

    /// <summary>
    /// Fills only the coordinates that were not read from attributes from the referenced sampler,
    /// then the defaults 0, 0, 1, 0. The active flag makes this run once. It always returns null.
    /// </summary>
    protected override ContainerElement13 ResolveReference()
    {
        if (active) return null;
        // A referenced element that is not a ToneCurveSampler gives null here and is treated like
        // no reference.
        ToneCurveSampler parent = base.ResolveReference() as ToneCurveSampler;
        if (parent != null)
        {
            if (!hasStartX)
                startX = parent.startX ?? new CssLength(0);
            if (!hasStartY)
                startY = parent.startY ?? new CssLength(0);
            if (!hasEndX)
                endX = parent.endX ?? new CssLength(1);
            if (!hasEndY)
                endY = parent.endY ?? new CssLength(0);
        }
        active = true;
        return null;
    }

    /// <summary>
    /// Each of the four coordinates is parsed only when its attribute exists, and its flag is set
    /// with it. base.Load runs last, after the coordinates are in place.
    /// </summary>
    public override void Load()
    {
        ExportSettings2 settings = GetContext().GetSettings();
        string attribute = Reader.GetAttribute(ManifestStrings.ResolveString(-42217591));
        if (attribute != null)
        {
            startX = new CssLength(attribute, settings);
            hasStartX = true;
        }
        attribute = Reader.GetAttribute(ManifestStrings.ResolveString(-42217594));
        if (attribute != null)
        {
            startY = new CssLength(attribute, settings);
            hasStartY = true;
        }
        attribute = Reader.GetAttribute(ManifestStrings.ResolveString(-42062511));
        if (attribute != null)
        {
            endX = new CssLength(attribute, settings);
            hasEndX = true;
        }
        attribute = Reader.GetAttribute(ManifestStrings.ResolveString(-42217569));
        if (attribute != null)
        {
            endY = new CssLength(attribute, settings);
            hasEndY = true;
        }
        base.Load();
    }

    /// <summary>
    /// Rescales each box's scale onto a line that extends past the start and end points, dropping
    /// or merging boxes whose scales do not increase. It also sets MinX, MinY, MaxX and MaxY to the
    /// ends of that extended line.
    /// </summary>
    public override List<ScaledBox> GetNormalizedBoxes()
    {
        ScaledBox stop;
        double spread;
        List<ScaledBox> result = new List<ScaledBox>();
        // Zero boxes give an empty list and one box is returned unchanged; neither case sets the
        // min and max fields.
        if (Boxes.Count == 1) result.Add(Boxes[0]);
        if (Boxes.Count <= 1) return result;
        spread = 1;
        int i;
        double x1, y1, x2, y2, t;
        bool pending;
        // In relative mode the coordinates are taken against a size of 1 and spread is 2 divided
        // by the distance between the points. In absolute mode they are taken against the viewport
        // and spread is the viewport diagonal divided by the same distance.
        if (IsRelative())
        {
            x1 = startX.ToPoints(1);
            y1 = startY.ToPoints(1);
            x2 = endX.ToPoints(1);
            y2 = endY.ToPoints(1);
            spread = 2 / Distance(x1, y1, x2, y2);
        }
        else
        {
            x1 = startX.ToPoints(Context.GetViewport().Width);
            y1 = startY.ToPoints(Context.GetViewport().Height);
            x2 = endX.ToPoints(Context.GetViewport().Width);
            y2 = endY.ToPoints(Context.GetViewport().Height);
            XRect2 view = Context.GetViewport();
            spread = Distance(view.Left, view.Bottom, view.Right, view.Top) / Distance(x1, y1, x2, y2);
        }
        // The line is extended by spread times its own length on each side. Example: x1 0, x2 1,
        // spread 2 gives MinX -2 and MaxX 3.
        minX = x1 - (x2 - x1) * spread;
        minY = y1 - (y2 - y1) * spread;
        maxX = x2 + (x2 - x1) * spread;
        maxY = y2 + (y2 - y1) * spread;

        // The first box is placed at scale 0 as a pending entry, so the output starts at the
        // extended line's beginning.
        stop = Boxes[0];
        if (stop.GetScale() != 0) stop = stop.WithScale(0);
        pending = true;
        for (i = 0; i < Boxes.Count; i++)
        {
            double r = Math.Min(1, Boxes[i].GetScale());
            // Maps a scale r in [0, 1] on the original segment to its place on the extended line.
            // Example with spread 2: r 0 gives 2/5 = 0.4 and r 1 gives 3/5 = 0.6.
            t = (r + spread) / (2 * spread + 1);
            // A position that does not pass the previous one by more than 0.001 replaces the
            // pending entry with this box at the previous position, so the later box wins at that
            // position.
            if (t < stop.GetScale() + 0.001)
            {
                stop = Boxes[i].WithScale(stop.GetScale());
                pending = true;
            }
            else
            {
                // The pending entry is emitted only when a larger position follows, so each
                // position appears once.
                if (pending)
                    result.Add(stop);
                // A position within 0.001 of the end is snapped to 1, and the loop stops once 1 is
                // reached.
                if (t > 0.999)
                    t = 1;
                stop = Boxes[i].WithScale(t);
                result.Add(stop);
                pending = false;
                if (t >= 1) break;
                // A box at or past the segment end stops the loop. If more boxes follow, the last
                // box is kept pending at this position and the boxes in between are skipped.
                if (r >= 1)
                {
                    if (i + 1 >= Boxes.Count) break;
                    stop = Boxes[Boxes.Count - 1].WithScale(t);
                    pending = true;
                    break;
                }
            }
        }
        // When the output stops short of 1, the pending entry is added and then the final box is
        // repeated at 1, so the list covers the whole extended line.
        if (stop.GetScale() < 1)
        {
            if (pending)
                result.Add(stop);
            result.Add(stop.WithScale(1));
        }

        return result;
    }
}

internal sealed partial class ImageRecordElement : Element
{
    /// <summary>
    /// Cached children for the descriptor, body, trailer and values entries. ResetElements clears
    /// them.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected TypedElement Descriptor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element Body;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ContainerElement12 Trailer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Values;

    public ImageRecordElement()
    {
    }

    public ImageRecordElement(Atom atom, IndirectObject owner) : this()
    {
        if (!Initialize(atom, owner))
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }

    public ImageRecordElement(IndirectObject owner) : this()
    {
        if (!Initialize(owner))
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }

    public ImageRecordElement(Element parent, CreateMode mode = CreateMode.Default) : this()
    {
        if (mode == CreateMode.Owned)
            SetOwnsAtom(true);
        if (mode == CreateMode.Borrowed)
            SetOwnsAtom(false);
        AttachDocument(parent.GetDocument());
    }

    /// <summary>
    /// The base must succeed first and the atom must be a DictAtom; any other atom makes this
    /// false.
    /// </summary>
    public override bool Initialize(Atom atom, IndirectObject owner)
    {
        return base.Initialize(atom, owner) && GetAtom() is DictAtom;
    }

    internal override void CollectKeys(List<string> keys)
    {
        base.CollectKeys(keys);
        keys.AddRange(new string[] { ManifestStrings.ResolveString(-42059125), ManifestStrings.ResolveString(-42011999) });
    }

    /// <summary>
    /// A kind from the base wins. Otherwise the four one-letter keys and one more are Atomic, three
    /// keys are Indirect, and the rest stay None.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != ElementFlags.None)
            return kind;
        if (key == "M" || key == "N" || key == "O" || key == "V"
            || key == ManifestStrings.ResolveString(-42045466))
            kind = ElementFlags.Atomic;
        else if (key == ManifestStrings.ResolveString(-42011999)
            || key == ManifestStrings.ResolveString(-42011984)
            || key == ManifestStrings.ResolveString(-42012017))
            kind = ElementFlags.Indirect;
        return kind;
    }

    /// <summary>
    /// Visits the keys in a fixed order with the same guards as the other element: errors go to
    /// ReportError, and the finally block clears the visitor and ends the element even after an
    /// early return.
    /// </summary>
    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
                return;
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string title = GetTitle();
            // The title is reported only when it is non-null and differs from one fixed string.
            if (title != ManifestStrings.ResolveString(-42012028) && title != null)
                visitor.ProcessOperator(title);
            visitor.BeginKey(ManifestStrings.ResolveString(-42059125));
            // A missing tag opens a block on the visitor before the descriptor is visited.
            if (GetTag() == null)
                visitor.BeginBlock();
            visitor.BeginKey(ManifestStrings.ResolveString(-42011999));
            TypedElement descriptor = GetDescriptor();
            if (descriptor != null)
            {
                // A descriptor with no reference ends the current block before it is visited. Both
                // calls depend on the visitor set above.
                if (descriptor.GetReference() == null && GetVisitor() != null)
                    GetVisitor().EndBlock();
                descriptor.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42011984));
            Element body = GetBody();
            if (body != null)
                body.Accept(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42012017));
            ContainerElement12 trailer = GetTrailer();
            if (trailer != null)
                trailer.Accept(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42070639));
            double? opacity = GetOpacity();
            // Lifted comparisons make a null opacity report nothing; values below 0 or above 1 are
            // reported with their text.
            if (opacity < 0d)
                visitor.ProcessOperator(opacity.ToString());
            if (opacity > 1d)
                visitor.ProcessOperator(opacity.ToString());
            visitor.BeginKey(ManifestStrings.ResolveString(-42073366));
            GetVisible();
            visitor.BeginKey(ManifestStrings.ResolveString(-42046231));
            IList<double> values = GetValues();
            if (values != null)
            {
                int count = values.Count;
                // The values array is expected to hold 12 entries, and another count is reported
                // as a size mismatch.
                if (count != 12)
                    visitor.SetSize(12, count);
                try
                {
                    // The visitor is attached to the cached Values element and detached in
                    // finally; no entry values are checked here.
                    Values.SetVisitor(GetVisitor());
                }
                finally
                {
                    Values.SetVisitor(null);
                }
            }
        }
        catch (Exception ex)
        {
            visitor.ReportError(this, ex);
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public string GetTitle()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetTitle(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }

    public string GetTag()
    {
        return GetNameValue(ManifestStrings.ResolveString(-42059125));
    }

    public void SetTag(string value)
    {
        SetNameValue(ManifestStrings.ResolveString(-42059125), value);
    }

    public double? GetOpacity()
    {
        return GetDoubleValue(ManifestStrings.ResolveString(-42070639));
    }

    public void SetOpacity(double? value)
    {
        SetDoubleValue(ManifestStrings.ResolveString(-42070639), value);
    }

    public bool? GetVisible()
    {
        return GetBoolValue(ManifestStrings.ResolveString(-42073366));
    }

    public void SetVisible(bool? value)
    {
        SetBoolValue(ManifestStrings.ResolveString(-42073366), value);
    }

    /// <summary>
    /// Clears all four cached children after the base reset, so the getters rebuild them from the
    /// dictionary.
    /// </summary>
    public override void ResetElements()
    {
        base.ResetElements();
        Descriptor = null;
        Body = null;
        Trailer = null;
        Values = null;
    }

    private static class DefaultsHolder
    {
        /// <summary>
        /// Static field shared by all instances; it starts null.
        /// </summary>
        public static Element.ElementFactory Default;
    }
}
