/*
 * Defines element types that map named entries to child values and write them through an
 * ElementWriter, plus a dispatch proxy, a grid cell value type and a binding annotation. Each
 * element type follows the same shape. Constructors run an attach check and throw
 * ArgumentException on failure. Name lookups ask the base class first and only classify names the
 * base leaves as None. Each write method hands the element to the writer, then for every entry
 * sends the key name before handling its value, routes any exception to the writer and always runs
 * cleanup in finally. ProxyInvoker forwards every interface call to its Channel and reuses
 * per-method state while the same method is called repeatedly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;

internal sealed partial class ShapeStyleElement : TextElement7 {
    /// <summary>
    /// Fill through Tag hold typed child elements for this element's entries; Release clears all
    /// eight after the base release has run.
    /// </summary>
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    protected RectangleElement Fill;
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Values;
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.DictElement<ElementGroup6> Entries;
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    protected NamedElementList Outline;
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<double> ExtraValues;
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    protected AnnotationElement Shadow;
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    protected BorderElement Frame;
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    protected ElementGroup6 Tag;

    /// <summary>
    /// Every other constructor chains through this(), so each instance starts with algc(true)
    /// before any further setup.
    /// </summary>
    public ShapeStyleElement() {
        algc(true);
    }

    /// <summary>
    /// Throws when __nd9102399f31803ef01d79549 rejects the atom and parent, so an instance built
    /// this way has always passed that check.
    /// </summary>
    public ShapeStyleElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext parent) : this() {
        if (!__nd9102399f31803ef01d79549(atom, parent))
            throw new ArgumentException(StringTable.adwg(1990498551));
    }

    public ShapeStyleElement(ParseContext parent) : this() {
        if (!__nd9102399f31803ef01d79549(parent))
            throw new ArgumentException(StringTable.adwg(1990500139));
    }

    /// <summary>
    /// this() has already called algc(true), so None keeps it, Clone repeats it and Touch overrides
    /// it; with Touch the order is algc(true), algc(false), then model.algm() goes to
    /// __ne206b58d82add01ce440cdd3.
    /// </summary>
    public ShapeStyleElement(WebAlvetor.IG.Elements.Element model, InitMode flags = InitMode.None) : this() {
        if (flags == InitMode.Clone) algc(true);
        if (flags == InitMode.Touch) algc(false);
        __ne206b58d82add01ce440cdd3(model.algm());
    }

    /// <summary>
    /// The base names are added first, then the twelve entry names this class writes, in the same
    /// order Visit handles them.
    /// </summary>
    internal override void CollectNames(List<string> result) {
        base.CollectNames(result);
        result.AddRange(new string[] { StringTable.adwg(1990524616), StringTable.adwg(1990499613), StringTable.adwg(1990487697), StringTable.adwg(1990480324), StringTable.adwg(1990472819), StringTable.adwg(1990472844), StringTable.adwg(1990482910), StringTable.adwg(1990473252), StringTable.adwg(1990473268), StringTable.adwg(1990473275), StringTable.adwg(1990496810), StringTable.adwg(1990524530) });
    }

    /// <summary>
    /// A non-None answer from the base always wins. Only names the base leaves as None are checked
    /// here: the first eleven collected names resolve to Known, the last collected name and one
    /// further name resolve to Linked, and anything else stays None.
    /// </summary>
    public override ElementFlags ResolveKey(string name) {
        ElementFlags R = base.ResolveKey(name);
        if (R != ElementFlags.None) return R;
        if (name == StringTable.adwg(1990524616) ||
            name == StringTable.adwg(1990499613) ||
            name == StringTable.adwg(1990487697) ||
            name == StringTable.adwg(1990480324) ||
            name == StringTable.adwg(1990472819) ||
            name == StringTable.adwg(1990472844) ||
            name == StringTable.adwg(1990482910) ||
            name == StringTable.adwg(1990473252) ||
            name == StringTable.adwg(1990473268) ||
            name == StringTable.adwg(1990473275) ||
            name == StringTable.adwg(1990496810)) {
            R = ElementFlags.Known;
        }
        else if (name == StringTable.adwg(1990524530) ||
                 name == StringTable.adwg(1990473288)) {
            R = ElementFlags.Linked;
        }

        return R;
    }

    /// <summary>
    /// If the writer refuses this element the method returns early, but finally still runs, so
    /// algk(null) and __nc727bfa483894b81e42e2a03 follow every entry into Visit, including the
    /// early return.
    /// </summary>
    public override void Visit(ElementWriter V) {
        try {
            if (!V.__n44b977c5a62e178b77d1971d((WebAlvetor.IG.Elements.Element)this)) return;
            base.Visit(V);
            // algk holds the writer only for the length of this write; finally resets it to null.
            algk(V);

            // Each entry follows one pattern: the key name goes to the writer first, then a null
            // value gets __n939bf9a9f8b22deef6899a7c and a non-null value is passed on unless it
            // equals that entry's table string.
            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
            string label = GetLabel();
            if (label == null) V.__n939bf9a9f8b22deef6899a7c();
            // A label equal to the table string makes no further writer call, and null makes only
            // the call on the line above.
            if (label != StringTable.adwg(1990498619) && label != null) V.__nb37deacc37298ade0c624e89(label);

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
            string label2 = GetLabel2();
            if (label2 == null) V.__n939bf9a9f8b22deef6899a7c();
            if (label2 != StringTable.adwg(1990482088) && label2 != null) V.__nb37deacc37298ade0c624e89(label2);

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487697));
            GetDescription();

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480324));
            RectangleElement fill = GetFill();
            // A missing fill is reported through the null call; a present one writes itself into
            // the same writer.
            if (fill == null) V.__n939bf9a9f8b22deef6899a7c();
            if (fill != null) fill.WriteTo(V);

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990472819));
            IList<double> values = GetValues();
            if (values == null) V.__n939bf9a9f8b22deef6899a7c();
            if (values != null) {
                int count = values.Count;
                // The expected count of 6 and the actual count go to the writer together, so a
                // list of 4 values gives (6, 4); processing continues after the call.
                if (count != 6) V.__n5db584360d07c81a5d3b3759(6, count);
                try {
                    // Values is pointed at algj() only while the list is read, and finally sets it
                    // back to null even if reading throws.
                    Values.algk(algj());
                    for (int i = 0; i < count; i++)
                        _ = values[i];
                }
                finally {
                    Values.algk(null);
                }
            }

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990472844));
            WebAlvetor.IG.Elements.DictElement<ElementGroup6> entries = GetEntries();
            // A null dictionary makes no writer call beyond its key, unlike the entries above, and
            // null values inside it are skipped.
            if (entries != null) {
                using (var enumerator = entries.ales()) {
                    while (enumerator.MoveNext()) {
                        KeyValuePair<string, ElementGroup6> entry = enumerator.Current;
                        if (entry.Value != null)
                            entry.Value.WriteTo(V);
                    }
                }
            }

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990482910));
            NamedElementList outline = GetOutline();
            // Same null and write pattern as the fill, applied to the outline list.
            if (outline == null) V.__n939bf9a9f8b22deef6899a7c();
            if (outline != null) outline.WriteTo(V);

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473252));
            int? width = GetWidth();
            if (!width.HasValue) V.__n939bf9a9f8b22deef6899a7c();

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473268));
            int? height = GetHeight();
            if (!height.HasValue) V.__n939bf9a9f8b22deef6899a7c();

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473275));
            IList<double> extraValues = GetExtraValues();
            if (extraValues == null) V.__n939bf9a9f8b22deef6899a7c();
            if (extraValues != null) {
                // ExtraValues gets no count check, so a list of any length, including zero, is
                // accepted.
                int count = extraValues.Count;
                try {
                    ExtraValues.algk(algj());
                    for (int i = 0; i < count; i++)
                        _ = extraValues[i];
                }
                finally {
                    ExtraValues.algk(null);
                }
            }

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496810));
            AnnotationElement shadow = GetShadow();
            if (shadow != null) {
                // The shadow is locked before it is saved. When it has no algn() and algj() is
                // available, __ne3881a5bc3975940b2d1c5f9 runs on algj() first; the tag below uses
                // the same step.
                shadow.SetLocked(true);
                if (shadow.algn() == null && algj() != null)
                    algj().__ne3881a5bc3975940b2d1c5f9();
                shadow.Save(V);
            }

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524530));
            BorderElement frame = GetFrame();
            // A null frame makes no writer call beyond its key.
            if (frame != null) frame.__nb9b449f3254bc431ac4e9941(V);

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473288));
            ElementGroup6 tag = GetTag();
            if (tag != null) {
                if (tag.algn() == null && algj() != null)
                    algj().__ne3881a5bc3975940b2d1c5f9();
                tag.WriteTo(V);
            }
        }
        catch (Exception ec) {
            // Any exception from the writes goes to the writer together with this element instead
            // of propagating. Entries not yet reached are skipped, but the finally block still
            // runs.
            V.__n5af374e949600c2c55db5594(this, ec);
        }
        finally {
            algk(null);
            V.__nc727bfa483894b81e42e2a03(this);
        }
    }

    public string GetLabel2() {
        return alhb(StringTable.adwg(1990499613));
    }

    public void SetLabel2(string value) {
        alhc(StringTable.adwg(1990499613), value);
    }

    public string GetDescription() {
        return alhb(StringTable.adwg(1990487697));
    }

    public void SetDescription(string value) {
        alhc(StringTable.adwg(1990487697), value);
    }

    public int? GetWidth() {
        return alhd(StringTable.adwg(1990473252));
    }

    public void SetWidth(int? value) {
        alhe(StringTable.adwg(1990473252), value);
    }

    public int? GetHeight() {
        return alhd(StringTable.adwg(1990473268));
    }

    public void SetHeight(int? value) {
        alhe(StringTable.adwg(1990473268), value);
    }

    public override void Release() {
        // The base release runs first, then all eight child fields are cleared.
        base.Release();
        Fill = null;
        Values = null;
        Entries = null;
        Outline = null;
        ExtraValues = null;
        Shadow = null;
        Frame = null;
        Tag = null;
    }

    private static class SchemaHolder {
        public static WebAlvetor.IG.Elements.Element.ElementDefault Schema;
    }
}

internal sealed partial class ShapePairElement : WebAlvetor.IG.Elements.Element {
    /// <summary>
    /// First and Second are cleared by __n9ef522829c44334a86576c8e after the base version runs.
    /// </summary>
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    protected TextElement4 First;
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    protected TextElement4 Second;

    public ShapePairElement() {
    }

    public ShapePairElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext parent) : this() {
        if (!__nd9102399f31803ef01d79549(atom, parent))
            throw new ArgumentException(StringTable.adwg(1990498551));
    }

    public ShapePairElement(ParseContext parent) : this() {
        if (!__nd9102399f31803ef01d79549(parent))
            throw new ArgumentException(StringTable.adwg(1990500139));
    }

    public ShapePairElement(WebAlvetor.IG.Elements.Element model, InitMode flags = InitMode.None) : this() {
        if (flags == InitMode.Clone) algc(true);
        if (flags == InitMode.Touch) algc(false);
        __ne206b58d82add01ce440cdd3(model.algm());
    }

    public override bool __nd9102399f31803ef01d79549(WebAlvetor.IG.Atoms.Atom A, ParseContext parent) {
        // The atom is accepted only if the base check passes and algo() is an AtomDictionary. The
        // atom constructor throws when either fails.
        return base.__nd9102399f31803ef01d79549(A, parent) && algo() is AtomDictionary;
    }

    /// <summary>
    /// Only names the base leaves as None are checked here, and just two of them resolve to Known.
    /// </summary>
    public override ElementFlags __n97198a6b218792c4cc6bddab(string name) {
        ElementFlags R = base.__n97198a6b218792c4cc6bddab(name);
        if (R != ElementFlags.None) return R;
        if (name == StringTable.adwg(1990515635) ||
            name == StringTable.adwg(1990514743)) {
            R = ElementFlags.Known;
        }

        return R;
    }

    /// <summary>
    /// The framing matches ShapeStyleElement.Visit. Both children are written through
    /// WriteLinkDictionary, and a missing child makes no call beyond its key.
    /// </summary>
    public override void __nb9b449f3254bc431ac4e9941(ElementWriter V) {
        try {
            if (!V.__n44b977c5a62e178b77d1971d((WebAlvetor.IG.Elements.Element)this)) return;
            base.__nb9b449f3254bc431ac4e9941(V);
            algk(V);

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990515635));
            TextElement4 first = GetFirst();
            if (first != null) first.WriteLinkDictionary(V);

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990514743));
            TextElement4 second = GetSecond();
            if (second != null) second.WriteLinkDictionary(V);
        }
        catch (Exception ec) {
            V.__n5af374e949600c2c55db5594(this, ec);
        }
        finally {
            algk(null);
            V.__nc727bfa483894b81e42e2a03(this);
        }
    }

    public override void __n9ef522829c44334a86576c8e() {
        base.__n9ef522829c44334a86576c8e();
        First = null;
        Second = null;
    }

    private static class SchemaHolder {
        public static WebAlvetor.IG.Elements.Element.ElementDefault Schema;
    }
}

internal sealed partial class BorderStyleElement : TextElement4 {
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    protected DualTextElement Border;

    public BorderStyleElement() {
    }

    public BorderStyleElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext parent) : this() {
        if (!__nd9102399f31803ef01d79549(atom, parent))
            throw new ArgumentException(StringTable.adwg(1990498551));
    }

    public BorderStyleElement(ParseContext parent) : this() {
        if (!__nd9102399f31803ef01d79549(parent))
            throw new ArgumentException(StringTable.adwg(1990500139));
    }

    public BorderStyleElement(WebAlvetor.IG.Elements.Element model, InitMode flags = InitMode.None) : this() {
        if (flags == InitMode.Clone) algc(true);
        if (flags == InitMode.Touch) algc(false);
        __ne206b58d82add01ce440cdd3(model.algm());
    }

    /// <summary>
    /// Adds two keys after the base keys. LookupLinkFlags recognises these plus one more name, and
    /// each gets Known only when the base returns None.
    /// </summary>
    internal override void AddLinkKeys(List<string> result) {
        base.AddLinkKeys(result);
        result.AddRange(new string[] { StringTable.adwg(1990524646), StringTable.adwg(1990515627) });
    }

    public override ElementFlags LookupLinkFlags(string name) {
        ElementFlags R = base.LookupLinkFlags(name);
        if (R != ElementFlags.None) return R;
        if (name == StringTable.adwg(1990524616) ||
            name == StringTable.adwg(1990524646) ||
            name == StringTable.adwg(1990515627)) {
            R = ElementFlags.Known;
        }

        return R;
    }

    public override void WriteLinkDictionary(ElementWriter V) {
        try {
            if (!V.__n44b977c5a62e178b77d1971d((WebAlvetor.IG.Elements.Element)this)) return;
            base.WriteLinkDictionary(V);
            algk(V);

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
            // Text gets no null call, unlike kind and border. It is skipped when null or equal to
            // its table string.
            string text = GetText();
            if (text != StringTable.adwg(1990478076) && text != null) V.__nb37deacc37298ade0c624e89(text);

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524646));
            string kind = GetKind();
            if (kind == null) V.__n939bf9a9f8b22deef6899a7c();
            // Kind is skipped when it equals the same table string used as the border entry's key
            // on the next step.
            if (kind != StringTable.adwg(1990515627) && kind != null) V.__nb37deacc37298ade0c624e89(kind);

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990515627));
            DualTextElement border = GetBorder();
            if (border == null) V.__n939bf9a9f8b22deef6899a7c();
            if (border != null) border.WriteTo(V);
        }
        catch (Exception ec) {
            V.__n5af374e949600c2c55db5594(this, ec);
        }
        finally {
            algk(null);
            V.__nc727bfa483894b81e42e2a03(this);
        }
    }

    public override void ClearState() {
        // The base state is cleared first, then the Border child.
        base.ClearState();
        Border = null;
    }
}

internal sealed partial class MarkerElement : FormField {
    /// <summary>
    /// Pattern, Brush and Target are the child elements written after Kind; Reset clears all three.
    /// </summary>
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    protected CompositeElement2 Pattern;
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    protected FormFieldBase Brush;
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element Target;

    public MarkerElement() {
    }

    public MarkerElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext parent) : this() {
        if (!__nd9102399f31803ef01d79549(atom, parent))
            throw new ArgumentException(StringTable.adwg(1990498551));
    }

    public MarkerElement(ParseContext parent) : this() {
        if (!__nd9102399f31803ef01d79549(parent))
            throw new ArgumentException(StringTable.adwg(1990500139));
    }

    public MarkerElement(WebAlvetor.IG.Elements.Element model, InitMode flags = InitMode.None) : this() {
        if (flags == InitMode.Clone) algc(true);
        if (flags == InitMode.Touch) algc(false);
        __ne206b58d82add01ce440cdd3(model.algm());
    }

    /// <summary>
    /// Five keys are added after the base keys, matching the five entries Write handles.
    /// </summary>
    internal override void AddKeys(List<string> result) {
        base.AddKeys(result);
        result.AddRange(new string[] { StringTable.adwg(1990524646), StringTable.adwg(1990515619), StringTable.adwg(1990484492), StringTable.adwg(1990481373), StringTable.adwg(1990478787) });
    }

    public override ElementFlags GetNodeType(string name) {
        ElementFlags R = base.GetNodeType(name);
        if (R != ElementFlags.None) return R;
        if (name == StringTable.adwg(1990524646) ||
            name == StringTable.adwg(1990515619) ||
            name == StringTable.adwg(1990484492) ||
            name == StringTable.adwg(1990481373) ||
            name == StringTable.adwg(1990478787)) {
            R = ElementFlags.Known;
        }

        return R;
    }

    public override void Write(ElementWriter V) {
        try {
            if (!V.__n44b977c5a62e178b77d1971d((WebAlvetor.IG.Elements.Element)this)) return;
            base.Write(V);
            algk(V);

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524646));
            // A null kind gets the null call; a kind equal to its table string is not passed on.
            string kind = GetKind();
            if (kind == null) V.__n939bf9a9f8b22deef6899a7c();
            if (kind != StringTable.adwg(1990499945) && kind != null) V.__nb37deacc37298ade0c624e89(kind);

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990515619));
            CompositeElement2 pattern = GetPattern();
            if (pattern != null) pattern.WriteTo(V);

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484492));
            FormFieldBase brush = GetBrush();
            if (brush != null) {
                // The brush gets the same precondition as the shadow above: with no algn() and an
                // available algj(), __ne3881a5bc3975940b2d1c5f9 runs before Serialize.
                if (brush.algn() == null && algj() != null)
                    algj().__ne3881a5bc3975940b2d1c5f9();
                brush.Serialize(V);
            }

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990481373));
            // Comparisons on int? are false for null, so a null level writes nothing. Levels 0 to
            // 4 also write nothing, while -1 or 7 are written as the strings "-1" and "7".
            int? level = Level();
            if (level < 0) V.__nb37deacc37298ade0c624e89(level.ToString());
            if (level > 4) V.__nb37deacc37298ade0c624e89(level.ToString());

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990478787));
            WebAlvetor.IG.Elements.Element target = GetTarget();
            if (target != null && target.algo() is TextAtom textAtom)
                _ = textAtom.amxf;
            // A present target writes itself through __nb9b449f3254bc431ac4e9941; a missing one
            // makes no call beyond its key.
            if (target != null) target.__nb9b449f3254bc431ac4e9941(V);
        }
        catch (Exception ec) {
            V.__n5af374e949600c2c55db5594(this, ec);
        }
        finally {
            algk(null);
            V.__nc727bfa483894b81e42e2a03(this);
        }
    }

    public int? Level() {
        // Level reads the same entry name that Write announces, through alhd; SetLevel stores
        // through alhe.
        return alhd(StringTable.adwg(1990481373));
    }

    public void SetLevel(int? value) {
        alhe(StringTable.adwg(1990481373), value);
    }

    public override void Reset() {
        // The base reset runs first, then the three child fields are cleared.
        base.Reset();
        Pattern = null;
        Brush = null;
        Target = null;
    }

    private static class SchemaHolder {
        public static WebAlvetor.IG.Elements.Element.ElementDefault Schema;
    }
}

internal sealed partial class TextStyleElement : WebAlvetor.IG.Elements.Element {
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    protected DualTextElement Font;

    public TextStyleElement() {
    }

    public TextStyleElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext parent) : this() {
        if (!__nd9102399f31803ef01d79549(atom, parent))
            throw new ArgumentException(StringTable.adwg(1990498551));
    }

    public TextStyleElement(ParseContext parent) : this() {
        if (!__nd9102399f31803ef01d79549(parent))
            throw new ArgumentException(StringTable.adwg(1990500139));
    }

    public TextStyleElement(WebAlvetor.IG.Elements.Element model, InitMode flags = InitMode.None) : this() {
        if (flags == InitMode.Clone) algc(true);
        if (flags == InitMode.Touch) algc(false);
        __ne206b58d82add01ce440cdd3(model.algm());
    }

    public override bool __nd9102399f31803ef01d79549(WebAlvetor.IG.Atoms.Atom A, ParseContext parent) {
        // The base check must pass and algo() must be an AtomDictionary, the same rule
        // ShapePairElement uses.
        return base.__nd9102399f31803ef01d79549(A, parent) && algo() is AtomDictionary;
    }

    internal override void __ndc62295d014af4af8e78db15(List<string> result) {
        base.__ndc62295d014af4af8e78db15(result);
        // Two keys are added, while __n97198a6b218792c4cc6bddab also recognises a third name as
        // Known when the base returns None.
        result.AddRange(new string[] { StringTable.adwg(1990524646), StringTable.adwg(1990515627) });
    }

    public override ElementFlags __n97198a6b218792c4cc6bddab(string name) {
        ElementFlags R = base.__n97198a6b218792c4cc6bddab(name);
        if (R != ElementFlags.None) return R;
        if (name == StringTable.adwg(1990524616) ||
            name == StringTable.adwg(1990524646) ||
            name == StringTable.adwg(1990515627)) {
            R = ElementFlags.Known;
        }

        return R;
    }

    public override void __nb9b449f3254bc431ac4e9941(ElementWriter V) {
        try {
            if (!V.__n44b977c5a62e178b77d1971d((WebAlvetor.IG.Elements.Element)this)) return;
            base.__nb9b449f3254bc431ac4e9941(V);
            algk(V);

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
            string caption = Caption();
            // A caption that is null or equal to its table string makes no value call, and null
            // gets no separate null call either.
            if (caption != StringTable.adwg(1990482046) && caption != null) V.__nb37deacc37298ade0c624e89(caption);

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524646));
            string mode = Mode();
            if (mode == null) V.__n939bf9a9f8b22deef6899a7c();
            // Mode is skipped when it matches any of three table strings. A null mode gets only
            // the null call.
            if (mode != StringTable.adwg(1990499439) && mode != StringTable.adwg(1990499796) && mode != StringTable.adwg(1990515627) && mode != null)
                V.__nb37deacc37298ade0c624e89(mode);

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990515627));
            DualTextElement font = GetFont();
            // A present font writes itself; a missing one makes no call beyond its key.
            if (font != null) font.WriteTo(V);
        }
        catch (Exception ec) {
            V.__n5af374e949600c2c55db5594(this, ec);
        }
        finally {
            algk(null);
            V.__nc727bfa483894b81e42e2a03(this);
        }
    }

    public string Caption() {
        // Caption and Mode read and store through alhb and alhc under the same entry names Write
        // announces.
        return alhb(StringTable.adwg(1990524616));
    }

    public void SetCaption(string value) {
        alhc(StringTable.adwg(1990524616), value);
    }

    public string Mode() {
        return alhb(StringTable.adwg(1990524646));
    }

    public void SetMode(string value) {
        alhc(StringTable.adwg(1990524646), value);
    }

    public override void __n9ef522829c44334a86576c8e() {
        // The base version runs first, then Font is cleared.
        base.__n9ef522829c44334a86576c8e();
        Font = null;
    }
}

internal sealed class NoteElement : PlainElement {
    public NoteElement() {
    }

    public NoteElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext parent) : this() {
        // The atom constructor checks with CanAttach, while the parent constructor uses
        // __nd9102399f31803ef01d79549.
        if (!CanAttach(atom, parent))
            throw new ArgumentException(StringTable.adwg(1990498551));
    }

    public NoteElement(ParseContext parent) : this() {
        if (!__nd9102399f31803ef01d79549(parent))
            throw new ArgumentException(StringTable.adwg(1990500139));
    }

    public NoteElement(WebAlvetor.IG.Elements.Element model, InitMode flags = InitMode.None) : this() {
        if (flags == InitMode.Clone) algc(true);
        if (flags == InitMode.Touch) algc(false);
        __ne206b58d82add01ce440cdd3(model.algm());
    }

    /// <summary>
    /// Two names resolve to Known, and only when the base returns None.
    /// </summary>
    public override ElementFlags __n97198a6b218792c4cc6bddab(string name) {
        ElementFlags R = base.__n97198a6b218792c4cc6bddab(name);
        if (R != ElementFlags.None) return R;
        if (name == StringTable.adwg(1990524616) ||
            name == StringTable.adwg(1990487697)) {
            R = ElementFlags.Known;
        }

        return R;
    }

    public override void __nb9b449f3254bc431ac4e9941(ElementWriter V) {
        try {
            if (!V.__n44b977c5a62e178b77d1971d((WebAlvetor.IG.Elements.Element)this)) return;
            base.__nb9b449f3254bc431ac4e9941(V);
            algk(V);

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
            string text = Text();
            // Text is skipped when null or equal to its table string, with no separate null call.
            if (text != StringTable.adwg(1990487716) && text != null) V.__nb37deacc37298ade0c624e89(text);

            V.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487697));
            Language();
        }
        catch (Exception ec) {
            V.__n5af374e949600c2c55db5594(this, ec);
        }
        finally {
            algk(null);
            V.__nc727bfa483894b81e42e2a03(this);
        }
    }

    public string Text() {
        // Text and Language read and store under the entry names Write announces.
        return alhb(StringTable.adwg(1990524616));
    }

    public void SetText(string value) {
        alhc(StringTable.adwg(1990524616), value);
    }

    public string Language() {
        return alhb(StringTable.adwg(1990487697));
    }

    public void SetLanguage(string value) {
        alhc(StringTable.adwg(1990487697), value);
    }

    public override void ClearState() {
        base.ClearState();
    }
}

/// <summary>
/// Every call on the generated interface proxy arrives at Invoke, which forwards the method, its
/// arguments and Target to Channel.
/// </summary>
internal class ProxyInvoker : DispatchProxy {
    /// <summary>
    /// Both Create methods set Channel; Invoke and UpdateMethod depend on it being set.
    /// </summary>
    internal DisposableContext Channel;
    internal object Target;
    /// <summary>
    /// lastMethod and methodState cache the channel's state for the most recently invoked method.
    /// </summary>
    private MethodBase lastMethod;
    private aku methodState;

    public ProxyInvoker() {
    }

    public static ProxyInvoker Create<TInterface>(DisposableContext channel) {
        // DispatchProxy.Create returns an object that implements TInterface and derives from
        // ProxyInvoker, which is why the cast holds.
        ProxyInvoker proxy = (ProxyInvoker)(object)DispatchProxy.Create<TInterface, ProxyInvoker>();
        proxy.Channel = channel;
        return proxy;
    }

    public static ProxyInvoker Create(Type interfaceType, DisposableContext channel) {
        // For interface types known only at run time: finds a public static parameterless method
        // of DispatchProxy by name, closes it over interfaceType and ProxyInvoker, then invokes it
        // with no arguments.
        ProxyInvoker proxy = (ProxyInvoker)typeof(DispatchProxy)
            .GetMethod(StringTable.adwg(1990470514), BindingFlags.Static | BindingFlags.Public, null, Type.EmptyTypes, null)
            .MakeGenericMethod(interfaceType, typeof(ProxyInvoker))
            .Invoke(null, null);
        proxy.Channel = channel;
        return proxy;
    }

    public static DispatchProxy Unwrap(object value) {
        // The cast throws InvalidCastException for any object that is not a ProxyInvoker; null
        // passes through as null.
        return (ProxyInvoker)value;
    }

    public object AsProxyObject() {
        return this;
    }

    protected override object Invoke(MethodInfo method, object[] parameters) {
        // The state is refreshed before forwarding, so the channel always receives state built for
        // this exact method.
        UpdateMethod(method);
        int status;
        return Channel.__nada43c66e22d6d8f7645b203(methodState, Target, method, parameters, out status);
    }

    public void UpdateMethod(MethodBase method) {
        // The cached state is passed back only when the same method is called again. For calls A,
        // A, B, A, the second A gets A's state, while B and the last A start from null.
        methodState = Channel.__n0f848dd923c73f3c4ba230d6(method == lastMethod ? methodState : null, Target, method, true);
        lastMethod = method;
    }
}

/// <summary>
/// Auto layout lets the runtime choose field order, which suits a struct that is never passed to
/// unmanaged code here.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct GridCell : IEquatable<GridCell> {
    public int Row;
    public int Column;

    public GridCell(int row, int column) {
        Row = row;
        Column = column;
    }

    /// <summary>
    /// Equals(object) and GetHashCode fall back to ValueType's field-based versions. The typed
    /// Equals and both operators compare Row and Column directly, so (1,2) equals (1,2) but not
    /// (2,1).
    /// </summary>
    public override bool Equals(object obj) { return base.Equals(obj); }

    public override int GetHashCode() { return base.GetHashCode(); }

    public bool Equals(GridCell other) {
        return Row.Equals(other.Row) && Column.Equals(other.Column);
    }

    public static bool operator ==(GridCell a, GridCell b) {
        return a.Row == b.Row && a.Column == b.Column;
    }

    public static bool operator !=(GridCell a, GridCell b) {
        return a.Row != b.Row || a.Column != b.Column;
    }
}

/// <summary>
/// An Annotation3 whose aee state holds a rectangle and two child references.
/// </summary>
internal sealed class StyleBinding : Annotation3 {
    private aee state;

    public StyleBinding(Document3 document, Rectangle2 bounds, ChildItem first, ChildItem second)
        : base(document, StringTable.adwg(1990331637)) {
        // The state must be set before the GetState calls below. The bounds become an atom through
        // AtomList.jxz and then a RectangleElement parsed with this binding as context, and
        // first.anqn and second.anqn go to sqo and mfj.
        SetState(new aee(GetAtomState().algq()));
        GetState().spw(new RectangleElement((WebAlvetor.IG.Atoms.Atom)AtomList.jxz(bounds), (ParseContext)this));
        GetState().sqo(first.anqn);
        GetState().mfj(second.anqn);
    }

    internal StyleBinding(ElementContextKey key, AtomResolver2 resolver)
        : base(key, resolver) {
        // This constructor builds the state from this binding as ParseContext and fills in none of
        // the rectangle or child values.
        SetState(new aee((ParseContext)this));
    }

    /// <summary>
    /// The state is only assigned by the constructors through the private SetState.
    /// </summary>
    public aee GetState() {
        return state;
    }

    private void SetState(aee value) {
        state = value;
    }
}
