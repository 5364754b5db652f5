/// <summary>
/// Holds several separate types. Three document-model elements (LayoutElement, TextBlock,
/// ListElement) accept only a dictionary atom, look up the flag for a property name, and write
/// their named entries in a fixed order through an ElementWriter. DoubleArrayPair and DoublePoint3
/// are small value holders, and ColorKey builds colour bindings over BoundValue. ToneCurveElement
/// parses factor, curve and limit attributes into a state object that can be duplicated and merged.
/// ImageRef wraps an ImageCore for property access and for check calls that throw IGException on a
/// non-empty message. NativeBytes forwards memory reads and writes, and ModuleConfigElement exposes
/// a module setting under a lock.
/// </summary>
internal sealed class LayoutElement : WebAlvetor.IG.Elements.Element {
    /// <summary>
    /// Ten cached child slots, typed as FormField. ClearChildren sets every one of them back to
    /// null after the base clear.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected FormField Header;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected FormField Footer;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected FormField Body;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected FormField Sidebar;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected FormField Navigation;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected FormField Banner;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected FormField Title;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected FormField Summary;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected FormField Links;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected FormField Notes;

    public LayoutElement() {
    }

    /// <summary>
    /// Construction fails with ArgumentException when IsCompatible rejects the atom and context
    /// pair. The object is already built by this() at that point, so the check only gates whether
    /// the caller gets it.
    /// </summary>
    public LayoutElement(WebAlvetor.IG.Atoms.Atom a, ParseContext b) : this() {
        if (!this.IsCompatible(a, b)) {
            throw new System.ArgumentException(StringTable.Get(1990498551));
        }
    }

    public LayoutElement(ParseContext a) : this() {
        if (!this.IsCompatible(a)) {
            throw new System.ArgumentException(StringTable.Get(1990500139));
        }
    }

    /// <summary>
    /// InitMode.Default leaves the indirect flag as the parameterless constructor set it, and
    /// Indirect or Direct force it on or off. The element then attaches to the source of a, so a
    /// must not be null, or GetSource throws NullReferenceException.
    /// </summary>
    public LayoutElement(WebAlvetor.IG.Elements.Element a, InitMode b = InitMode.Default) : this() {
        if (b == InitMode.Indirect) {
            this.SetIndirect(true);
        }

        if (b == InitMode.Direct) {
            this.SetIndirect(false);
        }

        this.Attach(a.GetSource());
    }

    /// <summary>
    /// The &amp;&amp; short-circuits, so the dictionary test runs only after the base check passes.
    /// That test looks at this element's own GetAtom result, not at the parameter.
    /// </summary>
    public sealed override bool IsCompatible(WebAlvetor.IG.Atoms.Atom a, ParseContext b) {
        return base.IsCompatible(a, b) && this.GetAtom() is AtomDictionary;
    }

    /// <summary>
    /// A non-None base result always wins. Otherwise the name's length picks the branch. Any name
    /// longer than two characters, or null, falls through and returns None.
    /// </summary>
    public sealed override ElementFlags ResolveFlags(string a) {
        ElementFlags b = base.ResolveFlags(a);
        if (b != ElementFlags.None) {
            return b;
        }

        if (a != null) {
            int e = a.Length;
            switch (e) {
                // A one-character name needs no table lookup. For example "E" returns Pdf12, while
                // "A" leaves None.
                case 1:
                    switch (a[0]) {
                        case 'D':
                        case 'E':
                        case 'U':
                        case 'X':
                            b = ElementFlags.Pdf12;
                            break;
                    }

                    break;
                case 2:
                    // The second character is a cheap filter before the full string compare. Each
                    // compared key is also one of the entry names WriteTo begins, and the first
                    // two resolve to Pdf12, the rest to Pdf15.
                    switch (a[1]) {
                        case 'o':
                            if (a == StringTable.Get(1990500048)) {
                                b = ElementFlags.Pdf12;
                            }

                            break;
                        case 'l':
                            if (a == StringTable.Get(1990500057)) {
                                b = ElementFlags.Pdf12;
                            }

                            break;
                        case 'O':
                            if (a == StringTable.Get(1990500066)) {
                                b = ElementFlags.Pdf15;
                            }

                            break;
                        case 'C':
                            if (a == StringTable.Get(1990500075)) {
                                b = ElementFlags.Pdf15;
                            }

                            break;
                        case 'V':
                            if (a == StringTable.Get(1990500092)) {
                                b = ElementFlags.Pdf15;
                            }

                            break;
                        case 'I':
                            if (a == StringTable.Get(1990514797)) {
                                b = ElementFlags.Pdf15;
                            }

                            break;
                    }

                    break;
            }
        }

        return b;
    }

