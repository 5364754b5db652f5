/*
 * Presents a dictionary atom as an indexed, named image element. It has a caption name, numeric
 * width and height, a visibility flag, and linked frame and caption elements. GetKeyKind marks
 * eight keys as Known after the base class, and CollectKeys adds four of them. Accept walks the
 * keys in order, reports only values that differ from fixed strings or from 1, and recurses into
 * the frame and caption elements. ResetElements drops those two cached links.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ImageElement : NamedIndexedElement {

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element frameLink;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element captionLink;

    /// <summary>
    /// Leaves the owned flag as the base class sets it. The element-based constructor can override
    /// it with Owned or Borrowed.
    /// </summary>
    public ImageElement() {}

    public ImageElement(Atom a,IndirectObject b):this() {
      if (!Initialize(a,b))
        throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }

    public ImageElement(IndirectObject a):this() {
      if (!Initialize(a))
        throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }

    public ImageElement(Element a,CreateMode b=CreateMode.Default):this() {
      if (b==CreateMode.Owned) SetOwnsAtom(true);
      if (b==CreateMode.Borrowed) SetOwnsAtom(false);
      AttachDocument(a.GetDocument());
    }

    internal override void CollectKeys(List<string> a) {
      base.CollectKeys(a);
      a.AddRange(
        new string[]{ManifestStrings.ResolveString(-42020882),ManifestStrings.ResolveString(-42031138),ManifestStrings.ResolveString(-42032082),ManifestStrings.ResolveString(-42032070)}
      );
    }

    /// <summary>
    /// Any key the base class classifies keeps that answer. Of the rest, eight keys are Known and
    /// all others come back as None.
    /// </summary>
    public override ElementFlags GetKeyKind(string a) {
      ElementFlags b = base.GetKeyKind(a);
      if (b!=ElementFlags.None) return b;
      if (a==ManifestStrings.ResolveString(-42045466))
        return ElementFlags.Known;
      if (a==ManifestStrings.ResolveString(-42020882))
        return ElementFlags.Known;
      if (a==ManifestStrings.ResolveString(-42031227))
        return ElementFlags.Known;
      if (a==ManifestStrings.ResolveString(-42031138))
        return ElementFlags.Known;
      if (a==ManifestStrings.ResolveString(-42032082))
        return ElementFlags.Known;
      if (a==ManifestStrings.ResolveString(-42032070))
        return ElementFlags.Known;
      if (a==ManifestStrings.ResolveString(-42032119))
        return ElementFlags.Known;
      if (a==ManifestStrings.ResolveString(-42031128))
        return ElementFlags.Known;
      return b;
    }

    public override void Accept(ContentVisitor a) {
      try {
        if (!a.BeginElement(this))
          return;
        base.Accept(a);
        SetVisitor(a);
        a.BeginKey(ManifestStrings.ResolveString(-42045466));
        { string name=GetName4();
          if (!(name==ManifestStrings.ResolveString(-42023521) || name==null))
            a.ProcessOperator(name);
        }
        a.BeginKey(ManifestStrings.ResolveString(-42020882));
        { int? index=GetIndex();
          if (index==null)
            a.BeginBlock();
          if (index!=null && index.Value!=1)
            a.ProcessOperator(index.ToString());
        }
        a.BeginKey(ManifestStrings.ResolveString(-42031227));
        GetCaption();
        a.BeginKey(ManifestStrings.ResolveString(-42031138));
        if (GetWidth()==null)
          a.BeginBlock();
        a.BeginKey(ManifestStrings.ResolveString(-42032082));
        if (GetHeight()==null)
          a.BeginBlock();
        a.BeginKey(ManifestStrings.ResolveString(-42032070));
        // The frame's name is checked only when its atom is a NameAtom. The name is reported
        // unless it is null or matches one of twenty-one fixed strings. The frame is then visited
        // whatever its atom type.
        Element frame=GetFrameElement();
        if (frame!=null && frame.GetAtom() is NameAtom) {
          { string frameName=((NameAtom)frame.GetAtom()).Text;
            if (!(frameName==ManifestStrings.ResolveString(-42032109) ||
                  frameName==ManifestStrings.ResolveString(-42032029) ||
                  frameName==ManifestStrings.ResolveString(-42032013) ||
                  frameName==ManifestStrings.ResolveString(-42032061) ||
                  frameName==ManifestStrings.ResolveString(-42031957) ||
                  frameName==ManifestStrings.ResolveString(-42032611) ||
                  frameName==ManifestStrings.ResolveString(-42021223) ||
                  frameName==ManifestStrings.ResolveString(-42031996) ||
                  frameName==ManifestStrings.ResolveString(-42031984) ||
                  frameName==ManifestStrings.ResolveString(-42031892) ||
                  frameName==ManifestStrings.ResolveString(-42031880) ||
                  frameName==ManifestStrings.ResolveString(-42031884) ||
                  frameName==ManifestStrings.ResolveString(-42023162) ||
                  frameName==ManifestStrings.ResolveString(-42031930) ||
                  frameName==ManifestStrings.ResolveString(-42031919) ||
                  frameName==ManifestStrings.ResolveString(-42031840) ||
                  frameName==ManifestStrings.ResolveString(-42031821) ||
                  frameName==ManifestStrings.ResolveString(-42031870) ||
                  frameName==ManifestStrings.ResolveString(-42031851) ||
                  frameName==ManifestStrings.ResolveString(-42031949) ||
                  frameName==ManifestStrings.ResolveString(-42022440) ||
                  frameName==null))
              a.ProcessOperator(frameName);
          }
        }
        if (frame!=null)
          frame.Accept(a);
        a.BeginKey(ManifestStrings.ResolveString(-42032119));
        GetVisible();
        a.BeginKey(ManifestStrings.ResolveString(-42031128));
        // The caption link follows the same pattern as the frame, with a single excluded string.
        Element caption=GetCaptionElement();
        if (caption!=null && caption.GetAtom() is NameAtom) {
          { string captionName=((NameAtom)caption.GetAtom()).Text;
            if (!(captionName==ManifestStrings.ResolveString(-42073155) || captionName==null))
              a.ProcessOperator(captionName);
          }
        }
        if (caption!=null)
          caption.Accept(a);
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

    /// <summary>
    /// Reads a name value under a different key from the caption link that Accept visits last.
    /// </summary>
    public string GetCaption() {
      return GetNameValue(ManifestStrings.ResolveString(-42031227));
    }

    public void SetCaption(string a) {
      SetNameValue(ManifestStrings.ResolveString(-42031227),a);
    }

    public double? GetWidth() {
      return GetDoubleValue(ManifestStrings.ResolveString(-42031138));
    }

    public void SetWidth(double? a) {
      SetDoubleValue(ManifestStrings.ResolveString(-42031138),a);
    }

    public double? GetHeight() {
      return GetDoubleValue(ManifestStrings.ResolveString(-42032082));
    }

    public void SetHeight(double? a) {
      SetDoubleValue(ManifestStrings.ResolveString(-42032082),a);
    }

    public bool? GetVisible() {
      return GetBoolValue(ManifestStrings.ResolveString(-42032119));
    }

    public void SetVisible(bool? a) {
      SetBoolValue(ManifestStrings.ResolveString(-42032119),a);
    }

    public override void ResetElements() {
      base.ResetElements();
      frameLink=null;
      captionLink=null;
    }

    /// <summary>
    /// A static holder for one factory shared by every ImageElement in the process. ResetElements
    /// does not clear it.
    /// </summary>
    private static class SharedState {
      public static Element.ElementFactory Shared;
    }

}
