using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
internal sealed partial class GroupFormula : ColorSpaceBase2 {
    public readonly int KeyIndex;
    public readonly System.Collections.Generic.SortedList<string, PdfObjectKind> KindsByName;
    /// <summary>
    /// Both values are copied into a SortedList that uses the ordinal comparer from PdfLexerBase,
    /// so name lookups are case-sensitive. A duplicate key in kinds makes SortedList.Add throw
    /// ArgumentException, and a null kinds array throws NullReferenceException at kinds.Length.
    /// </summary>
    public GroupFormula(SpecVersion version, PdfObjectKind valueType, string name, int keyIndex, System.Collections.Generic.KeyValuePair<string, PdfObjectKind>[] kinds) : base(version, valueType, name) {
        KeyIndex = keyIndex;
        // Giving the list an initial capacity of kinds.Length means filling it never has to grow
        // the list.
        KindsByName = new System.Collections.Generic.SortedList<string, PdfObjectKind>(kinds.Length, PdfLexerBase.GetOrdinalComparer());
        for (int index = 0; index < kinds.Length; index++) {
            KindsByName.Add(kinds[index].Key, kinds[index].Value);
        }
    }
    /// <summary>
    /// This constructor skips the valueType argument, so ValueType is whatever the two-argument
    /// base constructor sets. Create is the only caller shown.
    /// </summary>
    private GroupFormula(SpecVersion version, string name, int keyIndex, System.Collections.Generic.KeyValuePair<string, PdfObjectKind>[] kinds) : base(version, name) {
        KeyIndex = keyIndex;
        KindsByName = new System.Collections.Generic.SortedList<string, PdfObjectKind>(kinds.Length, PdfLexerBase.GetOrdinalComparer());
        for (int index = 0; index < kinds.Length; index++) {
            KindsByName.Add(kinds[index].Key, kinds[index].Value);
        }
    }
    /// <summary>
    /// The copy shares the source's KindsByName instance rather than copying it. Nothing shown
    /// changes the list after construction, so sharing it between copies does not alter lookups.
    /// </summary>
    private GroupFormula(GroupFormula source, NumberedNode[] nodes) : base(source, nodes) {
        KeyIndex = source.KeyIndex;
        KindsByName = source.KindsByName;
    }
    /// <summary>
    /// The writer kind is always Dictionary, whatever atom is being resolved.
    /// </summary>
    public override AtomKind CreateWriter() {
        return AtomKind.Dictionary;
    }
    public override bool IsIndirect() {
        return true;
    }
    /// <summary>
    /// The element at KeyIndex picks the kind. For example, with KeyIndex 0, the array [/N ...] and
    /// KindsByName holding N to K, the result is K. A non-array atom, an array with Count at most
    /// KeyIndex, a resolved entry that is not a NameAtom, or a name missing from the table all give
    /// ValueType.
    /// </summary>
    public override PdfObjectKind ResolveValueType(DocumentContext context, IndirectObject indirect, WebAlvetor.IG.Atoms.Atom atom, WebAlvetor.IG.Atoms.Atom parent, PdfObjectKind fallback) {
        ArrayAtom array = atom as ArrayAtom;
        // The entry goes through context.ResolveAtom before the NameAtom test, so the test applies
        // to what that call returns rather than to the raw array slot. The Count check comes
        // first, so the indexer is never reached out of range.
        NameAtom name = array == null || array.Count <= KeyIndex ? null : context.ResolveAtom(array[KeyIndex]) as NameAtom;
        if (name == null) {
            return ValueType;
        }
        PdfObjectKind kind;
        if (!KindsByName.TryGetValue(name.Text, out kind)) {
            return ValueType;
        }
        return kind;
    }
    /// <summary>
    /// The formula is built with a fixed resource name and then wrapped together with flag. Callers
    /// get the wrapper, not the GroupFormula itself.
    /// </summary>
    public static ExpressionBuilder3 Create(SpecVersion version, AtomFlag flag, int keyIndex, System.Collections.Generic.KeyValuePair<string, PdfObjectKind>[] kinds) {
        return new ColorSpaceBase2.ColorSpaceWrapper(new GroupFormula(version, ManifestStrings.ResolveString(-42206525), keyIndex, kinds), flag);
    }
}
internal sealed partial class HideAction : GroupElement15 {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element target;
    public HideAction() {
    }
    /// <summary>
    /// The constructor throws ArgumentException when Initialize rejects the atom and indirect pair,
    /// so a constructed instance has always been initialized.
    /// </summary>
    public HideAction(WebAlvetor.IG.Atoms.Atom atom, IndirectObject indirect) : this() {
        if (!Initialize(atom, indirect)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public HideAction(IndirectObject indirect) : this() {
        if (!Initialize(indirect)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    /// <summary>
    /// Owned sets atom ownership to true and Shared sets it to false. Default leaves ownership
    /// untouched. Either way the new element joins the source's document, and a null source throws
    /// NullReferenceException.
    /// </summary>
    public HideAction(WebAlvetor.IG.Elements.Element source, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.Owned) {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Shared) {
            SetOwnsAtom(false);
        }
        AttachDocument(source.GetDocument());
    }
    /// <summary>
    /// The two keys are added after the base class's keys, so the base keys always come first in
    /// the list.
    /// </summary>
    internal override void CollectKeys(System.Collections.Generic.List<string> keys) {
        base.CollectKeys(keys);
        keys.AddRange(new string[]{ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42055035)});
    }
    /// <summary>
    /// A non-None answer from the base class wins. Otherwise three keys are marked Direct, one more
    /// than CollectKeys adds, and any other key stays None.
    /// </summary>
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != ElementFlags.None) {
            return kind;
        }
        if (key == ManifestStrings.ResolveString(-42045496) || key == ManifestStrings.ResolveString(-42055035) || key == ManifestStrings.ResolveString(-42072751)) {
            kind = ElementFlags.Direct;
        }
        return kind;
    }
    /// <summary>
    /// BeginElement can veto the visit. Even then, the finally block still calls EndElement and
    /// clears the visitor, so every BeginElement is paired with an EndElement. An exception thrown
    /// during the walk goes to ReportError instead of reaching the caller.
    /// </summary>
    public override void Accept(ContentVisitor visitor) {
        try {
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            // The visitor is stored for the length of the walk so that nested code can reach it
            // through GetVisitor. The finally block resets it to null.
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
            WebAlvetor.IG.Elements.Element targetElement;
            string kind = GetKind();
            // A missing kind opens a block. A kind equal to one fixed resource string is not
            // passed on, and any other non-null kind goes to ProcessOperator.
            if (kind == null) {
                visitor.BeginBlock();
            }
            if (!(kind == ManifestStrings.ResolveString(-42070337)) && kind != null) {
                visitor.ProcessOperator(kind);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42055035));
            targetElement = GetTarget();
            if (targetElement != null && targetElement.GetAtom() is StringAtom) {
                _ = ((StringAtom)targetElement.GetAtom()).Text;
            }
            // The check matches only closed forms of the generic ArrayElement<>. The cast to IList
            // then lets each non-null item accept the visitor, and after that the target itself is
            // visited.
            if (targetElement != null && targetElement.GetType().IsGenericType && targetElement.GetType().GetGenericTypeDefinition() == typeof(WebAlvetor.IG.Elements.ArrayElement<>)) {
                System.Collections.Generic.IList<WebAlvetor.IG.Elements.Element> items = (System.Collections.Generic.IList<WebAlvetor.IG.Elements.Element>)targetElement;
                if (items != null) {
                    int count = items.Count;
                    for (int index = 0; index < count; index++) {
                        WebAlvetor.IG.Elements.Element item = items[index];
                        if (item != null) {
                            item.Accept(visitor);
                        }
                    }
                }
            }
            if (targetElement != null) {
                targetElement.Accept(visitor);
            }
            // Each key is announced with BeginKey before its value is read, so the visitor sees
            // the keys in this fixed order.
            visitor.BeginKey(ManifestStrings.ResolveString(-42072751));
            GetHide();
            return;
        } catch (System.Exception ex) {
            visitor.ReportError(this, ex);
            return;
        } finally {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    public System.Nullable<bool> GetHide() {
        return GetBoolValue(ManifestStrings.ResolveString(-42072751));
    }
    public void SetHide(System.Nullable<bool> value) {
        SetBoolValue(ManifestStrings.ResolveString(-42072751), value);
    }
    /// <summary>
    /// The base reset runs first, and then the cached target is dropped so that it is rebuilt on
    /// the next access.
    /// </summary>
    public override void ResetElements() {
        base.ResetElements();
        target = null;
    }
    private static class FactoryHolder {
        public static WebAlvetor.IG.Elements.Element.ElementFactory TargetFactory;
    }
}
/// <summary>
/// The constructors follow the same pattern as HideAction: a failed Initialize throws
/// ArgumentException, and the mode only touches atom ownership.
/// </summary>
internal sealed class CcittFaxDecodeParms : ElementNode4 {
    public CcittFaxDecodeParms() {
    }
    public CcittFaxDecodeParms(WebAlvetor.IG.Atoms.Atom atom, IndirectObject indirect) : this() {
        if (!Initialize(atom, indirect)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public CcittFaxDecodeParms(IndirectObject indirect) : this() {
        if (!Initialize(indirect)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    public CcittFaxDecodeParms(WebAlvetor.IG.Elements.Element source, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.Owned) {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Shared) {
            SetOwnsAtom(false);
        }
        AttachDocument(source.GetDocument());
    }
    /// <summary>
    /// If the base class has no answer, all eight parameter keys are Direct. These are the same
    /// strings the getters, setters and Accept use, so a key renamed in one place has to be renamed
    /// in all of them.
    /// </summary>
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != ElementFlags.None) {
            return kind;
        }
        if (key == ManifestStrings.ResolveString(-42072283)
            || key == ManifestStrings.ResolveString(-42072259)
            || key == ManifestStrings.ResolveString(-42072307)
            || key == ManifestStrings.ResolveString(-42072300)
            || key == ManifestStrings.ResolveString(-42072218)
            || key == ManifestStrings.ResolveString(-42072195)
            || key == ManifestStrings.ResolveString(-42072254)
            || key == ManifestStrings.ResolveString(-42072227)) {
            kind = ElementFlags.Direct;
        }
        return kind;
    }
    /// <summary>
    /// The eight keys are visited in a fixed order. Only the three integer keys can forward a
    /// value.
    /// </summary>
    public override void Accept(ContentVisitor visitor) {
        try {
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42072283));
            GetK();
            visitor.BeginKey(ManifestStrings.ResolveString(-42072259));
            GetEndOfLine();
            visitor.BeginKey(ManifestStrings.ResolveString(-42072307));
            GetEncodedByteAlign();
            visitor.BeginKey(ManifestStrings.ResolveString(-42072300));
            System.Nullable<int> columns = GetColumns();
            // Lifted comparison on a Nullable is false when the value is null, so a missing entry
            // sends nothing. For example, Columns of -1 passes "-1" to ProcessOperator, while 1728
            // or an absent entry passes nothing.
            if (columns < 0) {
                visitor.ProcessOperator(columns.ToString());
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42072218));
            System.Nullable<int> rows = GetRows();
            if (rows < 0) {
                visitor.ProcessOperator(rows.ToString());
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42072195));
            GetEndOfBlock();
            visitor.BeginKey(ManifestStrings.ResolveString(-42072254));
            GetBlackIs1();
            visitor.BeginKey(ManifestStrings.ResolveString(-42072227));
            System.Nullable<int> damagedRows = GetDamagedRowsBeforeError();
            if (damagedRows < 0) {
                visitor.ProcessOperator(damagedRows.ToString());
            }
            return;
        } catch (System.Exception ex) {
            visitor.ReportError(this, ex);
            return;
        } finally {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    /// <summary>
    /// Each getter and setter pair reads and writes one key through the base int or bool helpers. A
    /// Nullable argument lets callers pass null.
    /// </summary>
    public System.Nullable<int> GetK() {
        return GetIntValue(ManifestStrings.ResolveString(-42072283));
    }
    public void SetK(System.Nullable<int> value) {
        SetIntValue(ManifestStrings.ResolveString(-42072283), value);
    }
    public System.Nullable<bool> GetEndOfLine() {
        return GetBoolValue(ManifestStrings.ResolveString(-42072259));
    }
    public void SetEndOfLine(System.Nullable<bool> value) {
        SetBoolValue(ManifestStrings.ResolveString(-42072259), value);
    }
    public System.Nullable<bool> GetEncodedByteAlign() {
        return GetBoolValue(ManifestStrings.ResolveString(-42072307));
    }
    public void SetEncodedByteAlign(System.Nullable<bool> value) {
        SetBoolValue(ManifestStrings.ResolveString(-42072307), value);
    }
    public System.Nullable<int> GetColumns() {
        return GetIntValue(ManifestStrings.ResolveString(-42072300));
    }
    public void SetColumns(System.Nullable<int> value) {
        SetIntValue(ManifestStrings.ResolveString(-42072300), value);
    }
    public System.Nullable<int> GetRows() {
        return GetIntValue(ManifestStrings.ResolveString(-42072218));
    }
    public void SetRows(System.Nullable<int> value) {
        SetIntValue(ManifestStrings.ResolveString(-42072218), value);
    }
    public System.Nullable<bool> GetEndOfBlock() {
        return GetBoolValue(ManifestStrings.ResolveString(-42072195));
    }
    public void SetEndOfBlock(System.Nullable<bool> value) {
        SetBoolValue(ManifestStrings.ResolveString(-42072195), value);
    }
    public System.Nullable<bool> GetBlackIs1() {
        return GetBoolValue(ManifestStrings.ResolveString(-42072254));
    }
    public void SetBlackIs1(System.Nullable<bool> value) {
        SetBoolValue(ManifestStrings.ResolveString(-42072254), value);
    }
    public System.Nullable<int> GetDamagedRowsBeforeError() {
        return GetIntValue(ManifestStrings.ResolveString(-42072227));
    }
    public void SetDamagedRowsBeforeError(System.Nullable<int> value) {
        SetIntValue(ManifestStrings.ResolveString(-42072227), value);
    }
    /// <summary>
    /// This class caches no child elements, so resetting only delegates to the base.
    /// </summary>
    public override void ResetElements() {
        base.ResetElements();
    }
}
internal sealed partial class PdfAuxObject28 : GroupElement15 {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected CompositeElement2 child;
    public PdfAuxObject28() {
    }
    public PdfAuxObject28(WebAlvetor.IG.Atoms.Atom atom, IndirectObject indirect) : this() {
        if (!Initialize(atom, indirect)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public PdfAuxObject28(IndirectObject indirect) : this() {
        if (!Initialize(indirect)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    public PdfAuxObject28(WebAlvetor.IG.Elements.Element source, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.Owned) {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Shared) {
            SetOwnsAtom(false);
        }
        AttachDocument(source.GetDocument());
    }
    /// <summary>
    /// The first key here is the same resource string that HideAction adds, and the second belongs
    /// to this class.
    /// </summary>
    internal override void CollectKeys(System.Collections.Generic.List<string> keys) {
        base.CollectKeys(keys);
        keys.AddRange(new string[]{ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42011611)});
    }
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != ElementFlags.None) {
            return kind;
        }
        // Both keys are Composite here, unlike HideAction, which marks its keys Direct.
        if (key == ManifestStrings.ResolveString(-42045496) || key == ManifestStrings.ResolveString(-42011611)) {
            kind = ElementFlags.Composite;
        }
        return kind;
    }
    public override void Accept(ContentVisitor visitor) {
        try {
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
            string kind = GetKind();
            if (kind == null) {
                visitor.BeginBlock();
            }
            // The kind that is suppressed is a different resource string from the one HideAction
            // suppresses.
            if (!(kind == ManifestStrings.ResolveString(-42070232)) && kind != null) {
                visitor.ProcessOperator(kind);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42011611));
            // A missing child opens a block. A child with no reference first makes the stored
            // visitor end a block, and then the child is visited.
            CompositeElement2 childElement = GetChild();
            if (childElement == null) {
                visitor.BeginBlock();
            }
            if (childElement != null) {
                // GetVisitor returns the visitor stored just above, so the null check holds for
                // the whole walk until the finally block clears it.
                if (childElement.GetReference() == null && GetVisitor() != null) {
                    GetVisitor().EndBlock();
                }
                childElement.Accept(visitor);
            }
            return;
        } catch (System.Exception ex) {
            visitor.ReportError(this, ex);
            return;
        } finally {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    /// <summary>
    /// The base reset runs first, and then the cached child is dropped so that it is looked up
    /// again later.
    /// </summary>
    public override void ResetElements() {
        base.ResetElements();
        child = null;
    }
}
