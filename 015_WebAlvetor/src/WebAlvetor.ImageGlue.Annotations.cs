/*
 * Wraps one annotation dictionary held by a parse context. CreateAnnotation picks the subclass
 * from the element's subtype entry, and the other members read and write entries through the base
 * context's helpers. Appearance methods use a dictionary of named forms, where each name maps
 * either to a form directly or to a further dictionary keyed by state, and forms are always stored
 * as references. Each colour property caches a parsed ChildItem and registers a callback that
 * assigns the item back through the same property. The Page setter keeps the page's annotation
 * list and this annotation's page entry in step.
 */
#pragma warning disable CS0108
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;

/// <summary>
/// This is a generic Annotation object.
/// </summary>
[Category("Component")]
internal partial class Annotation3 : ParseContext, IEquatable<Annotation3> {
    #region Fields
    /// <summary>
    /// Atom state that each constructor creates and attaches through SetAtomState; GetAtomState
    /// returns it and ApplyAppearance forwards to it.
    /// </summary>
    private Annotation _state;
    /// <summary>
    /// Cached bounds rectangle: the Bounds setter copies new values into this instance, and Dispose
    /// disposes it and sets it to null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Rectangle2 _bounds;
    /// <summary>
    /// Cached background colour item, filled lazily by GetColor and detached by SetColor when a
    /// different item is assigned.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ChildItem backgroundColorRef;
    /// <summary>
    /// Cached border colour item, managed by GetColor and SetColor in the same way as the
    /// background colour.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ChildItem borderColorRef;
    #endregion

    #region Constructors
    /// <summary>
    /// Wraps an existing element; the state object is attached only after the base constructor has
    /// run, so it receives a fully built context.
    /// </summary>
    internal Annotation3(ElementContextKey el, AtomResolver2 resolver) : base(el, resolver) {
        SetAtomState(new Annotation(this));
    }

    /// <summary>
    /// Creates a new annotation on the document's current page; the base name joins a fixed prefix,
    /// the given index and a fixed suffix.
    /// </summary>
    internal Annotation3(Document3 doc, string index) : base(string.Concat(StringTable.adwg(1990332243), index, StringTable.adwg(1990524881))) {
        // The object at doc.anrm in doc.ansl must be a Page2; otherwise this throws before the
        // annotation is added anywhere.
        if (!(doc.ansl[doc.anrm] is Page2)) {
            throw new Exception(StringTable.adwg(1990332278));
        }
        // Adds this annotation to doc.ansl, which happens only after the page check has passed.
        doc.ansl.wcj(this);
        // Setting Page records the page in this dictionary and appends a reference to this
        // annotation to the page's annotation list.
        Page = doc.ansl[doc.anrm] as Page2;
        SetAtomState(new Annotation(this));
    }
    #endregion