    /// <summary>
    /// When Begin(this) returns false, the early return still runs the finally block, so
    /// SetWriter(null) and End(this) happen on every path. Any exception is passed to ReportError
    /// rather than rethrown.
    /// </summary>
    public sealed override void WriteTo(ElementWriter a) {
        try {
            if (!a.Begin(this)) {
                return;
            }

            // The base entries go first. The writer is set on this element only for the duration
            // of the named entries that follow.
            base.WriteTo(a);
            this.SetWriter(a);
            // Each entry name is begun even when its getter returns null. Only the value write is
            // skipped, so the entry order is the same on every call.
            a.Begin(StringTable.Get(1990514743));
            FormField b = this.GetHeader();
            if (b != null) {
                b.Write(a);
            }

            a.Begin(StringTable.Get(1990499589));
            FormField e = this.GetFooter();
            if (e != null) {
                e.Write(a);
            }

            a.Begin(StringTable.Get(1990499597));
            FormField g = this.GetBody();
            if (g != null) {
                g.Write(a);
            }

            a.Begin(StringTable.Get(1990499605));
            FormField i = this.GetSidebar();
            if (i != null) {
                i.Write(a);
            }

            a.Begin(StringTable.Get(1990500048));
            FormField m = this.GetNavigation();
            if (m != null) {
                m.Write(a);
            }

            a.Begin(StringTable.Get(1990500057));
            FormField p = this.GetBanner();
            if (p != null) {
                p.Write(a);
            }

            a.Begin(StringTable.Get(1990500066));
            FormField r = this.GetTitle();
            if (r != null) {
                r.Write(a);
            }

            a.Begin(StringTable.Get(1990500075));
            FormField s = this.GetSummary();
            if (s != null) {
                s.Write(a);
            }

            a.Begin(StringTable.Get(1990500092));
            FormField t = this.GetLinks();
            if (t != null) {
                t.Write(a);
            }

            a.Begin(StringTable.Get(1990514797));
            FormField v = this.GetNotes();
            if (v != null) {
                v.Write(a);
            }
        } catch (System.Exception x) {
            a.ReportError(this, x);
        } finally {
            this.SetWriter(null);
            a.End(this);
        }
    }

    public sealed override void ClearChildren() {
        base.ClearChildren();
        this.Header = null;
        this.Footer = null;
        this.Body = null;
        this.Sidebar = null;
        this.Navigation = null;
        this.Banner = null;
        this.Title = null;
        this.Summary = null;
        this.Links = null;
        this.Notes = null;
    }

    private static class SharedDescriptors {
        public static WebAlvetor.IG.Elements.Element.ElementDefault Descriptor;
    }
}

/// <summary>
/// Stores its text as a string property under one key and keeps two child element slots, Prefix and
/// Suffix, which ClearChildren resets.
/// </summary>
internal sealed class TextBlock : WebAlvetor.IG.Elements.Element {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element Prefix;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element Suffix;

    public TextBlock() {
    }

    public TextBlock(WebAlvetor.IG.Atoms.Atom a, ParseContext b) : this() {
        if (!this.IsCompatible(a, b)) {
            throw new System.ArgumentException(StringTable.Get(1990498551));
        }
    }

    public TextBlock(ParseContext a) : this() {
        if (!this.IsCompatible(a)) {
            throw new System.ArgumentException(StringTable.Get(1990500139));
        }
    }

    public TextBlock(WebAlvetor.IG.Elements.Element a, InitMode b = InitMode.Default) : this() {
        if (b == InitMode.Indirect) {
            this.SetIndirect(true);
        }

        if (b == InitMode.Direct) {
            this.SetIndirect(false);
        }

        this.Attach(a.GetSource());
    }

    public sealed override bool IsCompatible(WebAlvetor.IG.Atoms.Atom a, ParseContext b) {
        return base.IsCompatible(a, b) && this.GetAtom() is AtomDictionary;
    }

    /// <summary>
    /// Base flags take priority. Otherwise exactly three names map to Pdf10: the text key and the
    /// two child keys WriteTo begins.
    /// </summary>
    public sealed override ElementFlags ResolveFlags(string a) {
        ElementFlags b = base.ResolveFlags(a);
        if (b != ElementFlags.None) {
            return b;
        }

        if (a != null) {
            if (a == StringTable.Get(1990524616)) {
                b = ElementFlags.Pdf10;
            } else if (a == StringTable.Get(1990478016)) {
                b = ElementFlags.Pdf10;
            } else if (a == StringTable.Get(1990497683)) {
                b = ElementFlags.Pdf10;
            }
        }

        return b;
    }

