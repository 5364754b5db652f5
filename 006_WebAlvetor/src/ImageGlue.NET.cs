/// <summary>
/// Gathers several independent helpers used by the image and document code. A guard built on a
/// named operating-system semaphore counts how many holders share a path and tells the last one
/// when it releases. A regex locator turns a character match into a byte range. Other types map
/// colour-space kinds, cache configuration property collections, unpack a long into a kind and a
/// flag, and keep a queue of image states behind a cursor. One generic writer builds an XML shape,
/// with fill and stroke children, from a layout and formats geometry into a path string.
/// </summary>
internal struct SingleInstanceGuard {
    private System.Threading.Semaphore semaphore;
    private bool acquired;
    /// <summary>
    /// A null path returns at once and leaves the semaphore null, so a later Release returns true.
    /// The name joins a prefix, the file name and the path's hash. The file name is cut so that it
    /// plus 10 plus the hash digits stays within 260: a hash of "-123456789" gives a reserve of 20,
    /// so a 300-character file name is cut to 240.
    /// </summary>
    public void Acquire(string path) {
        if (path == null) {
            return;
        }
        // Hashes the full path, so two paths that share a file name still get different names,
        // unless their hashes collide.
        string name = GetStableHash(path).ToString();
        string fileName = System.IO.Path.GetFileName(path);
        int reserved = 10 + name.Length;
        if (fileName.Length + reserved > 260) {
            fileName = fileName.Substring(0, 260 - reserved);
        }
        name = ManifestStrings.ResolveString(-42345514) + fileName + name;
        try {
            // The initial count equals the maximum, so each holder lowers the shared count by one
            // and WaitOne returns without blocking until that very large count is used up.
            semaphore = new System.Threading.Semaphore(2147483391, 2147483391, name);
            acquired = semaphore.WaitOne();
        } catch (System.ComponentModel.Win32Exception ex) {
            // Only the one Win32 error code is tolerated; any other rethrows. When the constructor
            // throws, the semaphore stays null and Release reports this holder as the last.
            if (ex.ErrorCode != -2147467259) {
                throw;
            }
        } catch (System.UnauthorizedAccessException) {
        }
    }
    /// <summary>
    /// Returns true when no other holder remains. Release gives back the count from before the
    /// call, so adding one and getting the maximum means this was the only holder. With two
    /// holders, the first release sees max-2 and returns false; the second sees max-1 and returns
    /// true.
    /// </summary>
    public bool Release() {
        if (semaphore == null) {
            return true;
        }
        bool isLast = true;
        if (acquired) {
            if (semaphore.Release() + 1 != 2147483391) {
                isLast = false;
            }
            acquired = false;
        }
        // The handle is disposed and cleared on every path, so a second call finds a null
        // semaphore and returns true.
        semaphore.Dispose();
        semaphore = null;
        return isLast;
    }
    /// <summary>
    /// FNV-1a over UTF-16 code units. Each char is XORed into the hash, which is then multiplied by
    /// the FNV prime, and overflow wraps inside unchecked. The result is stable across runs, unlike
    /// string.GetHashCode.
    /// </summary>
    private static int GetStableHash(string text) {
        unchecked {
            int hash = (int)2166136261;
            foreach (char c in text) {
                hash = (hash ^ c) * 16777619;
            }
            return hash;
        }
    }
}
internal sealed partial class RegexByteRangeLocator : ByteRangeLocatorBase {
    private string replacement;
    private System.Collections.Generic.IEnumerable<System.Text.RegularExpressions.Regex> patterns;
    public RegexByteRangeLocator(System.Collections.Generic.IEnumerable<System.Text.RegularExpressions.Regex> patterns, string replacement) {
        this.patterns = patterns;
        this.replacement = replacement;
    }
    /// <summary>
    /// Patterns are tried in enumeration order and the first that matches decides the range. When
    /// none matches the method returns null.
    /// </summary>
    public OrderedChunk LocateByteRange(byte[] data, System.Text.Encoding encoding) {
        // The 1024 is passed to the decoder as a limit, so matches are looked for only in the text
        // it returns.
        string text = BytesDecoder.DecodeText(data, 1024, encoding);
        foreach (System.Text.RegularExpressions.Regex pattern in patterns) {
            System.Text.RegularExpressions.Match match = pattern.Match(text);
            if (match.Success) {
                // Takes the characters up to and including the first character of group 2. The
                // range therefore runs from the start of group 1 through that one character.
                char[] chars = text.ToCharArray(0, match.Groups[2].Index + 1);
                int start = encoding.GetByteCount(chars, 0, match.Groups[1].Index);
                // Character positions become byte offsets by counting the encoded bytes of the
                // chars before them. For example, in UTF-8 with group 1 at index 2, group 2 at
                // index 5 and one two-byte char at index 3, start is 2 and end is 2+5=7. The
                // replacement is encoded with the same encoding, or stays null.
                return new OrderedChunk(start, start + encoding.GetByteCount(chars, match.Groups[1].Index, match.Groups[2].Index + 1 - match.Groups[1].Index), replacement == null ? null : encoding.GetBytes(replacement));
            }
        }
        return null;
    }
}
internal sealed partial class ContentElement4 : GroupElement15 {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element element;
    public ContentElement4() {
    }
    /// <summary>
    /// Throws when Initialize rejects the atom and owner pair, so a constructed instance is always
    /// initialized.
    /// </summary>
    public ContentElement4(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) : this() {
        if (!Initialize(atom, owner)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public ContentElement4(IndirectObject source) : this() {
        if (!Initialize(source)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    /// <summary>
    /// Default leaves atom ownership as it is. Only the two explicit modes change it. The element
    /// joins the parent's document but is not added to the parent.
    /// </summary>
    public ContentElement4(WebAlvetor.IG.Elements.Element parent, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.TakeOwnership) {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.NoOwnership) {
            SetOwnsAtom(false);
        }
        AttachDocument(parent.GetDocument());
    }
    /// <summary>
    /// Appends this element's two keys after the base keys, so the base ones come first in the
    /// list.
    /// </summary>
    internal override void CollectKeys(System.Collections.Generic.List<string> keys) {
        base.CollectKeys(keys);
        keys.AddRange(new string[]{ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42018067)});
    }
    /// <summary>
    /// The base class is asked first and wins when it knows the key. Otherwise only the two local
    /// keys are Known, and any other key keeps the base result of None.
    /// </summary>
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != ElementFlags.None) {
            return kind;
        }
        if (key == ManifestStrings.ResolveString(-42045496) || key == ManifestStrings.ResolveString(-42018067)) {
            kind = ElementFlags.Known;
        }
        return kind;
    }
    /// <summary>
    /// Visitor errors are reported through ReportError and not rethrown. The finally block runs
    /// even when BeginElement declines, so EndElement and the visitor reset always follow a
    /// BeginElement call.
    /// </summary>
    public override void Accept(ContentVisitor visitor) {
        try {
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
            string kind = GetKind();
            // A missing kind opens a block. One particular kind value is skipped, and any other
            // non-null kind is passed to the visitor as an operator.
            if (kind == null) {
                visitor.BeginBlock();
            }
            if (kind != ManifestStrings.ResolveString(-42070255) && kind != null) {
                visitor.ProcessOperator(kind);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42018067));
            // The child is visited after the second key, so the visitor sees the key before the
            // child's contents.
            WebAlvetor.IG.Elements.Element child = GetChildElement();
            if (child != null) {
                child.Accept(visitor);
            }
        } catch (System.Exception ex) {
            visitor.ReportError(this, ex);
        } finally {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    /// <summary>
    /// Clears the cached child element along with the base state, so the next lookup rebuilds it.
    /// </summary>
    public override void ResetElements() {
        base.ResetElements();
        element = null;
    }
    private static class SharedStateHolder {
        public static WebAlvetor.IG.Elements.Element.ElementFactory sharedValue;
    }
}
internal sealed class ColorSpaceResolver {
    public ColorSpaceResolver() {
    }
    /// <summary>
    /// Reads the kind from the pix map and resolves it recursively.
    /// </summary>
    public static WebAlvetor.ImageGlue8.ColorSpace ResolveColorSpace(PixMap pixMap) {
        return ResolveColorSpace(pixMap, pixMap.ColorSpaceType);
    }
    /// <summary>
    /// Gray and CalGray map to Gray, DeviceRGB and CalRGB to RGB, and DeviceCMYK to CMYK. Any kind
    /// not listed falls back to RGB.
    /// </summary>
    private static WebAlvetor.ImageGlue8.ColorSpace ResolveColorSpace(PixMap pixMap, ColorSpaceKind kind) {
        switch (kind) {
        case ColorSpaceKind.DeviceGray:
        case ColorSpaceKind.CalGray:
            return WebAlvetor.ImageGlue8.ColorSpace.Gray;
        case ColorSpaceKind.DeviceRGB:
        case ColorSpaceKind.CalRGB:
            return WebAlvetor.ImageGlue8.ColorSpace.RGB;
        case ColorSpaceKind.DeviceCMYK:
            return WebAlvetor.ImageGlue8.ColorSpace.CMYK;
        case ColorSpaceKind.ICCBased:
            // An ICC-based space is resolved through the alternate space of its profile.
            return ResolveColorSpace(pixMap, pixMap.ColorSpace.IccProfile.AlternateColorSpace);
        case ColorSpaceKind.Indexed:
            // An indexed space is resolved through its base space, the entry at index 1 of the
            // colour-space array, which is parsed into a kind and resolved again.
            return ResolveColorSpace(pixMap, ColorSpaceConverter.ParseColorSpaceType(pixMap, pixMap.ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetChild(pixMap.ColorSpace.Content, 1))));
        default:
            return WebAlvetor.ImageGlue8.ColorSpace.RGB;
        }
    }
    /// <summary>
    /// Works like the pix-map overload but reads the ICC alternate from the converter. It has no
    /// Indexed case, so an indexed kind falls to the RGB default, as DeviceN does.
    /// </summary>
    public static WebAlvetor.ImageGlue8.ColorSpace ResolveColorSpace(ColorSpaceConverter converter, ColorSpaceKind kind) {
        switch (kind) {
        case ColorSpaceKind.DeviceGray:
        case ColorSpaceKind.CalGray:
            return WebAlvetor.ImageGlue8.ColorSpace.Gray;
        case ColorSpaceKind.DeviceRGB:
        case ColorSpaceKind.CalRGB:
            return WebAlvetor.ImageGlue8.ColorSpace.RGB;
        case ColorSpaceKind.DeviceCMYK:
            return WebAlvetor.ImageGlue8.ColorSpace.CMYK;
        case ColorSpaceKind.ICCBased:
            return ResolveColorSpace(converter, converter.IccProfile.AlternateColorSpace);
        case ColorSpaceKind.DeviceN:
        default:
            return WebAlvetor.ImageGlue8.ColorSpace.RGB;
        }
    }
}
internal sealed class SectionConfigElement : System.Configuration.ConfigurationElement {
    private static System.Configuration.ConfigurationPropertyCollection primaryProperties;
    private static System.Configuration.ConfigurationPropertyCollection secondaryProperties;
    private ConfigPropertyInfo info;
    public SectionConfigElement(ConfigPropertyInfo info, string name, string description) {
        this.info = info;
        SetName(name);
        SetDescription(description);
    }
    /// <summary>
    /// Two shared property sets are built at most once per process and then cached on the info
    /// object. Any other property set is not cached and comes from the base class on each call.
    /// </summary>
    protected override System.Configuration.ConfigurationPropertyCollection Properties {
        get {
            if (info.Properties == null) {
                if (info.Property == WebAlvetor.IG.ConfigSection.primaryProperty) {
                    if (primaryProperties == null) {
                        System.Configuration.ConfigurationPropertyCollection created = info.CreateProperties();
                        // The barrier keeps the fully built collection from being published before
                        // its contents, so another thread never sees a half-built one. Two threads
                        // may each build a collection, and the one stored last is kept.
                        System.Threading.Thread.MemoryBarrier();
                        primaryProperties = created;
                    }
                    return info.Properties = primaryProperties;
                }
                if (info.Property == WebAlvetor.IG.ConfigSection.secondaryProperty) {
                    if (secondaryProperties == null) {
                        System.Configuration.ConfigurationPropertyCollection created = info.CreateProperties();
                        System.Threading.Thread.MemoryBarrier();
                        secondaryProperties = created;
                    }
                    return info.Properties = secondaryProperties;
                }
                return base.Properties;
            }
            return info.Properties;
        }
    }
    /// <summary>
    /// The key and value property names come from the info object, so the same class can serve
    /// sections with different attribute names.
    /// </summary>
    public string GetName() {
        return (string)base[info.KeyPropertyName];
    }
    public void SetName(string value) {
        base[info.KeyPropertyName] = value;
    }
    public string GetDescription() {
        return (string)base[info.ValuePropertyName];
    }
    public void SetDescription(string value) {
        base[info.ValuePropertyName] = value;
    }
    /// <summary>
    /// The copy shares the same info object and therefore the same cached property collection.
    /// </summary>
    public SectionConfigElement Clone() {
        return new SectionConfigElement(info, GetName(), GetDescription());
    }
}
internal partial struct PackedValue {
    public ObjectKind2 Value;
    public bool HighFlag;
    /// <summary>
    /// The low 32 bits become the kind and bit 32 becomes the flag. Higher bits are ignored. For
    /// example, 4294967301 gives Value 5 and HighFlag true.
    /// </summary>
    public PackedValue(long packed) {
        Value = (ObjectKind2)(int)packed;
        HighFlag = (packed & 4294967296L) != 0L;
    }
}
internal sealed partial class PathXmlElement<T0, T1> : ElementWriter<T0, T1> where T0 : PdfImageSupport.ICodec<T0, T1>, new() {
    private ShapeLayout<T0, T1> layout;
    private string pathData;
    /// <summary>
    /// The layout takes the exporter's current transform and its inverse at construction, so later
    /// transform changes on the exporter do not reach this element. The digest is the source id in
    /// decimal.
    /// </summary>
    public PathXmlElement(PackageExporter<T0, T1> exporter, System.Xml.XmlDocument document, uint sourceId) {
        layout = new ShapeLayout<T0, T1>(exporter.CreateRegion(), exporter.GetDrawingContext().GetTransform(), exporter.GetDrawingContext().GetInverseTransform(), sourceId, exporter.GetResources());
        Store = exporter;
        Document = document;
        SetDigestFromUint(layout.GetSourceId());
    }
    /// <summary>
    /// Returns false without writing when there is no path data. It appends a group holding a
    /// shape, whose attributes are bounds, two mark flags, offset, identity and the path. Fill and
    /// stroke children are added only when the matching mark is present, and two fixed children
    /// always follow.
    /// </summary>
    public override bool LoadElement(System.Xml.XmlElement parent) {
        if (GetPathData() == null) {
            return false;
        }
        try {
            XmlBuilder builder = new XmlBuilder(null);
            System.Xml.XmlElement group = builder.CreateElement(Document, parent, builder.CreateSpec(ManifestStrings.ResolveString(-42242767), null, ManifestStrings.ResolveString(-42242814)));
            // The two mark flags use the same pair of strings, one when the mark is present and
            // the other when it is absent.
            System.Xml.XmlElement shape = builder.CreateElementWithAttributes(Document, group, builder.CreateSpec(ManifestStrings.ResolveString(-42242751), null, ManifestStrings.ResolveString(-42242733)), new XmlBuilder.XmlNodeSpec[]{builder.CreateSpec(ManifestStrings.ResolveString(-42281484), XmlBuilder2.FormatBounds(GetMarginLeft(), GetMarginTop(), GetMarginRight(), GetMarginBottom(), XmlBuilder2.ComputeOffset(layout.GetSourceId()))), builder.CreateSpec(ManifestStrings.ResolveString(-42242633), layout.HasLeadingMark() ? ManifestStrings.ResolveString(-42037642) : ManifestStrings.ResolveString(-42046399)), builder.CreateSpec(ManifestStrings.ResolveString(-42242688), layout.HasTrailingMark() ? ManifestStrings.ResolveString(-42037642) : ManifestStrings.ResolveString(-42046399)), builder.CreateSpec(ManifestStrings.ResolveString(-42242670), layout.FormatOffset(20, 20)), builder.CreateSpec(ManifestStrings.ResolveString(-42242590), layout.FormatIdentity(20, 20)), builder.CreateSpec(ManifestStrings.ResolveString(-42242576), GetPathData())});
            if (layout.HasLeadingMark()) {
                System.Xml.XmlElement fill = builder.CreateElementWithAttributes(Document, shape, builder.CreateSpec(ManifestStrings.ResolveString(-42242609), null, ManifestStrings.ResolveString(-42242733)), new XmlBuilder.XmlNodeSpec[]{builder.CreateSpec(ManifestStrings.ResolveString(-42242600), InvariantNumbers.FormatNumber(layout.GetSpacing()))});
                // A colour mark sets a colour attribute on the shape. Mark data gives the fill a
                // reference to a part writer, made of its part name and its part index.
                System.Nullable<Color32> leadingColor = layout.GetLeadingMark();
                if (leadingColor.HasValue) {
                    shape.SetAttributeNode(builder.CreateAttribute(Document, ManifestStrings.ResolveString(-42245590), string.Concat(ManifestStrings.ResolveString(-42046930), InvariantNumbers.FormatTriple(layout.GetLeadingMark().Value))));
                }
                if (layout.GetLeadingMarkData() != null) {
                    PartWriter<T0, T1> part = (PartWriter<T0, T1>)layout.GetLeadingMarkData();
                    fill.SetAttributeNode(builder.CreateAttribute(Document, ManifestStrings.ResolveString(-42281473), ManifestStrings.ResolveString(-42245574), part.PartName()));
                    fill.SetAttributeNode(builder.CreateAttribute(Document, ManifestStrings.ResolveString(-42294748), ManifestStrings.ResolveString(-42245520), string.Format(ManifestStrings.ResolveString(-42245470), part.PartIndex())));
                    fill.SetAttributeNode(builder.CreateAttribute(Document, ManifestStrings.ResolveString(-42245451), ManifestStrings.ResolveString(-42037642)));
                    fill.SetAttributeNode(builder.CreateAttribute(Document, ManifestStrings.ResolveString(-42043153), ManifestStrings.ResolveString(-42245497)));
                }
            }
            // The stroke child carries the line cap, line join and dash array from the outline.
            // The outline width, with a unit suffix, goes on the shape itself.
            if (layout.HasTrailingMark()) {
                System.Xml.XmlElement stroke = builder.CreateElementWithAttributes(Document, shape, builder.CreateSpec(ManifestStrings.ResolveString(-42245485), null, ManifestStrings.ResolveString(-42242733)), new XmlBuilder.XmlNodeSpec[]{builder.CreateSpec(ManifestStrings.ResolveString(-42245406), GetLineCap()), builder.CreateSpec(ManifestStrings.ResolveString(-42245390), InvariantNumbers.FormatNumber(layout.GetOutline().GetStartY())), builder.CreateSpec(ManifestStrings.ResolveString(-42245437), GetLineJoin()), builder.CreateSpec(ManifestStrings.ResolveString(-42245412), GetDashArray()), builder.CreateSpec(ManifestStrings.ResolveString(-42242600), InvariantNumbers.FormatNumber(layout.GetSpacing()))});
                shape.SetAttributeNode(builder.CreateAttribute(Document, ManifestStrings.ResolveString(-42245332), string.Concat(InvariantNumbers.FormatNumber(layout.GetOutlineWidth()), ManifestStrings.ResolveString(-42028233))));
                System.Nullable<Color32> trailingColor = layout.GetTrailingMark();
                if (trailingColor.HasValue) {
                    shape.SetAttributeNode(builder.CreateAttribute(Document, ManifestStrings.ResolveString(-42245325), string.Concat(ManifestStrings.ResolveString(-42046930), InvariantNumbers.FormatTriple(layout.GetTrailingMark().Value))));
                }
                if (layout.GetTrailingMarkData() != null) {
                    PartWriter<T0, T1> part = (PartWriter<T0, T1>)layout.GetTrailingMarkData();
                    stroke.SetAttributeNode(builder.CreateAttribute(Document, ManifestStrings.ResolveString(-42245375), ManifestStrings.ResolveString(-42245574), part.PartName()));
                    stroke.SetAttributeNode(builder.CreateAttribute(Document, ManifestStrings.ResolveString(-42294748), ManifestStrings.ResolveString(-42245520), string.Format(ManifestStrings.ResolveString(-42245348), part.PartIndex())));
                    stroke.SetAttributeNode(builder.CreateAttribute(Document, ManifestStrings.ResolveString(-42245451), ManifestStrings.ResolveString(-42037642)));
                    stroke.SetAttributeNode(builder.CreateAttribute(Document, ManifestStrings.ResolveString(-42043153), ManifestStrings.ResolveString(-42245497)));
                }
            }
            builder.CreateElementWithAttributes(Document, shape, builder.CreateSpec(ManifestStrings.ResolveString(-42245275), null, ManifestStrings.ResolveString(-42245260)), new XmlBuilder.XmlNodeSpec[]{builder.CreateSpec(ManifestStrings.ResolveString(-42245216), ManifestStrings.ResolveString(-42298223)), builder.CreateSpec(ManifestStrings.ResolveString(-42245198), ManifestStrings.ResolveString(-42298223))});
            builder.CreateElement(Document, shape, builder.CreateSpec(ManifestStrings.ResolveString(-42245236), null, ManifestStrings.ResolveString(-42245260)));
        } catch (System.Exception) {
            // Any exception while building turns into false. Nodes appended before the failure are
            // not removed.
            return false;
        }
        return true;
    }
    /// <summary>
    /// A null transform leaves the point as it is. Coordinates are rounded to whole numbers with
    /// Math.Round's default banker's rounding, so 2.5 becomes 2 and 3.5 becomes 4.
    /// </summary>
    private static string FormatPoint(AffineMatrix3 transform, PointD point) {
        if (transform != null) {
            point = transform.TransformPoint(point);
        }
        return InvariantNumbers.FormatNumber((int)System.Math.Round(point.X, 0)) + ManifestStrings.ResolveString(-42047742) + InvariantNumbers.FormatNumber((int)System.Math.Round(point.Y, 0));
    }
    /// <summary>
    /// Each figure starts with a move token and its start point. Each segment adds a line or curve
    /// token with its points, and each figure ends with a close token when it is flagged or a space
    /// otherwise. A final 'e' ends the whole path.
    /// </summary>
    public static string FormatPath<FactoryT, FigureT, SegmentT, LineSegmentT, PolyLineSegmentT, BezierSegmentT, PolyBezierSegmentT, QuadraticBezierSegmentT, PolyQuadraticBezierSegmentT, ArcSegmentT, FigureListT, SegmentListT, PointListT>(T1 geometry, AffineMatrix3 transform) where FactoryT : IGeometryAlgebra<T1, FigureT, SegmentT, LineSegmentT, PolyLineSegmentT, BezierSegmentT, PolyBezierSegmentT, QuadraticBezierSegmentT, PolyQuadraticBezierSegmentT, ArcSegmentT, FigureListT, SegmentListT, PointListT>, new() where FigureListT : System.Collections.Generic.IList<FigureT> where SegmentListT : System.Collections.Generic.IList<SegmentT> where PointListT : System.Collections.Generic.IList<PointD> {
        FactoryT factory = new FactoryT();
        System.Text.StringBuilder path = new System.Text.StringBuilder();
        FigureListT figures = factory.GetFirstList(geometry);
        foreach (FigureT figure in figures) {
            path.Append(ManifestStrings.ResolveString(-42245231)).Append(FormatPoint(transform, factory.GetPoint(figure)));
            SegmentListT segments = factory.GetRow(figures, figure);
            foreach (SegmentT segment in segments) {
                LineSegmentT line;
                BezierSegmentT bezier;
                PolyLineSegmentT polyLine;
                PolyBezierSegmentT polyBezier;
                // Only four segment types are supported, tested in this order. Any other segment
                // throws InvalidOperationException and stops the whole path.
                if (factory.TryGetSegment4(segment, out line)) {
                    path.Append(ManifestStrings.ResolveString(-42245138)).Append(FormatPoint(transform, factory.GetEndPoint22(line)));
                } else if (factory.TryGetSegment2(segment, out bezier)) {
                    path.Append(ManifestStrings.ResolveString(-42245148)).Append(FormatPoint(transform, factory.GetControlA22(bezier))).Append(' ').Append(FormatPoint(transform, factory.GetControlB22(bezier))).Append(' ').Append(FormatPoint(transform, factory.GetControlC(bezier)));
                } else if (factory.TryGetSegment5(segment, out polyLine)) {
                    // Each point of a polyline is written as its own line token.
                    foreach (PointD point in factory.Join22(segments, polyLine)) {
                        path.Append(ManifestStrings.ResolveString(-42245138)).Append(FormatPoint(transform, point));
                    }
                } else if (factory.TryGetSegment6(segment, out polyBezier)) {
                    PointListT points = factory.Join22(segments, polyBezier);
                    // Points are taken in groups of three, one curve per group, and one or two
                    // leftover points are dropped. Seven points give two curves and ignore the
                    // last point.
                    for (int index = 0; index + 3 <= points.Count; index += 3) {
                        path.Append(ManifestStrings.ResolveString(-42245148)).Append(FormatPoint(transform, points[index])).Append(' ').Append(FormatPoint(transform, points[index + 1])).Append(' ').Append(FormatPoint(transform, points[index + 2]));
                    }
                } else {
                    throw new System.InvalidOperationException(ManifestStrings.ResolveString(-42291588));
                }
            }
            if (factory.IsFlagged(figure)) {
                path.Append(ManifestStrings.ResolveString(-42245134));
            } else {
                path.Append(' ');
            }
        }
        path.Append('e');
        return path.ToString();
    }
    /// <summary>
    /// The name argument is not used. Every part writer is tied to this element and the given
    /// operation.
    /// </summary>
    private IDrawingContext CreatePartWriter(GeometryOperation operation, string name) {
        return new PartWriter<T0, T1>(this, operation);
    }
    public override string Serialize(NativeTextRun run, in ImageOutput.ExportOptions options) {
        // Flips the y axis against the page height, so y' = height - y. On a 792-high page, y =
        // 100 becomes 692.
        AffineMatrix3 transform = new AffineMatrix3(1d, 0d, 0d, -1d, 0d, Store.GetDrawingContext().GetPageHeight());
        return layout.Layout(run, transform, in options, new ElementRegistry.ElementFactory(CreatePartWriter));
    }
    /// <summary>
    /// An unknown cap style falls back to the same string as Flat.
    /// </summary>
    private string GetLineCap() {
        switch (layout.GetOutline().GetGradientType()) {
        case NativeTextRun.CapStyle.Square:
            return ManifestStrings.ResolveString(-42044276);
        case NativeTextRun.CapStyle.Flat:
            return ManifestStrings.ResolveString(-42044264);
        case NativeTextRun.CapStyle.Round:
            return ManifestStrings.ResolveString(-42044240);
        default:
            return ManifestStrings.ResolveString(-42044264);
        }
    }
    /// <summary>
    /// An unknown join falls back to the same string as Miter.
    /// </summary>
    private string GetLineJoin() {
        switch (layout.GetOutline().GetExtendFlags()) {
        case NativeTextRun.ExtendMode.Miter:
            return ManifestStrings.ResolveString(-42245176);
        case NativeTextRun.ExtendMode.Bevel:
            return ManifestStrings.ResolveString(-42044249);
        case NativeTextRun.ExtendMode.Round:
            return ManifestStrings.ResolveString(-42044240);
        default:
            return ManifestStrings.ResolveString(-42245176);
        }
    }
    /// <summary>
    /// An empty dash list returns one fixed string, and a positive domain start returns another
    /// before any dashes are formatted.
    /// </summary>
    private string GetDashArray() {
        ShadingData outline = layout.GetOutline();
        if (outline.GetCoefficients().Length == 0) {
            return ManifestStrings.ResolveString(-42245177);
        }
        System.Text.StringBuilder dashes = new System.Text.StringBuilder();
        if (outline.GetDomainStart() > 0d) {
            return ManifestStrings.ResolveString(-42245165);
        }
        for (int index = 0; index < outline.GetCoefficients().Length; index++) {
            // Each dash length is divided by the outline's StartX and rounded to a whole number.
            dashes.Append(InvariantNumbers.FormatNumber(System.Math.Round(outline.GetCoefficients()[index] / outline.GetStartX(), 0)));
            dashes.Append(' ');
        }
        // An odd dash count gets its first entry repeated. For example, [3,1,2] with StartX 1
        // gives "3 1 2 3".
        if (outline.GetCoefficients().Length % 2 != 0) {
            dashes.Append(InvariantNumbers.FormatNumber(System.Math.Round(outline.GetCoefficients()[0] / outline.GetStartX(), 0)));
        }
        return dashes.ToString();
    }
    public override string ToString() {
        return layout.ToString();
    }
    public override uint GetVersion() {
        return layout.GetSourceId();
    }
    /// <summary>
    /// All four margins are read from the layout's bounds.
    /// </summary>
    public override double GetMarginLeft() {
        return layout.GetBounds().Left;
    }
    public override double GetMarginTop() {
        return layout.GetBounds().Top;
    }
    public override double GetMarginRight() {
        return layout.GetBounds().Right;
    }
    public override double GetMarginBottom() {
        return layout.GetBounds().Bottom;
    }
}
internal sealed class FileEntryInfo {
    public string Name;
    public System.DateTime Modified;
    public string Label;
    public FileEntryInfo() {
    }
}
internal sealed class OperationQueue {
    public readonly IndirectObject Source;
    public readonly WebAlvetor.IG.Atoms.Atom RootAtom;
    /// <summary>
    /// The items before position have already been completed and released. Only the items from
    /// position on are still pending.
    /// </summary>
    private System.Collections.Generic.List<ImageState> pending;
    private int position;
    private bool started;
    private bool isSealed;
    private AtomSet activeSet;
    private AtomSet inactiveSet;
    private int kindMask;
    public OperationQueue(IndirectObject source) {
        Source = source;
        RootAtom = source.Content;
    }
    /// <summary>
    /// Releases only the items from the cursor on, because CompleteNext already released the
    /// earlier ones. It then empties the list and resets the cursor.
    /// </summary>
    public void DisposePending() {
        if (pending == null || pending.Count <= 0) {
            return;
        }
        for (int index = position; index < pending.Count; index++) {
            pending[index].ReleaseBounds();
        }
        pending.Clear();
        position = 0;
    }
    /// <summary>
    /// Returns the item at the cursor without advancing. It returns false when nothing was ever
    /// queued or all items are completed.
    /// </summary>
    public bool TryPeek(out ImageState state) {
        if (pending == null || position >= pending.Count) {
            state = null;
            return false;
        }
        state = pending[position];
        return true;
    }
    /// <summary>
    /// The first item creates the list and is added without a check. A later item that matches one
    /// already in the list is released and dropped instead of added.
    /// </summary>
    public void Enqueue(ImageState state) {
        if (pending == null) {
            pending = new System.Collections.Generic.List<ImageState>();
            pending.Add(state);
            return;
        }
        if (!pending.Exists(new System.Predicate<ImageState>(new ImageState.StateComparer(state).Matches))) {
            pending.Add(state);
            return;
        }
        state.ReleaseBounds();
    }
    /// <summary>
    /// Does not check bounds, so it must follow a TryPeek that returned true. Otherwise indexing
    /// past the end throws.
    /// </summary>
    public void CompleteNext() {
        pending[position].ReleaseBounds();
        position++;
    }
    public bool HasStarted() {
        return started;
    }
    public bool IsSealed() {
        return isSealed;
    }
    public AtomSet GetActiveSet() {
        return activeSet;
    }
    public AtomSet GetInactiveSet() {
        return inactiveSet;
    }
    /// <summary>
    /// The first call creates both sets. Later calls clear only the inactive set, and only when
    /// start is true. Once set, started is never reset.
    /// </summary>
    public void Prepare(bool start) {
        if (activeSet == null) {
            activeSet = new AtomSet();
            inactiveSet = new AtomSet();
        } else if (start) {
            inactiveSet.Clear();
        }
        if (start) {
            started = true;
        }
    }
    /// <summary>
    /// Runs once. It empties both sets but keeps the objects, so the getters still return non-null
    /// sets after the first Prepare.
    /// </summary>
    public void Seal() {
        if (isSealed) {
            return;
        }
        isSealed = true;
        if (activeSet != null) {
            activeSet.Clear();
            inactiveSet.Clear();
        }
    }
    private static bool IsValidKind(int index) {
        return index == 0 || index == 1 || index == 2;
    }
    /// <summary>
    /// Valid only when the first flag is set and the index is 0, 1 or 2.
    /// </summary>
    public static bool IsValidKind(FlaggedBase item) {
        return item.HasFirstFlag() && IsValidKind(item.Index);
    }
    /// <summary>
    /// Each index sets its own bit, so index 2 adds 4 to the mask. Bits are only ever added.
    /// </summary>
    public void MarkKind(FlaggedBase item) {
        kindMask |= 1 << item.Index;
    }
    public bool HasKind(int index) {
        return (kindMask & 1 << index) != 0;
    }
}
internal sealed class KeyValueParser {
    protected System.Collections.Generic.Dictionary<string, string> entries = new System.Collections.Generic.Dictionary<string, string>();
    /// <summary>
    /// Splits on ';' into pairs and each pair on ':'. Only pairs with exactly one colon are kept,
    /// and keys and values are trimmed. A repeated key keeps its last value. "a: 1; b:2;c" gives
    /// a=1 and b=2 and drops c.
    /// </summary>
    public KeyValueParser(string text) {
        foreach (string pair in text.Split(';', System.StringSplitOptions.None)) {
            string[] parts = pair.Trim().Split(':', System.StringSplitOptions.None);
            if (parts.Length == 2) {
                entries[parts[0].Trim()] = parts[1].Trim();
            }
        }
    }
    /// <summary>
    /// Returns null for a key that is not present. Keys match by exact case.
    /// </summary>
    public string GetValue(string key) {
        string value;
        entries.TryGetValue(key, out value);
        return value;
    }
    /// <summary>
    /// Returns the live dictionary, so changes made by the caller affect later lookups.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, string> GetEntries() {
        return entries;
    }
}
internal sealed class GuidIdentifier {
    public readonly System.Guid Id;
    private GuidIdentifier(System.Guid id) {
        Id = id;
    }
    /// <summary>
    /// Built once when the type is first used, by parsing a GUID from a resolved string.
    /// </summary>
    public static GuidIdentifier Default = new GuidIdentifier(new System.Guid(ManifestStrings.ResolveString(-42222832)));
}
internal sealed class CodePointRangeFactory : CharacterMapBase<CodePoint2, Pair<CodePoint2, CodePoint2>> {
    public CodePointRangeFactory() {
    }
    public override CodePoint2 MapChar(char c) {
        return new CodePoint2(c);
    }
    /// <summary>
    /// Only code points in the Basic Multilingual Plane count as known and can be turned back into
    /// a single char.
    /// </summary>
    public override bool IsKnown(CodePoint2 codePoint) {
        return CodePoint2.IsBmp(codePoint);
    }
    public override bool TryGetChar(CodePoint2 codePoint, out char c) {
        return CodePoint2.TryGetBmpChar(codePoint, out c);
    }
    public override CodePoint2 MapIndex(int value) {
        return new CodePoint2(value);
    }
    /// <summary>
    /// Builds one code point from a high and a low char.
    /// </summary>
    public override CodePoint2 MapRange(char high, char low) {
        return new CodePoint2(high, low);
    }
    /// <summary>
    /// The index of a code point is its numeric value.
    /// </summary>
    public override int IndexOf(CodePoint2 codePoint) {
        return codePoint.GetCodePoint();
    }
    /// <summary>
    /// All three overloads build the same start and end pair, converting chars or ints to code
    /// points first.
    /// </summary>
    public override Pair<CodePoint2, CodePoint2> MakePairKey(CodePoint2 first, CodePoint2 last) {
        return new Pair<CodePoint2, CodePoint2>(in first, in last);
    }
    public override Pair<CodePoint2, CodePoint2> MakePairKey(char first, char last) {
        CodePoint2 start = new CodePoint2(first);
        CodePoint2 end = new CodePoint2(last);
        return new Pair<CodePoint2, CodePoint2>(in start, in end);
    }
    public override Pair<CodePoint2, CodePoint2> MakePairKey(int first, int last) {
        CodePoint2 start = new CodePoint2(first);
        CodePoint2 end = new CodePoint2(last);
        return new Pair<CodePoint2, CodePoint2>(in start, in end);
    }
}
internal abstract class HashedNameBase {
    private string digest;
    protected HashedNameBase() {
    }
    /// <summary>
    /// Formats the number in invariant decimal, so 42 becomes "42".
    /// </summary>
    protected void SetDigestFromUint(uint value) {
        digest = InvariantNumbers.FormatNumber(value);
    }
    /// <summary>
    /// Hashes the ASCII bytes of ToString(). Under Encoding.ASCII, each char outside ASCII becomes
    /// '?' before hashing.
    /// </summary>
    protected void UpdateDigest() {
        digest = ComputeDigest(ToString());
    }
    protected static string ComputeDigest(string text) {
        return ToHex(HashUtil.ReadAllBytes(System.Text.Encoding.ASCII.GetBytes(text)));
    }
    protected static string ComputeDigest(byte[] data) {
        return ToHex(HashUtil.ReadAllBytes(data));
    }
    /// <summary>
    /// Appends one formatted piece per byte. The builder is sized for two characters per byte.
    /// </summary>
    private static string ToHex(byte[] bytes) {
        System.Text.StringBuilder hex = new System.Text.StringBuilder(bytes.Length * 2);
        foreach (byte value in bytes) {
            hex.Append(InvariantNumbers.FormatHexByte(value));
        }
        return hex.ToString();
    }
    public virtual string GetDigest() {
        return digest;
    }
    /// <summary>
    /// Rejects any value containing a particular substring with ArgumentException and leaves the
    /// old digest in place.
    /// </summary>
    protected virtual void SetDigest(string value) {
        if (value.Contains(ManifestStrings.ResolveString(-42056028))) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42294091));
        }
        digest = value;
    }
}