    #region CreateAnnotation
    /// <summary>
    /// Creates the annotation class matching the Subtype entry of the given element.
    /// </summary>
    internal static Annotation3 CreateAnnotation(ElementContextKey el, AtomResolver2 resolver, bool createDefault) {
        Annotation3 result = null;
        // The subtype is read with a null default, and when it is missing no subclass is tried.
        string subtype = el.aluq(StringTable.adwg(1990332339), null);
        if (subtype != null) {
            if (subtype == StringTable.adwg(1990483908)) {
                result = new FormElementBase(el, resolver);
            } else if (subtype == StringTable.adwg(1990483777)) {
                result = new rl(el, resolver);
            } else if (subtype == StringTable.adwg(1990483727)) {
                result = new qy(el, resolver);
            } else if (subtype == StringTable.adwg(1990482112)) {
                result = new PositionedText(el, resolver);
            } else if (subtype == StringTable.adwg(1990482166)) {
                result = new LineAnnotation(el, resolver);
            } else if (subtype == StringTable.adwg(1990483895)) {
                result = new fx(el, resolver);
            } else if (subtype == StringTable.adwg(1990497700)) {
                result = new StyleBinding(el, resolver);
            } else if (subtype == StringTable.adwg(1990523988)) {
                result = new anx(el, resolver);
            } else if (subtype == StringTable.adwg(1990483936)) {
                result = new bmo(el, resolver);
            } else if (subtype == StringTable.adwg(1990499829)) {
                result = new PageImage(el, resolver);
            } else if (subtype == StringTable.adwg(1990482147)) {
                result = new TextAnnotation(el, resolver);
            } else if (subtype == StringTable.adwg(1990483847) || subtype == StringTable.adwg(1990483831)
                || subtype == StringTable.adwg(1990483863) || subtype == StringTable.adwg(1990483792)) {
                // Four different subtype values all map to the same class.
                result = new dcc(el, resolver);
            } else if (subtype == StringTable.adwg(1990483815)) {
                result = new hf(el, resolver);
            } else if (subtype == StringTable.adwg(1990487155)) {
                result = new ChartElement(el, resolver);
            } else if (subtype == StringTable.adwg(1990483762)) {
                result = new LinkAnnotation(el, resolver);
            } else if (subtype == StringTable.adwg(1990483934)) {
                result = new cnj(el, resolver);
            } else if (subtype == StringTable.adwg(1990499338)) {
                result = new ViewLayerBinding(el, resolver);
            }
        }
        // When no subclass matches, a plain Annotation3 is built only if createDefault is true or
        // another entry of the element is non-empty; otherwise null is returned, so callers must
        // handle null.
        if (result == null && (createDefault || !string.IsNullOrEmpty(el.aluq(StringTable.adwg(1990332360), null)))) {
            result = new Annotation3(el, resolver);
        }
        return result;
    }
    #endregion

    #region GetAtomState
    /// <summary>
    /// Returns the atom state for this Annotation.
    /// </summary>
    public Annotation GetAtomState() {
        return _state;
    }
    #endregion

    #region SetAtomState
    private void SetAtomState(Annotation state) {
        _state = state;
    }
    #endregion

    #region ApplyAppearance
    public void ApplyAppearance(ChildItem item) {
        // Passes the item's anqn value to the state's sqo.
        GetAtomState().sqo(item.anqn);
    }
    #endregion

    #region GetNormalAppearance
    public FormXObject GetNormalAppearance() {
        // Uses a fixed name with no state, so it reads the direct entry rather than a per-state
        // dictionary.
        return GetAppearance(StringTable.adwg(1990503333), null);
    }
    #endregion

    #region SetNormalAppearance
    public void SetNormalAppearance(FormXObject form) {
        SetAppearance(StringTable.adwg(1990503333), null, form);
    }
    #endregion

    #region GetAppearance
    public FormXObject GetAppearance(string name, string state) {
        if (name == null) {
            return null;
        }
        // Finds the appearance dictionary in this annotation's dictionary (amuj) through nxd, then
        // the named entry; a null at either step returns null.
        Atom entry = Atom.albi(nxd(Atom.albi(amuj, StringTable.adwg(1990499694))), name);
        if (entry == null) {
            return null;
        }
        // With a state, the named entry is resolved as a dictionary and the state key is looked up
        // in it.
        if (state != null) {
            entry = Atom.albi(nxd(entry), state);
        }
        // Resolves the final entry; any result that is not a FormXObject yields null.
        return nxf(entry) as FormXObject;
    }
    #endregion

    #region GetAllAppearances
    /// <summary>
    /// Collects the forms stored directly under a name and the forms inside per-state dictionaries,
    /// searching only those two levels, in enumeration order; returns an empty list, never null,
    /// when there is no appearance dictionary.
    /// </summary>
    public List<FormXObject> GetAllAppearances() {
        List<FormXObject> list = new List<FormXObject>();
        AtomDictionary appearances = nxd(Atom.albi(amuj, StringTable.adwg(1990499694))) as AtomDictionary;
        if (appearances != null) {
            using (AtomDictionary.AtomEnumerator outer = appearances.abzd()) {
                while (outer.MoveNext()) {
                    KeyValuePair<string, Atom> entry = outer.Current;
                    FormXObject form = nxf(entry.Value) as FormXObject;
                    if (form != null) {
                        list.Add(form);
                        // A form found directly under a name is not also searched as a state
                        // dictionary.
                        continue;
                    }
                    AtomDictionary states = nxd(entry.Value) as AtomDictionary;
                    if (states == null) {
                        continue;
                    }
                    using (AtomDictionary.AtomEnumerator inner = states.abzd()) {
                        while (inner.MoveNext()) {
                            KeyValuePair<string, Atom> stateEntry = inner.Current;
                            FormXObject stateForm = nxf(stateEntry.Value) as FormXObject;
                            if (stateForm != null) {
                                list.Add(stateForm);
                            }
                        }
                    }
                }
            }
        }
        return list;
    }
    #endregion