    public sealed override void WriteTo(ElementWriter a) {
        try {
            if (!a.Begin(this)) {
                return;
            }

            base.WriteTo(a);
            this.SetWriter(a);
            // The text is written only when it is neither null nor equal to one fixed table value,
            // so that value is treated like an absent string.
            a.Begin(StringTable.Get(1990524616));
            string b = this.GetText();
            if (b != StringTable.Get(1990482629) && b != null) {
                a.WriteString(b);
            }

            a.Begin(StringTable.Get(1990478016));
            // Children write themselves through the same writer, nested inside the entry begun
            // just before.
            WebAlvetor.IG.Elements.Element e = this.GetPrefix();
            if (e != null) {
                e.WriteTo(a);
            }

            a.Begin(StringTable.Get(1990497683));
            WebAlvetor.IG.Elements.Element g = this.GetSuffix();
            if (g != null) {
                g.WriteTo(a);
            }
        } catch (System.Exception i) {
            a.ReportError(this, i);
        } finally {
            this.SetWriter(null);
            a.End(this);
        }
    }

    /// <summary>
    /// Reads and writes the same key that WriteTo begins first, so SetText changes what the next
    /// write emits.
    /// </summary>
    public string GetText() {
        return this.GetString(StringTable.Get(1990524616));
    }

    public void SetText(string a) {
        this.SetString(StringTable.Get(1990524616), a);
    }

    public sealed override void ClearChildren() {
        base.ClearChildren();
        this.Prefix = null;
        this.Suffix = null;
    }
}

/// <summary>
/// ListElement is marked indirect from its parameterless constructor onward. Every other
/// constructor chains to it, so only InitMode.Direct can turn that flag off.
/// </summary>
internal sealed class ListElement : FontElement {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> Items;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected CompositeElement3 Footer;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> Alternates;

    public ListElement() {
        this.SetIndirect(true);
    }

    public ListElement(WebAlvetor.IG.Atoms.Atom a, ParseContext b) : this() {
        if (!this.IsCompatible(a, b)) {
            throw new System.ArgumentException(StringTable.Get(1990498551));
        }
    }

    public ListElement(ParseContext a) : this() {
        if (!this.IsCompatible(a)) {
            throw new System.ArgumentException(StringTable.Get(1990500139));
        }
    }

    public ListElement(WebAlvetor.IG.Elements.Element a, InitMode b = InitMode.Default) : this() {
        if (b == InitMode.Indirect) {
            this.SetIndirect(true);
        }

        if (b == InitMode.Direct) {
            this.SetIndirect(false);
        }

        this.Attach(a.GetSource());
    }

    /// <summary>
    /// Appends the two names this type adds after the base names, keeping base-first order in the
    /// list.
    /// </summary>
    internal sealed override void CollectPropertyNames(System.Collections.Generic.List<string> a) {
        base.CollectPropertyNames(a);
        a.AddRange(new string[] { StringTable.Get(1990499613), StringTable.Get(1990478715) });
    }

    /// <summary>
    /// Base codes take priority. Of the five names tested, three give Pdf10, one gives Pdf16 and
    /// one gives Deprecated. Anything else stays None.
    /// </summary>
    public sealed override ElementFlags GetPropertyCode(string a) {
        ElementFlags b = base.GetPropertyCode(a);
        if (b != ElementFlags.None) {
            return b;
        }

        if (a != null) {
            if (a == StringTable.Get(1990499613)) {
                b = ElementFlags.Pdf10;
            } else if (a == StringTable.Get(1990478715)) {
                b = ElementFlags.Pdf10;
            } else if (a == StringTable.Get(1990497665)) {
                b = ElementFlags.Pdf10;
            } else if (a == StringTable.Get(1990496586)) {
                b = ElementFlags.Pdf16;
            } else if (a == StringTable.Get(1990478729)) {
                b = ElementFlags.Deprecated;
            }
        }

        return b;
    }

    public sealed override void Serialize(ElementWriter a) {
        try {
            if (!a.Begin(this)) {
                return;
            }

            base.Serialize(a);
            this.SetWriter(a);
            // The kind entry has three outcomes. Null writes an explicit null, one fixed table
            // value writes nothing, and any other string is written as-is.
            a.Begin(StringTable.Get(1990499613));
            string b = this.GetKind();
            if (b == null) {
                a.WriteNull();
            }

            if (b != StringTable.Get(1990483934) && b != null) {
                a.WriteString(b);
            }

            // Unlike Alternates, a missing Items array is written as an explicit null.
            a.Begin(StringTable.Get(1990478715));
            WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> e = this.GetItems();
            if (e == null) {
                a.WriteNull();
            }

            if (e != null) {
                // The count is read once before the loop. Null entries are skipped, and the array
                // holds this element's writer only while its children write, with finally clearing
                // it even if a child throws.
                int g = e.Count;
                try {
                    this.Items.SetWriter(this.GetWriter());
                    for (int i = 0; i < g; i++) {
                        WebAlvetor.IG.Elements.Element m = e[i];
                        if (m != null) {
                            m.WriteTo(a);
                        }
                    }
                } finally {
                    this.Items.SetWriter(null);
                }
            }

            a.Begin(StringTable.Get(1990497665));
            // The footer is written through its own WriteTo, nested inside the entry name just
            // begun.
            CompositeElement3 p = this.GetFooter();
            if (p != null) {
                p.WriteTo(a);
            }

            a.Begin(StringTable.Get(1990496586));
            this.GetText();
            a.Begin(StringTable.Get(1990478729));
            // A null Alternates array writes nothing at all after its entry name. A non-null one
            // is walked the same way as Items.
            WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> r = this.GetAlternates();
            if (r != null) {
                int t = r.Count;
                try {
                    this.Alternates.SetWriter(this.GetWriter());
                    for (int v = 0; v < t; v++) {
                        WebAlvetor.IG.Elements.Element x = r[v];
                        if (x != null) {
                            x.WriteTo(a);
                        }
                    }
                } finally {
                    this.Alternates.SetWriter(null);
                }
            }
        } catch (System.Exception y) {
            a.ReportError(this, y);
        } finally {
            this.SetWriter(null);
            a.End(this);
        }
    }

