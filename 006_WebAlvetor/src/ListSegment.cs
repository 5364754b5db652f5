/*
 * Holds several separate helpers of the document model. ListSegment presents a window of another
 * IList as a list of its own: it shifts every index by an offset and keeps its count in step as it
 * inserts into or removes from the underlying list. StyledElement2 and ContainerElement17 require
 * a dictionary atom and report their keys to a ContentVisitor in a fixed order between
 * BeginElement and EndElement, while OpacityElement builds a brush node for an annotation.
 * ColorTransform4 scales and offsets color channels. FontFace resolves one font handle per text
 * style from a base face and caches it. ReferenceSlot holds either a text value or the index of
 * another slot whose fields it copies when resolved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using WebAlvetor.IG.Elements;
using zm = WebAlvetor.IG.Atoms;

/// <summary>
/// A view of count items starting at offset in list; it owns no storage, so every read and write
/// goes to list, and changes made to list from outside shift what the view shows. Example: offset 2
/// and count 3 over a ten-item list cover list[2] to list[4]; this[1] reads list[3], and Add
/// inserts at list[5] and raises count to 4.
/// </summary>
internal sealed class ListSegment<T0> : IList<T0>, ICollection<T0>, IEnumerable<T0>, IEnumerable {
  private IList<T0> list;
  private int offset,count;
  /// <summary>
  /// Stores the range as given with no check against the list's length; a range past the end fails
  /// only when an item is read.
  /// </summary>
  public ListSegment(IList<T0> a,int b,int e) {this.list=a;this.offset=b;this.count=e;}
  public int Count => this.count;
  public bool IsReadOnly => this.list.IsReadOnly;
  public T0 this[int a] {
    get {
      // Bounds are checked against the segment's count, not the underlying list, so index 3 of a
      // three-item segment throws even when list has more items.
      if (a<0||a>=this.count) throw new IndexOutOfRangeException(ManifestStrings.ResolveString(-42188591));
      return this.list[this.offset+a];
    }
    set {
      if (a<0||a>=this.count) throw new IndexOutOfRangeException(ManifestStrings.ResolveString(-42188591));
      this.list[this.offset+a]=value;
    }
  }
  /// <summary>
  /// Moves the window without touching the list or checking bounds; every later call uses the new
  /// offset and count.
  /// </summary>
  public void SetRange(int a,int b) {
    this.offset=a;this.count=b;
  }
  public void Clear() {
    if (this.count<=0) return;
    // When the segment covers the whole list, one Clear on list is enough.
    if (this.offset==0&&this.count==this.list.Count) {
      this.list.Clear();
    } else if (this.list is List<T0> a) {
      a.RemoveRange(this.offset,this.count);
    } else {
      // Other lists lose items one at a time from the last index down, so each RemoveAt leaves the
      // indices still to be removed where they were.
      int e=this.offset+this.count;
      while (e>this.offset) {
        e--;
        this.list.RemoveAt(e);
      }
    }
    this.count=0;
  }
  public bool Contains(T0 a) {
    if (this.count<=0) return false;
    // The whole-list case uses the list's own Contains; arrays and List<T0> search only the window
    // through ranged IndexOf; any other list is scanned with the default equality comparer.
    if (this.offset==0&&this.count==this.list.Count) return this.list.Contains(a);
    if (this.list is T0[] c2) return Array.IndexOf(c2,a,this.offset,this.count)>=0;
    if (this.list is List<T0> a0) return a0.IndexOf(a,this.offset,this.count)>=0;
    var a1=EqualityComparer<T0>.Default;
    for (int i=this.offset;i<this.offset+this.count;i++) {
      if (a1.Equals(this.list[i],a)) return true;
    }
    return false;
  }
  /// <summary>
  /// Inserts just past the window, which lands in the middle of list when items follow the segment;
  /// count grows by one so the new item falls inside.
  /// </summary>
  public void Add(T0 a) {
    this.list.Insert(this.offset+this.count,a);this.count++;
  }
  public bool Remove(T0 a) {
    // A read-only list is rejected before any search, even when the item is absent.
    if (this.list.IsReadOnly) throw new NotSupportedException();
    if (this.count<=0) return false;
    // For the whole list, list.Remove decides, and count drops only when it found the item.
    if (this.offset==0&&this.count==this.list.Count) {
      if (!this.list.Remove(a)) return false;
      this.count--;return true;
    }
    int e;
    if (this.list is List<T0> a0) {
      e=a0.IndexOf(a,this.offset,this.count);
      if (e<0) return false;
    } else {
      var a1=EqualityComparer<T0>.Default;
      // The loop leaves e at offset+count when nothing matched, which the next test turns into
      // false; only the first match is removed.
      for (e=this.offset;e<this.offset+this.count;e++) {
        if (a1.Equals(this.list[e],a)) break;
      }
      if (e>=this.offset+this.count) return false;
    }
    this.list.RemoveAt(e);
    this.count--;
    return true;
  }
  public void CopyTo(T0[] a,int b) {
    // An empty segment returns before the array is checked, so a null or too-small array passes
    // when count is zero.
    if (this.count<=0) return;
    if (a==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42188494));
    // Example: with a ten-slot array, start index 8 and count 3 pass this test but fail the next
    // one, since 8+3 exceeds 10.
    if (b<0||b>=a.Length) throw new IndexOutOfRangeException(ManifestStrings.ResolveString(-42188535));
    if (b+this.count>a.Length) throw new ArgumentException(ManifestStrings.ResolveString(-42062060),ManifestStrings.ResolveString(-42188433));
    if (this.offset==0&&this.count==this.list.Count) {
      this.list.CopyTo(a,b);
      return;
    }
    if (this.list is T0[] b0) {
      Array.Copy(b0,this.offset,a,b,this.count);
      return;
    }
    if (this.list is List<T0> a0) {
      a0.CopyTo(this.offset,a,b,this.count);
      return;
    }
    for (int i=0;i<this.count;i++) {
      a[b+i]=this.list[this.offset+i];
    }
  }
  public int IndexOf(T0 a) {
    if (this.count<=0) return -1;
    // Results are positions within the segment: a match at list[7] with offset 5 returns 2, and -1
    // means no match inside the window.
    if (this.offset==0&&this.count==this.list.Count) return this.list.IndexOf(a);
    if (this.list is T0[] c2) {
      int d=Array.IndexOf(c2,a,this.offset,this.count);
      return d<0?-1:d-this.offset;
    }
    if (this.list is List<T0> a0) {
      int d=a0.IndexOf(a,this.offset,this.count);
      return d<0?-1:d-this.offset;
    }
    var a1=EqualityComparer<T0>.Default;
    for (int i=this.offset;i<this.offset+this.count;i++) {
      if (a1.Equals(this.list[i],a)) return i-this.offset;
    }
    return -1;
  }
  public void Insert(int a,T0 b) {
    // a may equal count, which inserts just after the segment's last item.
    if (a<0||a>this.count) throw new IndexOutOfRangeException(ManifestStrings.ResolveString(-42188591));
    this.list.Insert(this.offset+a,b);
    this.count++;
  }
  public void RemoveAt(int a) {
    if (a<0||a>=this.count) throw new IndexOutOfRangeException(ManifestStrings.ResolveString(-42188591));
    // Items after the removed one, inside the segment and past it, move down by one in list.
    this.list.RemoveAt(this.offset+a);
    this.count--;
  }
  IEnumerator IEnumerable.GetEnumerator() {
    return GetEnumerator();
  }
  /// <summary>
  /// Reads list lazily by absolute index; offset and count are read again on each step, so Add,
  /// Remove or SetRange during enumeration change which items are yielded instead of raising an
  /// error.
  /// </summary>
  public IEnumerator<T0> GetEnumerator() {
    for (int i=this.offset;i<this.offset+this.count;i++) {
      yield return this.list[i];
    }
  }
}

internal sealed class OpacityElement : Annotation2 {
  private ElementNode3 brush;
  /// <summary>
  /// Builds a new brush in the document that owns the appearance and fills it from the arguments: b
  /// as weights, a rectangle from the bounds Annotation2.GetBounds gives for b with 0.5, then the
  /// components of e as color and of g as fractions.
  /// </summary>
  public OpacityElement(Document2 a,double[] b,PdfColor e,PdfColor g) : base(a,ManifestStrings.ResolveString(-42375835)) {
            this.SetBrush(new ElementNode3(this.GetAppearance().GetOwningDocument()));this.GetBrush().SetWeights(b);this.GetBrush().SetRect(new RectangleElement(ArrayAtom.FindArray(Annotation2.GetBounds(b,0.5)),this));this.GetBrush().SetColor(e.Components);this.GetBrush().SetFractions(g.Components);
  }
  /// <summary>
  /// Wraps an existing handle; the brush is created over this element rather than as a new node.
  /// </summary>
  internal OpacityElement(NativeThingHandle a,ObjectCollection b) : base(a,b) {
            this.SetBrush(new ElementNode3(this));
  }
  public ElementNode3 GetBrush() {
            return this.brush;
  }
  private void SetBrush(ElementNode3 a) {
            this.brush=a;
  }
  public void SetOpacity(double a) {
            // Values of zero or below leave the brush untouched. Otherwise a ShapeElement style is
            // created on first use and then given a fixed label and a as its scale, so repeated
            // calls overwrite the scale.
            if (a>0){if (this.GetBrush().GetStyle()==null){this.GetBrush().SetStyle(new ShapeElement(this.GetBrush(), 0));}this.GetBrush().GetStyle().SetLabel(ManifestStrings.ResolveString(-42070798));this.GetBrush().GetStyle().SetScale(a);}
  }
}

internal sealed class StyledElement2 : Element {
  public StyledElement2() {
  }
  public StyledElement2(zm.Atom a,IndirectObject b) : this() {
            // Initialize fails, and the constructor throws, when the base rejects the atom or the
            // atom is not a DictAtom.
            if (!this.Initialize(a,b)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
  }
  public StyledElement2(IndirectObject a) : this() {
            if (!this.Initialize(a)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
  }
  /// <summary>
  /// CreateMode 1 makes the element own its atom and 2 marks it as not owning; the default 0 keeps
  /// the base setting. In every case the element joins a's document.
  /// </summary>
  public StyledElement2(Element a,CreateMode b = 0) : this() {
            if ((b==(CreateMode)1)) this.SetOwnsAtom(true);
            if ((b==(CreateMode)2)) this.SetOwnsAtom(false);
            this.AttachDocument(a.GetDocument());
  }
  public override bool Initialize(zm.Atom a,IndirectObject b) {
            return base.Initialize(a,b)&&(this.GetAtom() is DictAtom);
  }
  public override ElementFlags GetKeyKind(string a) {
            // Kinds the base knows win; only keys it reports as 0 get the local flags, and unknown
            // keys stay 0.
            var b=base.GetKeyKind(a);
            if (b!=0) return b;
            if (a==ManifestStrings.ResolveString(-42045466)) b=(ElementFlags)4096;
            else if (a==ManifestStrings.ResolveString(-42067452)) b=(ElementFlags)1024;
            else if (a==ManifestStrings.ResolveString(-42067436)) b=(ElementFlags)1024;
            return b;
  }
  public override void Accept(ContentVisitor a) {
            try {
              // EndElement sits in finally, so it runs when BeginElement returns false, after a
              // normal walk and after an exception; exceptions go to ReportError and are not
              // rethrown.
              if (!a.BeginElement(this)){return;}
                base.Accept(a);
                // The visitor is kept only for the walk and cleared in finally.
                this.SetVisitor(a);
                a.BeginKey(ManifestStrings.ResolveString(-42045466));
                string e=this.GetLabel();
                // A null label, or one equal to the fixed string, yields only the key and no
                // operator.
                if ((e!=ManifestStrings.ResolveString(-42067353))&&(e!=null)){a.ProcessOperator(e);}
                a.BeginKey(ManifestStrings.ResolveString(-42067452));
                string f=this.GetTooltip();
                // The tooltip is skipped when null or equal to any of three fixed strings.
                if ((((f!=ManifestStrings.ResolveString(-42072751))&&(f!=ManifestStrings.ResolveString(-42073366)))&&(f!=ManifestStrings.ResolveString(-42059125)))&&(f!=null)){a.ProcessOperator(f);}
                a.BeginKey(ManifestStrings.ResolveString(-42067436));
                this.GetWidth();
                return;
            } catch (Exception g) {
                  a.ReportError(this,g);
                  return;
            } finally {
                  this.SetVisitor(null);a.EndElement(this);
            }
  }
  public string GetLabel() {
            return this.GetStringValue(ManifestStrings.ResolveString(-42045466));
  }
  public void SetLabel(string a) {
            this.SetStringValue(ManifestStrings.ResolveString(-42045466),a);
  }
  public string GetTooltip() {
            return this.GetStringValue(ManifestStrings.ResolveString(-42067452));
  }
  public void SetTooltip(string a) {
            this.SetStringValue(ManifestStrings.ResolveString(-42067452),a);
  }
  public double? GetWidth() {
            return this.GetDoubleValue(ManifestStrings.ResolveString(-42067436));
  }
  public void SetWidth(double? a) {
            this.SetDoubleValue(ManifestStrings.ResolveString(-42067436),a);
  }
  public override void ResetElements() {
            base.ResetElements();
  }
}

internal sealed partial class ContainerElement17 : Element {
  /// <summary>
  /// Child elements for three of the keys; ResetElements sets all three to null.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected IndexedListElement keyList;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected Element firstElement,secondElement;
  public ContainerElement17() {
  }
  public ContainerElement17(zm.Atom a,IndirectObject b) : this() {
            if (!this.Initialize(a,b)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
  }
  public ContainerElement17(IndirectObject a) : this() {
            if (!this.Initialize(a)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
  }
  public ContainerElement17(Element a,CreateMode b = 0) : this() {
            if ((b==(CreateMode)1)) this.SetOwnsAtom(true);
            if ((b==(CreateMode)2)) this.SetOwnsAtom(false);
            this.AttachDocument(a.GetDocument());
  }
  public override bool Initialize(zm.Atom a,IndirectObject b) {
            return base.Initialize(a,b)&&(this.GetAtom() is DictAtom);
  }
  internal override void CollectKeys(List<string> a) {
            base.CollectKeys(a);
            // Adds exactly one key after the base's keys.
            a.AddRange(new string[]{ManifestStrings.ResolveString(-42017223)});
  }
  public override ElementFlags GetKeyKind(string a) {
            var b=base.GetKeyKind(a);
            if (b!=0) return b;
            // These four keys get flag 1 when the base reports 0 for them.
            if (a==ManifestStrings.ResolveString(-42045466)
                ||a==ManifestStrings.ResolveString(-42017223)
                ||a==ManifestStrings.ResolveString(-42018322)
                ||a==ManifestStrings.ResolveString(-42072899)) b=(ElementFlags)1;
            return b;
  }
  public override void Accept(ContentVisitor a) {
            try {
              // Visits label, key list, first element and second element in that order; as in
              // StyledElement2, EndElement still runs from finally when BeginElement declines or
              // an exception is reported.
              if (!a.BeginElement(this)){return;}
                base.Accept(a);
                this.SetVisitor(a);
                a.BeginKey(ManifestStrings.ResolveString(-42045466));
                var b=this.GetLabel();
                if ((b!=ManifestStrings.ResolveString(-42022764))&&(b!=null)){a.ProcessOperator(b);}
                a.BeginKey(ManifestStrings.ResolveString(-42017223));
                var f=this.GetKeyList();
                // A missing key list is reported as BeginBlock, so the visitor still gets a call
                // for that key; a present one visits itself.
                if (f==null){a.BeginBlock();}
                if (f!=null){f.Accept(a);}
                a.BeginKey(ManifestStrings.ResolveString(-42018322));
                var h=this.GetFirstElement();
                // A missing first or second element leaves only its key reported.
                if (h!=null){h.Accept(a);}
                a.BeginKey(ManifestStrings.ResolveString(-42072899));
                var j=this.GetSecondElement();
                if (j!=null){j.Accept(a);}
                return;
            } catch (Exception m) {
                  a.ReportError(this,m);
                  return;
            } finally {
                  this.SetVisitor(null);a.EndElement(this);
            }
  }
  public string GetLabel() {
            return this.GetStringValue(ManifestStrings.ResolveString(-42045466));
  }
  public void SetLabel(string a) {
            this.SetStringValue(ManifestStrings.ResolveString(-42045466),a);
  }
  public override void ResetElements() {
            base.ResetElements();
            // The base resets first, then the held children are dropped.
            this.keyList=null;this.firstElement=null;this.secondElement=null;
  }
}

[StructLayout(LayoutKind.Auto)]
internal struct ColorTransform4 : ISystemSnapshot {
  /// <summary>
  /// Per-channel factors in fixed point, with offsets in byte units.
  /// </summary>
  public FixedPoint red,green,blue;
  public short redOffset,greenOffset,blueOffset;
  [System.Runtime.CompilerServices.SpecialName]public ColorKind GetPrimaryInfo() {
            // Always reports kind 0.
            return 0;
  }
  public NumericOperation GetSecondaryInfo() {
            // Passes this struct by reference to ChannelFactors.
            return new ChannelFactors(ref this);
  }
  void ISystemSnapshot.ReadMetrics(out double a,out double b,out double e,out double g,out double i,out double m,out double p,out double r,out double s,out double t,out double v,out double x,out double y,out double bz,out double ca,out double cb,out double cc,out double cd,out double ce,out double cf) {
            // Spreads the transform over twenty outputs: the red, green and blue factors go to a,
            // m and v; cb is 1; each offset divided by 255 goes to cc, cd and ce; all the rest are
            // 0. Example: redOffset 51 gives cc = 0.2.
            a=this.red.ToFloat();i=g=e=b=0;m=this.green.ToFloat();t=s=r=p=0;v=this.blue.ToFloat();ca=bz=y=x=0;cb=1;cc=this.redOffset/255.0;cd=this.greenOffset/255.0;ce=this.blueOffset/255.0;cf=0;
  }
  public Color32 Normalize(Color32 a) {
            // The first byte of a passes through unchanged; each of the next three is multiplied
            // by the red, green and blue factor in turn, offset, and clamped to a byte. Example:
            // factor 0.5, channel 200 and offset 10 give 110.
            return Color32.FromBytes(a.R,NumericHelper.ClampToByte(this.red.ToSingle()*a.G+this.redOffset),NumericHelper.ClampToByte(this.green.ToSingle()*a.B+this.greenOffset),NumericHelper.ClampToByte(this.blue.ToSingle()*a.A+this.blueOffset));
  }
  [System.Runtime.CompilerServices.SpecialName]public bool IsEnabled() {
            // True only for the identity: all offsets 0 and every factor exactly one.
            return this.redOffset==0&&this.greenOffset==0&&this.blueOffset==0&&this.red.IsOne()&&this.green.IsOne()&&this.blue.IsOne();
  }
  bool ISystemSnapshot.IsReady() {
            // The snapshot state queries return constants: true for each flag and 1.0 for the
            // ratio.
            return true;
  }
  bool ISystemSnapshot.IsConnected() {
            return true;
  }
  bool ISystemSnapshot.IsActive() {
            return true;
  }
  double ISystemSnapshot.GetRatio() {
            return 1.0;
  }
}

[StructLayout(LayoutKind.Auto)]
internal partial struct FontFace : IStringAccessor<FontFace> {
  /// <summary>
  /// Filled once on first use; the barrier comes before publishing so another thread never sees the
  /// field set before its array is filled. Two threads racing may each build an equal array.
  /// </summary>
  private static string[] familyNamesB,familyNamesC;
  private string name;
  internal FontHandle BaseFace;
  internal bool isExplicit;
  /// <summary>
  /// Bit 1&lt;&lt;style is set once the matching face slot holds a resolved handle; the four fields
  /// below are those slots.
  /// </summary>
  private int cachedStyles;
  private FontHandle regularFace,boldFace,italicFace,boldItalicFace;
  internal void SetFace(FontHandle a) {
            this.SetFace(a,false);
  }
  public bool TrySetFamily(string a) {
            var b=FontHandle.FindByFamily(a);
            // A handle that reports IsSatisfied is refused with false and leaves the face
            // unchanged; otherwise it becomes the explicit base face.
            if (b.IsSatisfied()){return false;}
            this.SetFace(b,true);return true;
  }
  public bool TrySetFamily(FormatKind2 a) {
            return this.TrySetFamily(a,out _);
  }
  public bool TrySetFamily(FormatKind2 a,out bool b) {
            // For each known kind, a name lookup runs first; when its result reports IsSatisfied,
            // a fixed handle from FontDescriptor2 replaces it and b becomes true. Unknown kinds
            // return false and change nothing. The chosen handle is always set as non-explicit.
            b=false;FontHandle c;
            switch(a){case 0:
                  c=FontHandle.FindByFamily(ManifestStrings.ResolveString(-42188053));if (c.IsSatisfied()){b=true;c=FontDescriptor2.GetRegularHandle();}
                  break;
            case (FormatKind2)1:
                  if (familyNamesB==null){var g=new[]{ManifestStrings.ResolveString(-42188035),ManifestStrings.ResolveString(-42188069),ManifestStrings.ResolveString(-42188073)};Thread.MemoryBarrier();familyNamesB=g;}
                  c=FontHandle.FindByFamily(familyNamesB);if (c.IsSatisfied()){b=true;c=FontDescriptor2.GetRegularHandleB();}
                  break;
            case (FormatKind2)2:
                  if (familyNamesC==null){var i=new[]{ManifestStrings.ResolveString(-42188000),ManifestStrings.ResolveString(-42187978)};Thread.MemoryBarrier();familyNamesC=i;}
                  c=FontHandle.FindByFamily(familyNamesC);if (c.IsSatisfied()){b=true;c=FontDescriptor2.GetRegularHandleC();}
                  break;
            default:return false;
            }

            this.SetFace(c,false);return true;
  }
  internal void SetFace(FontHandle a,bool b) {
            // When the face is not explicit it is filed under the style slot matching its own
            // weight and italic flag. cachedStyles is then reset to that single bit, so every
            // other style is derived again on demand. An explicit face fills no slot and clears
            // cachedStyles, so every style is derived again on demand.
            if (!b){var c=TextStyle.Regular;if (a.Weight()>=700){c|=TextStyle.Bold;}if (a.IsItalic()){c|=TextStyle.Italic;}switch(c){default:this.regularFace=a;break;case TextStyle.Bold:this.boldFace=a;break;case TextStyle.Italic:this.italicFace=a;break;case TextStyle.Bold|TextStyle.Italic:this.boldItalicFace=a;break;}this.cachedStyles=1<<(int)c;}else{this.cachedStyles=0;}this.name=null;this.BaseFace=a;this.isExplicit=b;
  }
  internal static FontHandle DeriveFace(FontHandle a,TextStyle b,bool e) {
            // For a non-explicit base whose weight and italic flag already match b, a is returned
            // as is. Otherwise a face is asked for at weight 700 or 400 with b's italic flag. If
            // that handle reports IsSatisfied, a is returned instead when italic was asked and the
            // base is not a bold face on a non-bold request, or when the base is not italic; in
            // all other cases the new handle is returned.
            if ((e==false)&&((a.Weight()>=700==((b&TextStyle.Bold)!=0))&&(a.IsItalic()==((b&TextStyle.Italic)!=0)))){return a;}var f=a.GetFontWithStyle(default(NativeFontStore),(b&TextStyle.Bold)!=0?700:400,(b&TextStyle.Italic)!=0);var g=new FontHandle(f.Handle);if ((g.IsSatisfied())&&((((b&TextStyle.Bold)!=0||a.Weight()<700)&&(b&TextStyle.Italic)!=0)||!(a.IsItalic()))){return a;}
            return g;
  }
  [System.Runtime.CompilerServices.SpecialName]public string GetName() {
            if (this.name==null){
              // Uses the base family name when the regular face reports IsSatisfied, otherwise the
              // regular face's; the barrier comes before the name is published, and setting a new
              // face clears it.
              var c=this.GetStyledFace(TextStyle.Regular);string n=c.IsSatisfied()?this.BaseFace.FamilyName():c.FamilyName();Thread.MemoryBarrier();this.name=n;
            }
            return this.name;
  }
  public override string ToString() {
            return string.Format(ManifestStrings.ResolveString(-42188005),this.GetName());
  }
  public bool Validate([In]ref FontFace a) {
            var b=this.GetStyledFace(TextStyle.Regular);
            var e=a.GetStyledFace(TextStyle.Regular);
            // Faces match when their regular faces are equal and, if those report IsSatisfied,
            // their base faces are equal too.
            return b==e&&(!b.IsSatisfied()||this.BaseFace==a.BaseFace);
  }
  public override int GetHashCode() {
            int a=0;
            // Hashes the same handle Validate compares, the base face when the regular one reports
            // IsSatisfied, so matching faces hash alike.
            var b=this.GetStyledFace(TextStyle.Regular);HashCodeHelper.CombineHash(ref a,b.IsSatisfied()?this.BaseFace.GetHashCode():b.GetHashCode());return a;
  }
  private FontHandle GetStyledFace(TextStyle a) {
            // The ref local picks the slot from the Bold and Italic bits. Example: after a
            // non-explicit regular base, the first Bold request finds its bit clear, runs
            // DeriveFace, stores the result in boldFace and sets the bit; later Bold requests
            // return boldFace directly.
            ref var b=ref this.regularFace;
            switch(a&(TextStyle.Bold|TextStyle.Italic)){case TextStyle.Bold:

                  b=ref this.boldFace;break;
            case TextStyle.Italic:
                  b=ref this.italicFace;break;
            case TextStyle.Bold|TextStyle.Italic:
                  b=ref this.boldItalicFace;break;
            }
            // The bit tested is for a as passed, while the slot comes only from its Bold and
            // Italic bits.
            if ((this.cachedStyles&(1<<(int)a))==0){
              b=DeriveFace(this.BaseFace,a,this.isExplicit);Thread.MemoryBarrier();this.cachedStyles|=1<<(int)a;
            }
            return b;
  }
  public string GetNameAt(int a) {
            // Falls back to the base face when the regular face reports IsSatisfied.
            var b=this.GetStyledFace(TextStyle.Regular);if (b.IsSatisfied()){b=this.BaseFace;}
            return b.GetNameAt(a);
  }
  public bool IsSupported(TextStyle a) {
            // A style counts as supported when its resolved face does not report IsSatisfied.
            return !(this.GetStyledFace(a).IsSatisfied());
  }
  public int GetEmHeight(TextStyle a) {
            var b=this.GetStyledFace(a);
            // Each metric throws ArgumentException when the face for the style reports
            // IsSatisfied.
            if (b.IsSatisfied()){throw new ArgumentException();}
            return b.EmHeight();
  }
  public int GetCellAscent(TextStyle a) {
            var b=this.GetStyledFace(a);
            if (b.IsSatisfied()){throw new ArgumentException();}
            return b.Ascender();
  }
  public int GetCellDescent(TextStyle a) {
            var b=this.GetStyledFace(a);
            if (b.IsSatisfied()){throw new ArgumentException();}
            // The descender is negated, so the result has the opposite sign of the face's value.
            return -b.Descender();
  }
  public int GetLineSpacing(TextStyle a) {
            var b=this.GetStyledFace(a);
            if (b.IsSatisfied()){throw new ArgumentException();}
            return b.LineSpacing();
  }
}

internal sealed partial class ReferenceSlot {
  /// <summary>
  /// Holds either text or a pending index of another slot, plus attributes that Resolve can fill
  /// from that slot.
  /// </summary>
  private string valueText;
  private int? referenceIndex;
  private int ordinal;
  private ItemData attributes=new ItemData();
  public ReferenceSlot(int a) {this.ordinal=a;}
  public string GetValue() {
            return this.valueText;
  }
  public ItemData GetAttributes() {
            return this.attributes;
  }
  public void SetValue(string a) {
            // Reference text is kept only as its index, and valueText stays as it was. The index
            // is the text after the first ten characters, parsed with invariant culture, so
            // int.Parse throws FormatException for non-digits and OverflowException for values
            // beyond int.
            if (ReferenceSlot.IsReference(a)){this.referenceIndex=new int?(ReferenceSlot.ParseReferenceIndex(a));return;}
            this.valueText=a;
  }
  public int GetReferenceIndex() {
            // Throws InvalidOperationException when no index is pending, including after Resolve
            // has cleared it.
            return this.referenceIndex.Value;
  }
  public int GetOrdinal() {
            return this.ordinal;
  }
  public void SetOrdinal(int a) {
            this.ordinal=a;
  }
  public static bool IsReference(string a) {
            // Ordinal comparison, so case and culture never matter; null is not a reference.
            return a!=null&&a.StartsWith(ManifestStrings.ResolveString(-42300925),StringComparison.Ordinal);
  }
  public static int ParseReferenceIndex(string a) {
            return int.Parse(a.Substring(10),CultureInfo.InvariantCulture);
  }
  /// <summary>
  /// Copies b only when a is still null and b is not, so values already present are kept.
  /// </summary>
  private static void SetIfMissing<T0>(ref T0 a,T0 b) where T0:class {if (b!=null&&a==null){a=b;}}
  public bool HasField(ReferenceField a) {
            // Kinds outside 0 to 4 report false.
            switch(a){case 0:

                  return this.GetValue()!=null;
            case (ReferenceField)1:
                  return this.attributes.fileName!=null;
            case (ReferenceField)2:
                  return this.attributes.metadata!=null;
            case (ReferenceField)3:
                  return this.attributes.filePath!=null;
            case (ReferenceField)4:
                  return this.attributes.style!=null;
            }
            return false;
  }
  public void Resolve(IdSequenceList a) {
            // Looks up the target slot by the pending index; with no index there is nothing to do.
            if (!this.referenceIndex.HasValue){return;}var c=a[this.referenceIndex.Value];
            // Clears the index first, so later calls and a cycle of references back to this slot
            // do nothing.
            this.referenceIndex=default;
            // Resolving the target first lets chains of references pass their values along before
            // they are copied here.
            c.Resolve(a);
                          ReferenceSlot.SetIfMissing(ref this.valueText,c.valueText);
                          ReferenceSlot.SetIfMissing(ref this.GetAttributes().fileName,c.GetAttributes().fileName);
                          ReferenceSlot.SetIfMissing(ref this.GetAttributes().filePath,c.GetAttributes().filePath);
                          // Unlike the other fields, metadata from the target replaces this slot's
                          // own whenever the target has one.
                          if (c.GetAttributes().metadata!=null){this.GetAttributes().metadata=c.GetAttributes().metadata;}
  }
  public override string ToString() {
            // Prefix plus the ordinal in invariant digits, so IsReference accepts the result.
            return string.Concat(ManifestStrings.ResolveString(-42300925),this.ordinal.ToString(CultureInfo.InvariantCulture));
  }
}