    #region SetAppearance
    public void SetAppearance(string name, string state, FormXObject form) {
        // Creates the appearance dictionary when it is absent, so even a call with a null form
        // leaves an empty dictionary behind.
        AtomDictionary appearances = nxd(Atom.albi(amuj, StringTable.adwg(1990499694))) as AtomDictionary;
        if (appearances == null) {
            appearances = new AtomDictionary();
            Atom.albk(amuj, StringTable.adwg(1990499694), appearances);
        }
        // With a state, the form goes to appearances[name][state]; the per-name dictionary is
        // created on demand, and a null form removes only that state key.
        if (state != null) {
            AtomDictionary states = nxd(Atom.albi(appearances, name)) as AtomDictionary;
            if (states == null) {
                states = new AtomDictionary();
                Atom.albk(appearances, name, states);
            }
            if (form == null) {
                Atom.albj(states, state);
                return;
            }
            // The form is stored as a reference atom rather than inline.
            Atom.albk(states, state, new ReferenceAtom(form));
            return;
        }
        // Without a state, a null form removes the whole name entry, including any state
        // dictionary under it.
        if (form == null) {
            Atom.albj(appearances, name);
            return;
        }
        Atom.albk(appearances, name, new ReferenceAtom(form));
    }
    #endregion

    #region CreateFromFile
    /// <summary>
    /// Builds a label element around a content stream read from the file; the file's path supplies
    /// the alias through GetFileSuffix.
    /// </summary>
    private protected LabelElement4 CreateFromFile(FileInfo file) {
        string path = file.FullName;
        ContentStream stream = new ContentStream(amul, path);
        // qkj is called on the stream only when its amwz value exceeds 64.
        if (stream.amwz > 64) {
            stream.qkj();
        }
        LabelElement4 label = new LabelElement4(stream);
        label.SetText(StringTable.adwg(1990482435));
        label.SetAlias(GetFileSuffix(path));
        label.aajk(new ContentElement3(label, default(InitMode)));
        // Records the size as the file length cast to int, and the write and creation times in
        // UTC, each converted through TextAtom.slb.
        label.aajj().wji((int)file.Length);
        label.aajj().wjm(TextAtom.slb(file.LastWriteTimeUtc));
        label.aajj().wjk(TextAtom.slb(file.CreationTimeUtc));
        return label;
    }
    #endregion

    #region CreateFromBytes
    /// <summary>
    /// Does the same as CreateFromFile from memory: name is used only for the suffix, and the
    /// caller supplies the size source and both dates.
    /// </summary>
    private protected LabelElement4 CreateFromBytes(byte[] data, string name, DateTime modified, DateTime created) {
        ContentStream stream = new ContentStream(amul, data);
        if (stream.amwz > 64) {
            stream.qkj();
        }
        LabelElement4 label = new LabelElement4(stream);
        label.SetText(StringTable.adwg(1990482435));
        label.SetAlias(GetFileSuffix(name));
        label.aajk(new ContentElement3(label, default(InitMode)));
        label.aajj().wji(data.Length);
        label.aajj().wjm(TextAtom.slb(modified));
        label.aajj().wjk(TextAtom.slb(created));
        return label;
    }
    #endregion

    #region GetFileSuffix
    /// <summary>
    /// path must be non-null, because its Length is read before any check.
    /// </summary>
    private protected static string GetFileSuffix(string path) {
        return GetFileSuffix(path, path.Length);
    }