    /// <summary>
    /// Overrides the base text accessors so they use this element's own key, the one begun before
    /// Alternates in Serialize.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public sealed override string GetText() {
        return this.GetString(StringTable.Get(1990496586));
    }

    [System.Runtime.CompilerServices.SpecialName]
    public sealed override void SetText(string a) {
        this.SetString(StringTable.Get(1990496586), a);
    }

    /// <summary>
    /// Drops the three cached children after the base reset.
    /// </summary>
    public sealed override void Reset() {
        base.Reset();
        this.Items = null;
        this.Footer = null;
        this.Alternates = null;
    }

    private static class ListDescriptors {
        public static WebAlvetor.IG.Elements.Element.ElementDefault Descriptor;
    }
}

/// <summary>
/// Holds two parallel arrays of the same length, set by the constructor.
/// </summary>
internal sealed class DoubleArrayPair {
    public double[] Coefficients;

    public double[] Offsets;

    /// <summary>
    /// The default length of one gives Coefficients {1} and Offsets {0}.
    /// </summary>
    public DoubleArrayPair() : this(1) {
    }

    /// <summary>
    /// Only the first coefficient is set to 1. For example, a length of 3 gives Coefficients
    /// {1,0,0} and Offsets {0,0,0}, and a length of 0 gives two empty arrays.
    /// </summary>
    public DoubleArrayPair(int a) {
        this.Coefficients = new double[a];
        this.Offsets = new double[a];
        if (a > 0) {
            this.Coefficients[0] = 1;
        }
    }

    /// <summary>
    /// Any non-DoubleArrayPair object, including null, is unequal. Otherwise both arrays are
    /// compared element by element, coefficients first.
    /// </summary>
    public sealed override bool Equals(object a) {
        if (!(a is DoubleArrayPair)) {
            return false;
        }

        DoubleArrayPair b = (DoubleArrayPair)a;
        if (!ArrayEquality.ArraysEqual<double>(this.Coefficients, b.Coefficients)) {
            return false;
        }

        if (!ArrayEquality.ArraysEqual<double>(this.Offsets, b.Offsets)) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Folds both arrays into one accumulator starting at 0, in the same order Equals compares
    /// them.
    /// </summary>
    public sealed override int GetHashCode() {
        int a = 0;
        HashCombiner.Combine<double>(ref a, this.Coefficients);
        HashCombiner.Combine<double>(ref a, this.Offsets);
        return a;
    }
}

/// <summary>
/// A BoundValue that also carries a profile name. Every construction path sets ProfileName, and the
/// copy constructor keeps the source's name.
/// </summary>
internal sealed class ColorKey : BoundValue {
    public readonly string ProfileName;

    public ColorKey(ObjectReference a, KnownNames b, string e, string g) : base(a, b, e) {
        this.ProfileName = g;
    }

    private ColorKey(ObjectReference a, string b, string e) : base(a, b) {
        this.ProfileName = e;
    }

    private ColorKey(ColorKey a, ValueArgument[] b) : base(a, b) {
        this.ProfileName = a.ProfileName;
    }

    /// <summary>
    /// Static fields initialise in source order. The two Entry bindings use CreateEntry with the
    /// default reference and no profile name.
    /// </summary>
    public static readonly ExpressionBuilder BaseEntry = ColorKey.CreateEntry(BoundValue.GetDefaultReference(), Options2.Base, (string)null);

    public static readonly ExpressionBuilder AltEntry = ColorKey.CreateEntry(BoundValue.GetDefaultReference(), Options2.Alternate, (string)null);

    /// <summary>
    /// CreateDefaultEntry builds the same shape as CreateEntry with the default reference and a
    /// null profile, so these differ from the Entry fields only in which factory made them.
    /// </summary>
    public static readonly ExpressionBuilder BaseProfile = ColorKey.CreateDefaultEntry(Options2.Base);

    public static readonly ExpressionBuilder AltProfile = ColorKey.CreateDefaultEntry(Options2.Alternate);

    [System.Runtime.CompilerServices.SpecialName]
    public sealed override Mode GetKind() {
        return Mode.Color;
    }

