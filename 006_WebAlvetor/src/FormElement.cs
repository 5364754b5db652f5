/*
 * Presents a dictionary atom as an element with fifteen classified keys, typed accessors for them
 * and a visitor walk over them. GetKeyKind defers to the base class first, and only then marks two
 * keys required and thirteen optional. CollectKeys adds six of those keys to the base list. Accept
 * attaches the visitor, names each key in a fixed order and reads its value, then detaches the
 * visitor. ResetElements drops four cached wrapper fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class FormElement : Element {

    /// <summary>
    /// ResetElements sets the four fields below back to null. optionValues must be non-null
    /// whenever GetOptionValues returns a list, because Accept calls SetVisitor on it directly;
    /// otherwise the resulting exception goes to the visitor's ReportError.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement20<Element> children;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected TextElement4 rowStyles;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement20<TypedArrayElement> fieldItems;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> optionValues;

    /// <summary>
    /// Marks the atom as owned. The other constructors chain here, so CreateMode.Default keeps this
    /// setting.
    /// </summary>
    public FormElement() {
      SetOwnsAtom(true);
    }

    /// <summary>
    /// Throws ArgumentException when Initialize rejects the atom, for example when the atom does
    /// not end up as a dictionary.
    /// </summary>
    public FormElement(Atom a,IndirectObject b):this() {
      if (!Initialize(a,b))
        throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }

    public FormElement(IndirectObject a):this() {
      if (!Initialize(a))
        throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }

    /// <summary>
    /// Owned and Borrowed override the owned flag set by this(), while Default leaves it. The new
    /// element joins a's document, so a must not be null.
    /// </summary>
    public FormElement(Element a,CreateMode b=CreateMode.Default):this() {
      if (b==CreateMode.Owned) SetOwnsAtom(true);
      if (b==CreateMode.Borrowed) SetOwnsAtom(false);
      AttachDocument(a.GetDocument());
    }

    public override bool Initialize(Atom a,IndirectObject b) {
      return base.Initialize(a,b) && GetAtom() is DictAtom;
    }

    /// <summary>
    /// Base keys come first, then six of this class's keys in a fixed order.
    /// </summary>
    internal override void CollectKeys(List<string> a) {
      base.CollectKeys(a);
      a.AddRange(
        new string[]{ManifestStrings.ResolveString(-42020205),ManifestStrings.ResolveString(-42008641),ManifestStrings.ResolveString(-42008893),ManifestStrings.ResolveString(-42020119),ManifestStrings.ResolveString(-42045604),ManifestStrings.ResolveString(-42070551)}
      );
    }

    /// <summary>
    /// A non-None answer from the base class wins. Otherwise two keys are required, thirteen are
    /// optional, and any other key falls through to the base result, which is None at that point.
    /// </summary>
    public override ElementFlags GetKeyKind(string a) {
      ElementFlags b = base.GetKeyKind(a);
      if (b!=ElementFlags.None) return b;
      if (a==ManifestStrings.ResolveString(-42045466))
        return ElementFlags.Required;
      if (a==ManifestStrings.ResolveString(-42020205))
        return ElementFlags.Optional;
      if (a==ManifestStrings.ResolveString(-42008641))
        return ElementFlags.Optional;
      if (a==ManifestStrings.ResolveString(-42072653))
        return ElementFlags.Optional;
      if (a==ManifestStrings.ResolveString(-42020107))
        return ElementFlags.Optional;
      if (a==ManifestStrings.ResolveString(-42008893))
        return ElementFlags.Optional;
      if (a==ManifestStrings.ResolveString(-42074043))
        return ElementFlags.Optional;
      if (a==ManifestStrings.ResolveString(-42020119))
        return ElementFlags.Optional;
      if (a==ManifestStrings.ResolveString(-42020156))
        return ElementFlags.Optional;
      if (a==ManifestStrings.ResolveString(-42020098))
        return ElementFlags.Optional;
      if (a==ManifestStrings.ResolveString(-42020063))
        return ElementFlags.Optional;
      if (a==ManifestStrings.ResolveString(-42020137))
        return ElementFlags.Optional;
      if (a==ManifestStrings.ResolveString(-42020046))
        return ElementFlags.Optional;
      if (a==ManifestStrings.ResolveString(-42045604))
        return ElementFlags.Optional;
      if (a==ManifestStrings.ResolveString(-42070551))
        return ElementFlags.Required;
      return b;
    }

    /// <summary>
    /// Each step names a key with BeginKey and then reads that key's value. A null header, footer,
    /// border, spacing, field-item group or option list also triggers BeginBlock. The early return
    /// on a false BeginElement sits inside the try, so the finally still detaches the visitor and
    /// calls EndElement.
    /// </summary>
    public override void Accept(ContentVisitor a) {
      try {
        if (!a.BeginElement(this))
          return;
        // SetVisitor follows base.Accept, so the getters below run with this visitor set.
        base.Accept(a);
        SetVisitor(a);
        a.BeginKey(ManifestStrings.ResolveString(-42045466));
        { string name=GetName3();
          // The name goes to ProcessOperator unless it is null or equals one fixed string.
          if (!(name==ManifestStrings.ResolveString(-42072821) || name==null))
            a.ProcessOperator(name);
        }
        a.BeginKey(ManifestStrings.ResolveString(-42020205));
        if (GetHeader()==null)
          a.BeginBlock();
        a.BeginKey(ManifestStrings.ResolveString(-42008641));
        if (GetFooter()==null)
          a.BeginBlock();
        a.BeginKey(ManifestStrings.ResolveString(-42072653));
        GetRowStyle();
        a.BeginKey(ManifestStrings.ResolveString(-42020107));
        GetCellStyle();
        a.BeginKey(ManifestStrings.ResolveString(-42008893));
        if (GetBorder()==null)
          a.BeginBlock();
        a.BeginKey(ManifestStrings.ResolveString(-42074043));
        GetPadding();
        a.BeginKey(ManifestStrings.ResolveString(-42020119));
        if (GetSpacing()==null)
          a.BeginBlock();
        a.BeginKey(ManifestStrings.ResolveString(-42020156));
        { string target=GetTarget();
          // The target goes to ProcessOperator unless it is null or equals either of two fixed
          // strings.
          if (!(target==ManifestStrings.ResolveString(-42020090)||target==ManifestStrings.ResolveString(-42023490) || target==null))
            a.ProcessOperator(target);
        }
        a.BeginKey(ManifestStrings.ResolveString(-42020098));
        GetAlign();
        a.BeginKey(ManifestStrings.ResolveString(-42020063));
        GetVAlign();
        a.BeginKey(ManifestStrings.ResolveString(-42020137));
        GroupElement20<Element> childGroup=GetChildren();
        if (childGroup!=null) childGroup.Accept(a);
        a.BeginKey(ManifestStrings.ResolveString(-42020046));
        TextElement4 styles=GetRowStyles();
        if (styles!=null) styles.Accept(a);
        a.BeginKey(ManifestStrings.ResolveString(-42045604));
        GroupElement20<TypedArrayElement> items=GetFieldItems();
        if (items==null)
          a.BeginBlock();
        if (items!=null) items.Accept(a);
        a.BeginKey(ManifestStrings.ResolveString(-42070551));
        System.Collections.Generic.IList<string> options=GetOptionValues();
        if (options==null)
          a.BeginBlock();
        // The option array holds this element's visitor only while each entry is read by index.
        // The finally detaches it even if a read throws.
        if (options!=null) {
          int count=options.Count;
          try {
            optionValues.SetVisitor(GetVisitor());
            for (int i=0;i<count;i++)
              _ = options[i];
          }
          finally {
            optionValues.SetVisitor(null);
          }
        }
        return;
      }
      catch (Exception x) {
        // Any exception in the walk is handed to the visitor together with this element, not
        // rethrown.
        a.ReportError(this,x);
        return;
      }
      finally {
        SetVisitor(null);
        a.EndElement(this);
      }
    }

    /// <summary>
    /// Reads the key that GetKeyKind marks required and that Accept visits first, as a string value
    /// rather than a name value.
    /// </summary>
    public string GetName3() {
      return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetName(string a) {
      SetStringValue(ManifestStrings.ResolveString(-42045466),a);
    }

    /// <summary>
    /// The header, footer, row style, cell style, border, padding, spacing, align and
    /// vertical-align accessors use name values. Name and target use string values.
    /// </summary>
    public string GetHeader() {
      return GetNameValue(ManifestStrings.ResolveString(-42020205));
    }

    public void SetHeader(string a) {
      SetNameValue(ManifestStrings.ResolveString(-42020205),a);
    }

    public string GetFooter() {
      return GetNameValue(ManifestStrings.ResolveString(-42008641));
    }

    public void SetFooter(string a) {
      SetNameValue(ManifestStrings.ResolveString(-42008641),a);
    }

    public string GetRowStyle() {
      return GetNameValue(ManifestStrings.ResolveString(-42072653));
    }

    public void SetRowStyle(string a) {
      SetNameValue(ManifestStrings.ResolveString(-42072653),a);
    }

    public string GetCellStyle() {
      return GetNameValue(ManifestStrings.ResolveString(-42020107));
    }

    public void SetCellStyle(string a) {
      SetNameValue(ManifestStrings.ResolveString(-42020107),a);
    }

    public string GetBorder() {
      return GetNameValue(ManifestStrings.ResolveString(-42008893));
    }

    public void SetBorder(string a) {
      SetNameValue(ManifestStrings.ResolveString(-42008893),a);
    }

    public string GetPadding() {
      return GetNameValue(ManifestStrings.ResolveString(-42074043));
    }

    public void SetPadding(string a) {
      SetNameValue(ManifestStrings.ResolveString(-42074043),a);
    }

    public string GetSpacing() {
      return GetNameValue(ManifestStrings.ResolveString(-42020119));
    }

    public void SetSpacing(string a) {
      SetNameValue(ManifestStrings.ResolveString(-42020119),a);
    }

    public string GetTarget() {
      return GetStringValue(ManifestStrings.ResolveString(-42020156));
    }

    public void SetTarget(string a) {
      SetStringValue(ManifestStrings.ResolveString(-42020156),a);
    }

    public string GetAlign() {
      return GetNameValue(ManifestStrings.ResolveString(-42020098));
    }

    public void SetAlign(string a) {
      SetNameValue(ManifestStrings.ResolveString(-42020098),a);
    }

    public string GetVAlign() {
      return GetNameValue(ManifestStrings.ResolveString(-42020063));
    }

    public void SetVAlign(string a) {
      SetNameValue(ManifestStrings.ResolveString(-42020063),a);
    }

    /// <summary>
    /// Clears the four cached wrappers after the base reset.
    /// </summary>
    public override void ResetElements() {
      base.ResetElements();
      children=null;
      rowStyles=null;
      fieldItems=null;
      optionValues=null;
    }

}