    /// <summary>
    /// Compares the last four of the first length characters, ordinal and ignoring case, against
    /// six fixed four-character endings and returns the value paired with the first match. For
    /// example, length 10 compares characters 6 to 9. A length under 4 or no match returns null.
    /// </summary>
    private protected static string GetFileSuffix(string path, int length) {
        if (length < 4) {
            return null;
        }
        int start = length - 4;
        if (string.Compare(path, start, StringTable.adwg(1990498608), 0, 4, StringComparison.OrdinalIgnoreCase) == 0) {
            return StringTable.adwg(1990332380);
        }
        if (string.Compare(path, start, StringTable.adwg(1990499015), 0, 4, StringComparison.OrdinalIgnoreCase) == 0) {
            return StringTable.adwg(1990332394);
        }
        if (string.Compare(path, start, StringTable.adwg(1990331926), 0, 4, StringComparison.OrdinalIgnoreCase) == 0) {
            return StringTable.adwg(1990331929);
        }
        if (string.Compare(path, start, StringTable.adwg(1990331958), 0, 4, StringComparison.OrdinalIgnoreCase) == 0) {
            return StringTable.adwg(1990331961);
        }
        if (string.Compare(path, start, StringTable.adwg(1990331978), 0, 4, StringComparison.OrdinalIgnoreCase) == 0) {
            return StringTable.adwg(1990331997);
        }
        if (string.Compare(path, start, StringTable.adwg(1990332013), 0, 4, StringComparison.OrdinalIgnoreCase) == 0) {
            return StringTable.adwg(1990332016);
        }
        return null;
    }
    #endregion

    #region BoundsFromPoints
    /// <summary>
    /// Computes the box of the points, then passes the negated inflate amount for both axes to the
    /// rectangle's adjust method.
    /// </summary>
    private protected static Rectangle2 BoundsFromPointsInflated(double[] points, double inflate) {
        Rectangle2 rect = BoundsFromPoints(points);
        rect.__n0380ad8d054103ce6ddd9eb7(-inflate, -inflate);
        return rect;
    }

    /// <summary>
    /// Points are flat x,y pairs: even indices update amzl (minimum) and amzn (maximum), and odd
    /// indices update amzm (minimum) and amzk (maximum). The start values are reversed extremes, so
    /// the first pair sets both edges. For example, {1,5,3,2} gives amzl=1, amzn=3, amzm=2 and
    /// amzk=5. An empty array leaves the MaxValue and MinValue start values in place.
    /// </summary>
    private protected static Rectangle2 BoundsFromPoints(double[] points) {
        Rectangle2 rect = new Rectangle2();
        rect.amzl = double.MaxValue;
        rect.amzn = double.MinValue;
        rect.amzk = double.MinValue;
        rect.amzm = double.MaxValue;
        for (int i = 0; i < points.Length; i++) {
            if (i % 2 == 0) {
                rect.amzl = Math.Min(rect.amzl, points[i]);
                rect.amzn = Math.Max(rect.amzn, points[i]);
            } else {
                rect.amzm = Math.Min(rect.amzm, points[i]);
                rect.amzk = Math.Max(rect.amzk, points[i]);
            }
        }
        return rect;
    }
    #endregion

    #region Equals
    [Category("Settings")]
    [Description("Test whether the two Annotations are the same.")]
    public bool Equals(Annotation3 other) {
        return base.Equals(other);
    }
    #endregion

    #region SubType
    [Category("Settings")]
    [Description("The sub-type of Annotation.")]
    public string SubType {
        get;
    }
    #endregion

    #region Contents
    [Category("Settings")]
    [Description("The visible text of the annotation.")]
    public string Contents {
        get;
    }
    #endregion

    #region FieldName
    [Category("Settings")]
    [Description("The full name of any form field associated with this annotation.")]
    public string FieldName {
        get;
    }
    #endregion

    #region FieldType
    [Category("Settings")]
    [Description("The field type of any form field associated with this annotation.")]
    public bxa FieldType {
        get {
            // GC.KeepAlive keeps this object reachable until the call on nwj has finished; the
            // same pattern follows every nwj call in this class.
            bxa type = ElementRef.zet(nwj);
            GC.KeepAlive(this);
            return type;
        }
    }
    #endregion

    #region FieldValue
    [Category("Settings")]
    [Description("The value of any form field associated with this annotation.")]
    public string FieldValue {
        set {
            // Writes the value through nwj.aluy with selector but.yhl and index 0.
            nwj.aluy(but.yhl, 0, value);
            GC.KeepAlive(this);
        }
    }
    #endregion