    /// <summary>
    /// Every ColorKey built here uses the same fixed name from the table. Only the reference, the
    /// option and the profile vary.
    /// </summary>
    public static ExpressionBuilder CreateEntry(ObjectReference a, Options2 b, string e) {
        return new BoundValue.Binding(new ColorKey(a, StringTable.Get(1990515385), e), b);
    }

    public static ExpressionBuilder CreateDefaultEntry(Options2 a) {
        return new BoundValue.Binding(new ColorKey(BoundValue.GetDefaultReference(), StringTable.Get(1990515385), (string)null), a);
    }
}

/// <summary>
/// A drawing element whose settings live in a ToneCurveState held by the base as State. The
/// accessors cast that state back to ToneCurveState.
/// </summary>
internal sealed class ToneCurveElement : ElementBase2 {
    /// <summary>
    /// AutoRead is turned off, and attributes are then read once, explicitly, in the constructor.
    /// </summary>
    public ToneCurveElement(DocumentContext2 a) : base(a, new ToneCurveElement.ToneCurveState()) {
        this.AutoRead = false;
        this.ReadAttributes();
    }

    /// <summary>
    /// Sets factor and curve directly without reading attributes. Limit keeps the -1 that the state
    /// constructor sets.
    /// </summary>
    public ToneCurveElement(double a, ColorParser b, DocumentContext2 e) : base(e, new ToneCurveElement.ToneCurveState()) {
        ToneCurveElement.ToneCurveState g = (ToneCurveElement.ToneCurveState)this.State;
        g.Factor = a;
        g.Curve = b;
    }

    public ColorParser GetCurve() {
        return ((ToneCurveElement.ToneCurveState)this.State).Curve;
    }

    public double GetLimit() {
        return ((ToneCurveElement.ToneCurveState)this.State).Limit;
    }

    public double GetFactor() {
        return ((ToneCurveElement.ToneCurveState)this.State).Factor;
    }

    /// <summary>
    /// MemberwiseClone is a shallow copy, so the clone would share State with this element.
    /// Duplicating the state first keeps the new factor from changing the original.
    /// </summary>
    public ToneCurveElement WithFactor(double a) {
        ToneCurveElement e = (ToneCurveElement)this.MemberwiseClone();
        ToneCurveElement.ToneCurveState b = (ToneCurveElement.ToneCurveState)this.State.Duplicate();
        e.State = b;
        b.Factor = a;
        return e;
    }

    public sealed override void ReadAttributes() {
        base.ReadAttributes();
        ToneCurveElement.ToneCurveState a = (ToneCurveElement.ToneCurveState)this.State;
        // A factor containing the marker text has the marker removed and the number divided by
        // 100. For example, "50" plus the marker gives 0.5, while a plain "0.5" is parsed as
        // given.
        string b = this.ResolveAttribute(StringTable.Get(1990520565), LookupFlags.ToneFactor);
        if (b != null) {
            if (b.IndexOf(StringTable.Get(1990286328), System.StringComparison.Ordinal) >= 0) {
                a.Factor = PointParser.ParseDouble(b.Replace(StringTable.Get(1990286328), string.Empty)) / 100;
            } else {
                a.Factor = PointParser.ParseDouble(b);
            }
        }

        // The curve is always rebuilt, using a fixed default text when the attribute is absent.
        string e = this.ResolveAttribute(StringTable.Get(1990286068), LookupFlags.ToneColor);
        a.Curve = new ColorParser(this, null, e ?? StringTable.Get(1990286080), StringTable.Get(1990286068));
        // The limit is set only when present, so a fresh state keeps -1.
        string g = this.ResolveAttribute(StringTable.Get(1990286960), LookupFlags.ToneLimit);
        if (g != null) {
            a.Limit = PointParser.ParsePercent(g);
        }
    }

    /// <summary>
    /// Merging has three outcomes per setting. If the lookup fails, the value is inherited from the
    /// cursor b. If the lookup finds null, Factor becomes 0, Limit becomes -1 and Curve uses the
    /// default text. Otherwise the value is parsed as in ReadAttributes. b must be a
    /// ToneCurveState, or the cast throws InvalidCastException.
    /// </summary>
    protected sealed override void MergeAttributes(ParseContext2 a, ElementBase2.Cursor b) {
        base.MergeAttributes(a, b);
        ToneCurveElement.ToneCurveState e = (ToneCurveElement.ToneCurveState)this.State;
        ToneCurveElement.ToneCurveState g = (ToneCurveElement.ToneCurveState)b;
        string i;
        if (!a.TryLookup(StringTable.Get(1990520565), LookupFlags.ToneFactor, out i)) {
            e.Factor = g.Factor;
        } else if (i == null) {
            e.Factor = 0;
        } else if (i.IndexOf(StringTable.Get(1990286328), System.StringComparison.Ordinal) >= 0) {
            e.Factor = PointParser.ParseDouble(i.Replace(StringTable.Get(1990286328), string.Empty)) / 100;
        } else {
            e.Factor = PointParser.ParseDouble(i);
        }

        string m, p;
        if (!a.TryLookup(StringTable.Get(1990286068), LookupFlags.ToneColor, out p)) {
            e.Curve = g.Curve;
        } else {
            e.Curve = new ColorParser(this, a, p ?? StringTable.Get(1990286080), StringTable.Get(1990286068));
        }

        // This early return is on the inherit path for Limit, which is the last setting handled.
        if (!a.TryLookup(StringTable.Get(1990286960), LookupFlags.ToneLimit, out m)) {
            e.Limit = g.Limit;
            return;
        }

        e.Limit = m == null ? -1 : PointParser.ParsePercent(m);
    }

