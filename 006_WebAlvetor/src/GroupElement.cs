/*
 * Presents a dictionary atom as an element that carries label, title and href values and
 * references to a parent and a child element. GetKeyKind marks five keys as Known after consulting
 * the base class. Accept walks those keys in order and recurses into the parent and child through
 * their own Accept. ResetElements drops the two cached links.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal partial class GroupElement : Element {

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element parentLink;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element childLink;

    /// <summary>
    /// Unlike the form and display elements, this constructor leaves the owned flag as the base
    /// class sets it. Only the element-based constructor with Owned or Borrowed changes it.
    /// </summary>
    public GroupElement() {}

    public GroupElement(Atom a,IndirectObject b):this() {
      if (!Initialize(a,b))
        throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }

    public GroupElement(IndirectObject a):this() {
      if (!Initialize(a))
        throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }

    public GroupElement(Element a,CreateMode b=CreateMode.Default):this() {
      if (b==CreateMode.Owned) SetOwnsAtom(true);
      if (b==CreateMode.Borrowed) SetOwnsAtom(false);
      AttachDocument(a.GetDocument());
    }

    public override bool Initialize(Atom a,IndirectObject b) {
      return base.Initialize(a,b) && GetAtom() is DictAtom;
    }

    internal override void CollectKeys(List<string> a) {
      base.CollectKeys(a);
      a.AddRange(
        new string[]{ManifestStrings.ResolveString(-42045496)}
      );
    }

    /// <summary>
    /// Only five keys are classified here, each as Known. Any other key returns the base result,
    /// which is None at that point.
    /// </summary>
    public override ElementFlags GetKeyKind(string a) {
      ElementFlags b = base.GetKeyKind(a);
      if (b!=ElementFlags.None) return b;
      if (a==ManifestStrings.ResolveString(-42045466))
        return ElementFlags.Known;
      if (a==ManifestStrings.ResolveString(-42045496))
        return ElementFlags.Known;
      if (a==ManifestStrings.ResolveString(-42059125))
        return ElementFlags.Known;
      if (a==ManifestStrings.ResolveString(-42018322))
        return ElementFlags.Known;
      if (a==ManifestStrings.ResolveString(-42072899))
        return ElementFlags.Known;
      return b;
    }

    /// <summary>
    /// EndElement is paired with every BeginElement call, even when BeginElement returns false or
    /// an exception is reported. The visitor is attached only for the duration of the walk.
    /// </summary>
    public override void Accept(ContentVisitor a) {
      try {
        if (!a.BeginElement(this))
          return;
        base.Accept(a);
        SetVisitor(a);
        a.BeginKey(ManifestStrings.ResolveString(-42045466));
        { string label=GetLabel();
          if (!(label==ManifestStrings.ResolveString(-42070201) || label==null))
            a.ProcessOperator(label);
        }
        a.BeginKey(ManifestStrings.ResolveString(-42045496));
        { string title=GetTitle();
          // A null title triggers BeginBlock. A non-null title goes to ProcessOperator unless it
          // equals either of two fixed strings.
          if (title==null)
            a.BeginBlock();
          if (!(title==ManifestStrings.ResolveString(-42021036)||title==ManifestStrings.ResolveString(-42020947) || title==null))
            a.ProcessOperator(title);
        }
        a.BeginKey(ManifestStrings.ResolveString(-42059125));
        GetHref();
        a.BeginKey(ManifestStrings.ResolveString(-42018322));
        // The parent is visited before the child, each through its own Accept. A null link
        // produces only its BeginKey.
        Element parent=GetParent();
        if (parent!=null) parent.Accept(a);
        a.BeginKey(ManifestStrings.ResolveString(-42072899));
        Element child=GetChild();
        if (child!=null) child.Accept(a);
        return;
      }
      catch (Exception x) {
        a.ReportError(this,x);
        return;
      }
      finally {
        SetVisitor(null);
        a.EndElement(this);
      }
    }

    public string GetLabel() {
      return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetLabel(string a) {
      SetStringValue(ManifestStrings.ResolveString(-42045466),a);
    }

    public string GetTitle() {
      return GetStringValue(ManifestStrings.ResolveString(-42045496));
    }

    public void SetTitle(string a) {
      SetStringValue(ManifestStrings.ResolveString(-42045496),a);
    }

    public string GetHref() {
      return GetNameValue(ManifestStrings.ResolveString(-42059125));
    }

    public void SetHref(string a) {
      SetNameValue(ManifestStrings.ResolveString(-42059125),a);
    }

    /// <summary>
    /// Drops both cached links after the base reset.
    /// </summary>
    public override void ResetElements() {
      base.ResetElements();
      parentLink=null;
      childLink=null;
    }

}