    #region Rotation
    [Category("Settings")]
    [Description("The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.")]
    public int Rotation {
        get {
            return nyh(StringTable.adwg(1990332032));
        }
        set {
            // Only multiples of 90 are accepted, so 45 throws while -90, 0 and 360 pass.
            if (value % 90 != 0) {
                throw new ArgumentException(StringTable.adwg(1990332050));
            }
            nyl(StringTable.adwg(1990332089), value);
        }
    }
    #endregion

    #region BackgroundColor
    [Category("Settings")]
    [Description("The background color of the field. ")]
    public ChildItem BackgroundColor {
        get {
            // The callback assigns the item back through BackgroundColor, so a change to the
            // returned item is written again under this key.
            return GetColor(StringTable.adwg(1990332106), ref backgroundColorRef, new ChildItem.dhz((ChildItem color, object owner) => {
                ((Annotation3)owner).BackgroundColor = color;
            }));
        }
        set {
            SetColor(StringTable.adwg(1990332106), ref backgroundColorRef, value);
        }
    }
    #endregion

    #region BorderColor
    [Category("Settings")]
    [Description("The border color of the field. ")]
    public ChildItem BorderColor {
        get {
            return GetColor(StringTable.adwg(1990332120), ref borderColorRef, new ChildItem.dhz((ChildItem color, object owner) => {
                ((Annotation3)owner).BorderColor = color;
            }));
        }
        set {
            SetColor(StringTable.adwg(1990332120), ref borderColorRef, value);
        }
    }
    #endregion

    #region SetColor
    private void SetColor(string key, ref ChildItem current, ChildItem value) {
        // Assigning a different item clears the callback on the old cached item and empties the
        // cache; assigning the same item keeps it.
        if (current != null && !ReferenceEquals(value, current)) {
            current.ajhc(null, null);
            current = null;
        }
        // Null counts as zero components.
        int components = value != null ? (int)value.anqo : 0;
        if (components == 0) {
            // Zero components writes a fixed value under the key and returns.
            nyk(key, StringTable.adwg(1990468947));
            return;
        }
        // One, three or four components are written as the string form of ajfx(); any other count,
        // such as 2, throws ArgumentException.
        if (components == 1 || components == 3 || components == 4) {
            nyk(key, value.ajfx().ToString());
            return;
        }
        throw new ArgumentException(StringTable.adwg(1990332142));
    }
    #endregion

    #region GetColor
    private ChildItem GetColor(string key, ref ChildItem current, ChildItem.dhz onChange) {
        if (current == null) {
            // The cache is filled lazily. A missing, non-list or empty entry returns null and
            // leaves the cache empty, so the next call reads the entry again.
            AtomList list = Atom.alaz(nyg(key)) as AtomList;
            if (list == null || list.Count <= 0) {
                return null;
            }
            // Builds the item from the list and registers the callback with this annotation as
            // owner.
            current = ChildItem.ajfq(list);
            if (onChange != null) {
                current.ajhc(onChange, this);
            }
        }
        return current;
    }
    #endregion

    #region AnnotationLinks
    [Category("Settings")]
    [Description("The background color of the field. ")]
    public AtomList AnnotationLinks {
        get {
            // Any entry that is not a list reads as null.
            return nxd(Atom.albi(amuj, StringTable.adwg(1990499704))) as AtomList;
        }
        set {
            // Assigning null removes the entry.
            if (value == null) {
                Atom.albj(amuj, StringTable.adwg(1990499704));
                return;
            }
            Atom.albk(amuj, StringTable.adwg(1990499704), value);
        }
    }
    #endregion

    #region SplitValues
    [Category("Settings")]
    public string[] SplitValues() {
        // Reads a value through nwj.aluw with selector but.yhn and splits it with NumberParser.gek
        // on a fixed separator.
        string values = nwj.aluw(but.yhn, 0);
        GC.KeepAlive(this);
        return NumberParser.gek(values, StringTable.adwg(1990522412));
    }
    #endregion