    public sealed override void Apply(ContentStreamWriter a, PageState b, DrawArgs e) {
    }

    /// <summary>
    /// Per-element settings. -1 is the limit a new state starts with, and MergeAttributes also uses
    /// it for a null lookup.
    /// </summary>
    public sealed class ToneCurveState : ElementBase2.Cursor {
        public ColorParser Curve;

        public double Limit;

        public double Factor;

        public ToneCurveState() {
            this.Limit = -1;
        }

        /// <summary>
        /// Returns a fresh state with default values, not a copy of this one.
        /// </summary>
        public sealed override ElementBase2.Cursor CreateNew() {
            return new ToneCurveElement.ToneCurveState();
        }
    }
}

/// <summary>
/// LayoutKind.Auto lets the runtime choose the field layout, so this struct should not be passed to
/// native code that expects X then Y.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct DoublePoint3 {
    public double X;

    public double Y;

    public DoublePoint3(double a, double b) {
        this.X = a;
        this.Y = b;
    }
}

/// <summary>
/// A value wrapper around one ImageCore. Copies of the struct share that core, so setters act on
/// the same image.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct ImageRef : ISyncTarget, IHandleReleaser {
    private ImageCore core;

    internal ImageRef(ElementContextKey a) : this(new ImageCore(a)) {
    }

    internal ImageRef(ImageCore a) {
        this.core = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsAttached() {
        return this.core.IsAttached();
    }

    public ElementContextKey GetRawHandle() {
        return this.core.GetHandle();
    }

    public ImageCore GetCore() {
        return this.core;
    }

    /// <summary>
    /// Boxed ImageRef values compare through ==, which is equality of the wrapped core. This
    /// matches GetHashCode, which also uses the core.
    /// </summary>
    public override bool Equals(object a) {
        return a is ImageRef && this == (ImageRef)a;
    }

    public override int GetHashCode() {
        return this.core.GetHashCode();
    }

    public static bool operator ==(ImageRef a, ImageRef b) {
        return a.core == b.core;
    }

    public static bool operator !=(ImageRef a, ImageRef b) {
        return a.core != b.core;
    }

    public void Synchronize() {
        this.core.Synchronize();
    }

    /// <summary>
    /// The handle is copied first. If the copy is detached and its kind differs from the
    /// original's, the copy is synchronized and then InvalidCastException is thrown. Otherwise the
    /// copy is wrapped in a new ImageRef.
    /// </summary>
    public ImageRef Duplicate() {
        ElementContextKey a = this.GetRawHandle();
        ElementContextKey b = a.Copy();
        if (!b.IsAttached() && b.GetInfo().Kind != a.GetInfo().Kind) {
            b.Synchronize();
            throw new System.InvalidCastException();
        }

        return new ImageRef(b);
    }

    public int GetWidth() {
        return this.core.GetWidth();
    }

    public int GetHeight() {
        return this.core.GetHeight();
    }

    /// <summary>
    /// Integer properties are read at index 0 with the given key.
    /// </summary>
    public int GetResolutionX() {
        return this.core.GetInt(PropertyKeys.ResolutionX, 0);
    }

    public int GetResolutionY() {
        return this.core.GetInt(PropertyKeys.ResolutionY, 0);
    }

    public int GetRowCount() {
        return this.core.GetInt(PropertyKeys.RowCount, 0);
    }

    public int GetColumnCount() {
        return this.core.GetInt(PropertyKeys.ColumnCount, 0);
    }

    public int GetFrameCount() {
        return this.core.GetInt(PropertyKeys.FrameCount, 0);
    }

    public int GetPageIndex() {
        return this.core.GetInt(PropertyKeys.PageIndex, 0);
    }

    public void SetPageIndex(int a) {
        this.core.SetInt(PropertyKeys.PageIndex, 0, a);
    }

    public bool IsInterlaced() {
        return this.core.GetBool(PropertyKeys.Interlaced, 0);
    }

    public void SetInterlaced(bool a) {
        this.core.SetBool(PropertyKeys.Interlaced, 0, a);
    }

    public bool IsLocked() {
        return this.core.GetBool(PropertyKeys.Locked, 0);
    }

    /// <summary>
    /// The double is scaled by 65535 and rounded half up. For example, 0.5 gives 32768 and 1 gives
    /// 65535. At or above 32768.49998474098, the scaled value plus 0.5 reaches int.MaxValue, so it
    /// is clamped to int.MaxValue instead of being cast.
    /// </summary>
    public bool HasLowThreshold(double a) {
        return this.core.GetBool(PropertyKeys.LowThreshold, a >= 32768.49998474098 ? int.MaxValue : (int)((a * 65535) + 0.5));
    }

    public bool HasHighThreshold(double a) {
        return this.core.GetBool(PropertyKeys.HighThreshold, a >= 32768.49998474098 ? int.MaxValue : (int)((a * 65535) + 0.5));
    }

    /// <summary>
    /// Convert.ToInt32 rounds half to even, so 2.5 becomes 2 and 3.5 becomes 4. A value outside the
    /// int range throws OverflowException.
    /// </summary>
    public void SetQuality(double a) {
        this.core.SetInt(PropertyKeys.Quality, 0, System.Convert.ToInt32(a));
    }

    public void SetLabel(string a) {
        this.core.SetString(PropertyKeys.Label, 0, a);
    }

    public void ResetMode() {
        this.core.SetInt(PropertyKeys.ResetMode, 0, 0);
    }

    /// <summary>
    /// The callback receives the width, the command text and null. A null or empty reply means
    /// success, and any other reply is thrown as an IGException carrying that text.
    /// </summary>
    public void CheckResult(CallbackDelegates a, string b) {
        string e = a.Invoke(this.GetWidth(), b, null);
        if (!string.IsNullOrEmpty(e)) {
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(e);
        }
    }

    /// <summary>
    /// Numbers use invariant formatting so the text does not vary with the culture. The callback's
    /// reply is not checked here, and the result comes from core.Succeeded afterwards.
    /// </summary>
    public bool ValidateRange(CallbackDelegates a, int b, int e) {
        System.IFormatProvider g = System.Globalization.NumberFormatInfo.InvariantInfo;
        string i = StringTable.Get(1990197301) + b.ToString(g) + StringTable.Get(1990522412) + e.ToString(g);
        a.Invoke(this.GetWidth(), i, null);
        return this.core.Succeeded();
    }

    public void CheckValid(CallbackDelegates a) {
        this.CheckResult(a, StringTable.Get(1990197319));
    }

    /// <summary>
    /// A locked image throws before the callback is invoked. The flag is appended as one of two
    /// fixed table values.
    /// </summary>
    public void CheckFlag(CallbackDelegates a, bool b) {
        if (this.IsLocked()) {
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.Get(1990197333));
        }

        string e = StringTable.Get(1990197381) + (b ? StringTable.Get(1990500549) : StringTable.Get(1990523847));
        this.CheckResult(a, e);
    }

    public void CheckIndex(CallbackDelegates a, int b) {
        string e = StringTable.Get(1990197398) + b.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
        this.CheckResult(a, e);
    }

    /// <summary>
    /// The three integers are appended in order, then the flag, each separated by the same table
    /// value.
    /// </summary>
    public void CheckRect(CallbackDelegates a, int b, int e, int g, bool i) {
        System.IFormatProvider m = System.Globalization.NumberFormatInfo.InvariantInfo;
        string p = StringTable.Get(1990197414) + b.ToString(m) + StringTable.Get(1990522412) + e.ToString(m) + StringTable.Get(1990522412) + g.ToString(m) + StringTable.Get(1990522412) + (i ? StringTable.Get(1990500549) : StringTable.Get(1990523847));
        this.CheckResult(a, p);
    }

    /// <summary>
    /// The string argument b goes last in the text, after the integer and the flag, even though it
    /// comes second in the parameter list.
    /// </summary>
    public void CheckEntry(CallbackDelegates a, string b, int e, bool g) {
        System.IFormatProvider i = System.Globalization.NumberFormatInfo.InvariantInfo;
        string m = StringTable.Get(1990197428) + e.ToString(i) + StringTable.Get(1990522412) + (g ? StringTable.Get(1990500549) : StringTable.Get(1990523847)) + StringTable.Get(1990522412) + b.ToString(i);
        this.CheckResult(a, m);
    }

    /// <summary>
    /// For example, b {1,2} and e {3} append "[1,2][3]" after the prefix. Empty arrays give "[]".
    /// </summary>
    public void CheckPairs(CallbackDelegates a, int[] b, int[] e) {
        System.IFormatProvider g = System.Globalization.NumberFormatInfo.InvariantInfo;
        System.Text.StringBuilder i = new System.Text.StringBuilder(StringTable.Get(1990197440));
        i.Append('[');
        for (int m = 0; m < b.Length; m++) {
            if (m != 0) {
                i.Append(',');
            }

            i.Append(b[m].ToString(g));
        }

        i.Append(']');
        i.Append('[');
        for (int p = 0; p < e.Length; p++) {
            if (p != 0) {
                i.Append(',');
            }

            i.Append(e[p].ToString(g));
        }

        i.Append(']');
        this.CheckResult(a, i.ToString());
    }

    /// <summary>
    /// Runs a core operation that returns a message. A null or empty message means success, and any
    /// other message is thrown as an IGException.
    /// </summary>
    public void CheckCode(int a) {
        string b = this.core.Run(PropertyKeys.Code, a);
        if (!string.IsNullOrEmpty(b)) {
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(b);
        }
    }

    public void CheckLast() {
        string a = this.core.Run(PropertyKeys.Last, 0);
        if (!string.IsNullOrEmpty(a)) {
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(a);
        }
    }

    public void CheckIndexed(int a) {
        string b = this.core.Run(PropertyKeys.Indexed, a);
        if (!string.IsNullOrEmpty(b)) {
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(b);
        }
    }

    public void CheckState() {
        string a = this.core.Run(PropertyKeys.State, 0);
        if (!string.IsNullOrEmpty(a)) {
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(a);
        }
    }

    /// <summary>
    /// These four differ only in the fixed command text passed to CheckResult.
    /// </summary>
    public void CheckSource(CallbackDelegates a) {
        this.CheckResult(a, StringTable.Get(1990197463));
    }

    public void CheckTarget(CallbackDelegates a) {
        this.CheckResult(a, StringTable.Get(1990197478));
    }

    public void CheckDestination(CallbackDelegates a) {
        this.CheckResult(a, StringTable.Get(1990197494));
    }

    public void CheckBuffer(CallbackDelegates a) {
        this.CheckResult(a, StringTable.Get(1990197498));
    }
}

/// <summary>
/// Each method forwards its arguments unchanged to NativeMemory, adding no checks of its own.
/// </summary>
internal static class NativeBytes {
    public static byte ReadByte(nint a) {
        return NativeMemory.ReadByte(a);
    }

    public static byte ReadByteAt(nint a, int b) {
        return NativeMemory.ReadByte(a, b);
    }

    public static int ReadInt32(nint a, int b) {
        return NativeMemory.ReadInt32(a, b);
    }

    public static long ReadInt64(nint a, int b) {
        return NativeMemory.ReadInt64(a, b);
    }

    public static void WriteByte(nint a, int b, byte e) {
        NativeMemory.WriteByte(a, b, e);
    }

    public static void WriteInt16(nint a, int b, short e) {
        NativeMemory.WriteInt16(a, b, e);
    }

    /// <summary>
    /// The parameter order mirrors the copy direction, array then pointer or pointer then array,
    /// and that order picks the NativeMemory.Copy overload.
    /// </summary>
    public static void CopyToNative(byte[] a, int b, nint e, int g) {
        NativeMemory.Copy(a, b, e, g);
    }

    public static void CopyFromNative(nint a, byte[] b, int e, int g) {
        NativeMemory.Copy(a, b, e, g);
    }
}

/// <summary>
/// The two PixMaps are fixed at construction and have no setters. Context is a public field that
/// callers assign separately.
/// </summary>
internal sealed class ChannelPair {
    private PixMap first;