    #region Page
    [Category("Settings")]
    [Description("The Page on which this annotation is located.")]
    public Page2 Page {
        set {
            Page2 current = Page;
            // Assigning the current page again does nothing.
            if (!object.Equals(value, current)) {
                // Removes every reference to this annotation from the old page's list; the empty
                // loop repeats Remove until it returns false, so duplicates are removed too.
                AtomList annots = current == null ? null : nxd(Atom.albi(current.amuj, StringTable.adwg(1990480859))) as AtomList;
                if (annots != null) {
                    ReferenceAtom self = new ReferenceAtom(this);
                    while (annots.Remove(self)) {
                    }
                }
                Atom.albk(amuj, StringTable.adwg(1990499619), new ReferenceAtom(value));
                if (value != null) {
                    annots = nxd(Atom.albi(value.amuj, StringTable.adwg(1990480859))) as AtomList;
                    if (annots == null) {
                        // Creates the annotation list on the new page when it is missing, using
                        // the atom that albk returns.
                        annots = (AtomList)Atom.albk(value.amuj, StringTable.adwg(1990480859), new AtomList());
                    }
                    // Appends exactly one reference, so the page lists this annotation once.
                    annots.jym(new ReferenceAtom(this));
                }
            }
        }
    }
    #endregion

    #region Bounds
    [Category("Settings")]
    [Description("The rectangle which defines the position and area of the annotation on the page.")]
    public Rectangle2 Bounds {
        set {
            // A null value is rejected before the cached rectangle is touched.
            if (value == null) {
                throw new NullReferenceException();
            }
            // The getter runs only for its effect; vmj is then called on _bounds, so the field
            // must be set by this point.
            _ = Bounds;
            _bounds.vmj(value);
        }
    }
    #endregion

    #region DefaultTextDirection
    [Category("Settings")]
    [Description("The default text direction.")]
    public TextStyle.TextDirection2 DefaultTextDirection {
        set {
            // The enum is written as its int value.
            nwj.alut(but.yhw, 0, (int)value);
            GC.KeepAlive(this);
        }
    }
    #endregion

    #region ThrowOnError
    [Category("Settings")]
    public void ThrowOnError() {
        // Reads an error text; null or empty does nothing, and any other text throws IGException
        // with a fixed prefix followed by the text.
        string error = nwj.aluw(but.yhv, 0);
        GC.KeepAlive(this);
        if (!string.IsNullOrEmpty(error)) {
            throw IGException.Create(StringTable.adwg(1990331665) + error);
        }
    }
    #endregion

    #region ApplyUpdates
    [Category("Settings")]
    public void ApplyUpdates() {
        // Runs two update calls in order, yho then ygw, and then passes amud to the object
        // returned by nwk.wcm().
        nwj.alus(but.yho, 0);
        nwj.alus(but.ygw, 0);
        nwk.wcm().__n6029f74b2bef518f5fc5f6ec(amud);
        GC.KeepAlive(this);
    }
    #endregion

    #region SyncPageReference
    [Category("Settings")]
    public bool SyncPageReference() {
        // Returns false and changes nothing when amuk or Page is null.
        if (amuk == null || Page == null) {
            return false;
        }
        // Copies the page's amud into amuk.anrm and the bounds' amzj into amuk.anru.amzj.
        amuk.anrm = Page.amud;
        amuk.anru.amzj = Bounds.amzj;
        return true;
    }
    #endregion

    #region Flags
    [Category("Settings")]
    [Description("The Annotation Flags entry.")]
    public AnnotationFlags Flags {
        get {
            // The getter casts the int read by nyh; the setter writes the flags as a decimal
            // string.
            return (AnnotationFlags)nyh(StringTable.adwg(1990331712));
        }
        set {
            nyk(StringTable.adwg(1990331734), ((int)value).ToString());
        }
    }
    #endregion

    #region Dispose
    [Category("Settings")]
    [Description("Dispose of the Annotation.")]
    protected override void Dispose(bool disposing) {
        // Disposes the cached rectangle and sets it to null before the base dispose, so a second
        // Dispose does not dispose it again.
        if (_bounds != null) {
            _bounds.Dispose();
            _bounds = null;
        }
        base.Dispose(disposing);
    }
    #endregion
}