    private PixMap second;

    public ParseContext Context;

    public ChannelPair(PixMap a, PixMap b) {
        this.first = a;
        this.second = b;
    }

    public PixMap First() {
        return this.first;
    }

    public PixMap Second() {
        return this.second;
    }
}

/// <summary>
/// syncRoot is initialised before the constructor body runs, so the constructor's lock can use it.
/// </summary>
internal sealed class ModuleConfigElement : System.Configuration.ConfigurationElement, System.ICloneable {
    private object syncRoot = new object();

    public ModuleConfigElement(ReadModule a) {
        lock (this.syncRoot) {
            this.ModuleType = a;
        }
    }

    /// <summary>
    /// The key property is derived, not stored. ModuleType is cast to XImageLoadOptions.ModuleType
    /// and its enum name is returned, or a numeric string if the value matches no defined member.
    /// </summary>
    [System.Configuration.ConfigurationProperty("Name", IsRequired = true, IsKey = true)]
    public string ModuleName {
        get {
            lock (this.syncRoot) {
                WebAlvetor.ImageGlue7.XImageLoadOptions.ModuleType moduleType = (WebAlvetor.ImageGlue7.XImageLoadOptions.ModuleType)this.ModuleType;
                return moduleType.ToString();
            }
        }
    }

    [System.Configuration.ConfigurationProperty("ModuleType")]
    public ReadModule ModuleType {
        get {
            lock (this.syncRoot) {
                return (ReadModule)base[StringTable.Get(1990431313)];
            }
        }

        set {
            lock (this.syncRoot) {
                base[StringTable.Get(1990431313)] = value;
            }
        }
    }

    /// <summary>
    /// Only ModuleType is carried into the clone.
    /// </summary>
    public object Clone() {
        return new ModuleConfigElement(this.ModuleType);
    }
}
