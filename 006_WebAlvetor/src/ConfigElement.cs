/*
 * Represents a dictionary-backed element with many typed attributes, says how each attribute key
 * is treated, and walks the element for a ContentVisitor. The constructors build it from an atom
 * or an indirect object, or attach it to another element's document. Initialize accepts only an
 * underlying DictAtom. GetKeyKind asks the base class first, then gives each key of its own a
 * Required, Optional, Inheritable, Fixed or Array flag. Accept announces every key in a fixed
 * order with BeginKey, passes selected string and name values to ProcessOperator, and visits child
 * elements. Typed getters and setters read and write the scalar attributes under the same keys,
 * and ResetElements clears the cached child fields.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ConfigElement:Element {
    /// <summary>
    /// Cached child list returned through GetChildren. While Accept loops over the list, the list
    /// is given the element's visitor, and the finally block takes it away again. ResetElements
    /// sets the field back to null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<Element>Children;
    /// <summary>
    /// Second cached child list, read through GetExtras. Accept and ResetElements treat it exactly
    /// like Children.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<Element>Extras;
    /// <summary>
    /// Single child visited under its own key in Accept. No visitor is set on it there; only its
    /// own Accept is called.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected SampleElement Kind;
    /// <summary>
    /// When this child's atom is a NameAtom, its text is sent to ProcessOperator. The child is then
    /// visited whatever its atom type.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element Label;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected SampleElement Style;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element Header;
    /// <summary>
    /// Accept visits this child only as a list, and only when its runtime type is a constructed
    /// ArrayElement&lt;&gt;. Prefix is handled the same way.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element Footer;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element Prefix;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element Suffix;
    /// <summary>
    /// Cached string list. Accept filters it against a fixed set of excluded strings before passing
    /// each remaining entry on.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string>Tags;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element Body;
    /// <summary>
    /// Cached number list. Accept compares its count with an expected size of 2.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double>Weights;
    /// <summary>
    /// Constructs a blank instance.
    /// </summary>
    public ConfigElement(){
    }
    // Constructs a new element from an atom.
    public ConfigElement(Atom a,IndirectObject b):this()
    {
      // Initialize must succeed. Here that also needs the underlying atom to be a DictAtom, as the
      // override below requires. A wrong atom type therefore ends in an ArgumentException instead
      // of a usable element.
      if(!Initialize(a,b))
        throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }
    // Constructs a new element from an indirect object.
    public ConfigElement(IndirectObject a):this()
    {
      // The single-argument form also throws ArgumentException when Initialize fails, with a
      // different resolved message from the two-argument form.
      if(!Initialize(a))
        throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }
    /// <summary>
    /// Constructs a new element in the document of the given element.
    /// </summary>
    /// <param name="a">The element whose document is used.</param>
    /// <param name="b">The creation mode.</param>
    public ConfigElement(Element a,CreateMode b=CreateMode.Default):
      this(){
      // With CreateMode.Default neither setter is called. The ownership flag keeps whatever the
      // blank constructor left; only Owned and Unowned change it.
      if(b==CreateMode.Owned)
        SetOwnsAtom(true);
      if(b==CreateMode.Unowned)
        SetOwnsAtom(false);
      // a is dereferenced here, so a null element throws NullReferenceException. The new element
      // uses a's document but is not placed among a's children by this constructor.
      AttachDocument(a.GetDocument());
    }
    /// <summary>
    /// Returns a value indicating whether the given atom and object is valid for this element.
    /// </summary>
    public override bool Initialize(Atom a,IndirectObject b){
      // The && short-circuits, so GetAtom is checked only after base.Initialize returns true. An
      // atom of any other kind, such as an ArrayAtom, makes the result false even though the base
      // accepted it.
      return base.Initialize(a,b) && GetAtom() is DictAtom;
    }
    /// <summary>
    /// Returns a flag defining the rules around the named attribute.
    /// </summary>
    public override ElementFlags GetKeyKind(string a){
      // Flags from the base class come first. This class classifies a key only when the base
      // reports None for it.
      ElementFlags b=base.GetKeyKind(a);
      if(b!=ElementFlags.None)
        return b;
      // A null key skips the switch and returns None.
      if(a!=null){
        int e=a.Length;
        // Keys are dispatched on their length and then on one character, so each key is compared
        // in full with at most two resolved strings. A key whose length has no case, for example 6
        // or 7 characters, returns None.
        switch(e){
          case 4:
            // For four-character keys the first character picks the one candidate string. 'T'
            // gives Required, while 'F' and 'U' give Optional.
            switch(a[0]){
              case 'F':
                if(a==ManifestStrings.ResolveString(-42072043))
                  b=ElementFlags.Optional;
                break;
              case 'T':
                if(a==ManifestStrings.ResolveString(-42045466))
                  b=ElementFlags.Required;
                break;
              case 'U':
                if(a==ManifestStrings.ResolveString(-42023797))
                  b=ElementFlags.Optional;
                break;
            }
            break;
          case 2:
            // For two-character keys the second character (index 1) picks the branch. For example,
            // a key with 'A' at index 1 is compared with two strings: the first match gives
            // Required, the second Inheritable.
            switch(a[1]){
              case 'A':
                if(a==ManifestStrings.ResolveString(-42011674))
                  b=ElementFlags.Required;
                else if(a==ManifestStrings.ResolveString(-42046207))
                  b=ElementFlags.Inheritable;
                break;
              case 'C':
                if(a==ManifestStrings.ResolveString(-42023777))
                  b=ElementFlags.Optional;
                break;
              case 'G':
                if(a==ManifestStrings.ResolveString(-42070764))
                  b=ElementFlags.Required;
                break;
              case 'I':
                if(a==ManifestStrings.ResolveString(-42070675))
                  b=ElementFlags.Optional;
                break;
              case 'J':
                if(a==ManifestStrings.ResolveString(-42023788))
                  b=ElementFlags.Optional;
                break;
              case 'K':
                if(a==ManifestStrings.ResolveString(-42023721))
                  b=ElementFlags.Inheritable;
                break;
              case 'L':
                if(a==ManifestStrings.ResolveString(-42023699))
                  b=ElementFlags.Optional;
                else if(a==ManifestStrings.ResolveString(-42023686))
                  b=ElementFlags.Optional;
                break;
              // The second 'M' key takes its flags from stored data. The dictionary entry under
              // that key is resolved through the document. An ArrayAtom yields Inheritable|Array;
              // any other atom, or no dictionary at all, yields Inheritable alone.
              case 'M':
                if(a==ManifestStrings.ResolveString(-42023714))
                  b=ElementFlags.Optional;
                else if(a==ManifestStrings.ResolveString(-42045463))
                  b=(GetDictionary()!=null?GetDocument().ResolveAtom(GetDictionary()[ManifestStrings.ResolveString(-42045463)]):null) is ArrayAtom?ElementFlags.Inheritable|ElementFlags.Array:ElementFlags.Inheritable;
                break;
              case 'P':
                if(a==ManifestStrings.ResolveString(-42023693))
                  b=ElementFlags.Required;
                break;
              case 'R':
                // Flags combine bitwise, so this key is marked both as an array and as required.
                if(a==ManifestStrings.ResolveString(-42054917))
                  b=ElementFlags.Array|ElementFlags.Required;
                break;
              case 'T':
                if(a==ManifestStrings.ResolveString(-42023743))
                  b=ElementFlags.Required;
                break;
              case 'W':
                if(a==ManifestStrings.ResolveString(-42023802))
                  b=ElementFlags.Optional;
                break;
              case 'a':
                if(a==ManifestStrings.ResolveString(-42046200))
                  b=ElementFlags.Inheritable;
                break;
              case 'p':
                if(a==ManifestStrings.ResolveString(-42023736))
                  b=ElementFlags.Optional;
                break;
            }
            break;
          case 3:
            // For three-character keys the first character picks the branch. 'H' is the only one
            // giving Fixed, and 'T' gives Array|Optional.
            switch(a[0]){
              case 'A':
                if(a==ManifestStrings.ResolveString(-42008610))
                  b=ElementFlags.Inheritable;
                break;
              case 'B':
                if(a==ManifestStrings.ResolveString(-42023622))
                  b=ElementFlags.Optional;
                break;
              case 'H':
                if(a==ManifestStrings.ResolveString(-42023676))
                  b=ElementFlags.Fixed;
                break;
              case 'O':
                if(a==ManifestStrings.ResolveString(-42023636))
                  b=ElementFlags.Optional;
                break;
              case 'T':
                if(a==ManifestStrings.ResolveString(-42023666))
                  b=ElementFlags.Array|ElementFlags.Optional;
                break;
              case 'U':
                if(a==ManifestStrings.ResolveString(-42023632))
                  b=ElementFlags.Required;
                break;
            }
            break;
          // There is only one single-character key, and it is Optional. Accept uses it for the
          // Children list.
          case 1:
            if(a==ManifestStrings.ResolveString(-42071005))
              b=ElementFlags.Optional;
            break;
          case 5:
            if(a==ManifestStrings.ResolveString(-42045480))
              b=ElementFlags.Inheritable;
            break;
          // The only fourteen-character key is Fixed. GetFont and SetFont use it.
          case 14:
            if(a==ManifestStrings.ResolveString(-42023662))
              b=ElementFlags.Fixed;
            break;
          default:
            break;
        }
      }
      // If no branch matched, b still holds the None returned by the base class.
      return b;
    }
    /// <summary>
    /// Causes the element to render itself.
    /// </summary>
    public override void Accept(ContentVisitor a){
      // The whole visit runs inside try, so an exception from a getter or child is passed to
      // ReportError instead of propagating. The finally block also runs after the early return
      // when BeginElement declines, so EndElement is still called for this element.
      try{
        // Should render.
        if(!a.BeginElement(this))
          return;
        // Base attributes are visited before this class's keys. SetVisitor is called only after
        // that, and it is undone in the finally block.
        base.Accept(a);
        SetVisitor(a);
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42045466));
        // The title goes to ProcessOperator unless it is null or equals one excluded resolved
        // string.
        string g=GetTitle();
        // Ignore default, render others.
        if(g!=ManifestStrings.ResolveString(-42021927) && g!=null)
          a.ProcessOperator(g);
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42023802));
        GetWidth();
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42023777));
        GetColumns();
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42023788));
        GetRows();
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42023699));
        GetHeight();
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42071005));
        // Entries are visited in index order. The list's visitor is cleared in finally even if a
        // child throws.
        ArrayElement<Element>P=GetChildren();
        if(P!=null){
          int r;
          // The count is read once before the loop and null entries are skipped. For example, with
          // three entries and index 1 null, only entries 0 and 2 are visited.
          int T=P.Count;
          try{
            // Child of us.
            Children.SetVisitor(GetVisitor());
            for(r=0;r<T;r++){
              Element Q=P[r];
              if(Q!=null)
                Q.Accept(a);
            }
          }finally{
            Children.SetVisitor(null);
          }
        }
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42070675));
        // The caption is checked against four excluded strings. Only a non-null value different
        // from all four is sent to ProcessOperator.
        string s=GetCaption();
        // Ignore default, render others.
        if(s!=ManifestStrings.ResolveString(-42023577) && s!=ManifestStrings.ResolveString(-42023614) && s!=ManifestStrings.ResolveString(-42045992) && s!=ManifestStrings.ResolveString(-42023511) && s!=null)
          a.ProcessOperator(s);
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42023693));
        GetEnabled();
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42023736));
        GetVisible();
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42023636));
        GetDepth();
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42072043));
        // Extras follows the same pattern as Children, with its own cached list given the visitor.
        ArrayElement<Element>U=GetExtras();
        if(U!=null){
          int t;
          int o=U.Count;
          try{
            // Child of us.
            Extras.SetVisitor(GetVisitor());
            for(t=0;t<o;t++){
              Element u=U[t];
              if(u!=null)
                u.Accept(a);
            }
          }finally{
            Extras.SetVisitor(null);
          }
        }
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42070764));
        // A single SampleElement is visited directly when present. No visitor is set on it first.
        SampleElement v=GetKind();
        if(v!=null)
          v.Accept(a);
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42023622));
        // A name-valued label sends its text to ProcessOperator unless it matches the excluded
        // string. The label element itself is visited in either case, so a NameAtom label is both
        // processed and visited.
        Element k=GetLabel();
        if(k!=null && k.GetAtom() is NameAtom d){
          string l=d.Text;
          if(l!=ManifestStrings.ResolveString(-42023490) && l!=null)
            a.ProcessOperator(l);
        }
        if(k!=null){
          // Child of us.
          k.Accept(a);
        }
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42023632));
        SampleElement e=GetStyle();
        if(e!=null)
          e.Accept(a);
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42023797));
        Element p=GetHeader();
        if(p!=null && p.GetAtom() is NameAtom x){
          string hq=x.Text;
          if(hq!=ManifestStrings.ResolveString(-42023490) && hq!=null)
            a.ProcessOperator(hq);
        }
        if(p!=null){
          // Child of us.
          p.Accept(a);
        }
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42054917));
        // The footer's name text is checked against a different excluded string from the one used
        // for Label and Header.
        Element aj=GetFooter();
        if(aj!=null && aj.GetAtom() is NameAtom h){
          string i=h.Text;
          if(i!=ManifestStrings.ResolveString(-42073155) && i!=null)
            a.ProcessOperator(i);
        }
        // The footer is iterated only when its runtime type is a constructed ArrayElement<>. The
        // cast then needs that type to implement IList<SampleElement>. If it does not, the
        // exception lands in the catch below and the remaining keys are not visited.
        if(aj!=null && aj.GetType().IsGenericType && aj.GetType().GetGenericTypeDefinition()==typeof(ArrayElement<>)){
          IList<SampleElement>ao=(IList<SampleElement>)(object)aj;
          if(ao!=null){
            int j;
            int m=ao.Count;
            for(j=0;j<m;j++){
              SampleElement aq=ao[j];
              if(aq!=null)
                aq.Accept(a);
            }
          }
        }
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42023666));
        // The prefix name is checked against two excluded strings: the Footer one and the Label
        // one. The list handling below matches Footer's.
        Element ar=GetPrefix();
        if(ar!=null && ar.GetAtom() is NameAtom n){
          string pm=n.Text;
          if(pm!=ManifestStrings.ResolveString(-42073155) && pm!=ManifestStrings.ResolveString(-42023490) && pm!=null)
            a.ProcessOperator(pm);
        }
        if(ar!=null && ar.GetType().IsGenericType && ar.GetType().GetGenericTypeDefinition()==typeof(ArrayElement<>)){
          IList<SampleElement>at=(IList<SampleElement>)(object)ar;
          if(at!=null){
            int pi;
            int pc=at.Count;
            for(pi=0;pi<pc;pi++){
              SampleElement au=at[pi];
              if(au!=null)
                au.Accept(a);
            }
          }
        }
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42023743));
        // Suffix works like Label: optional name processing, then the element is visited whenever
        // it is non-null.
        Element q=GetSuffix();
        if(q!=null && q.GetAtom() is NameAtom sn){
          string sr=sn.Text;
          if(sr!=ManifestStrings.ResolveString(-42023490) && sr!=null)
            a.ProcessOperator(sr);
        }
        if(q!=null){
          // Child of us.
          q.Accept(a);
        }
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42023686));
        GetOpacity();
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42023714));
        GetSpacing();
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42011674));
        GetLocked();
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42045463));
        // Each non-null tag is sent to ProcessOperator unless it matches one of the excluded
        // strings. The cached Tags list holds the visitor for the duration of the loop.
        IList<string>av=GetTags();
        if(av!=null){
          int tagCount=av.Count;
          try{
            // Child of us.
            Tags.SetVisitor(GetVisitor());
            for(int tj=0;tj<tagCount;tj++){
              string tl=av[tj];
              if(tl!=null){
                // Tags are filtered by length and then by one character. A 10-character tag is
                // keyed on its fourth character (index 3); other lengths use the first character,
                // or no character at all. For example, a 6-character tag starting with 'S' is
                // compared with one string, and on a match continue skips straight to the next
                // tag. A tag of length 4 reaches ProcessOperator without any comparison.
                switch(tl.Length){
                  case 6:
                    switch(tl[0]){
                      case 'D':
                        if(tl==ManifestStrings.ResolveString(-42046143))
                          continue;
                        break;
                      case 'N':
                        if(tl==ManifestStrings.ResolveString(-42046178))
                          continue;
                        break;
                      case 'S':
                        if(tl==ManifestStrings.ResolveString(-42046086))
                          continue;
                        break;
                    }
                    break;
                  case 10:
                    switch(tl[3]){
                      case 'f':
                        if(tl==ManifestStrings.ResolveString(-42045971))
                          continue;
                        break;
                      case 'i':
                        if(tl==ManifestStrings.ResolveString(-42045509))
                          continue;
                        break;
                      case 'o':
                        if(tl==ManifestStrings.ResolveString(-42046036))
                          continue;
                        break;
                      case 'p':
                        if(tl==ManifestStrings.ResolveString(-42070838))
                          continue;
                        break;
                      case 'u':
                        if(tl==ManifestStrings.ResolveString(-42045992))
                          continue;
                        break;
                    }
                    break;
                  case 7:
                    switch(tl[0]){
                      case 'L':
                        if(tl==ManifestStrings.ResolveString(-42046126))
                          continue;
                        break;
                      case 'O':
                        if(tl==ManifestStrings.ResolveString(-42046089))
                          continue;
                        break;
                    }
                    break;
                  case 9:
                    switch(tl[0]){
                      case 'C':
                        if(tl==ManifestStrings.ResolveString(-42046019))
                          continue;
                        break;
                      case 'E':
                        if(tl==ManifestStrings.ResolveString(-42045966))
                          continue;
                        break;
                      case 'H':
                        if(tl==ManifestStrings.ResolveString(-42046067))
                          continue;
                        break;
                      case 'S':
                        if(tl==ManifestStrings.ResolveString(-42046051))
                          continue;
                        break;
                    }
                    break;
                  case 8:
                    if(tl==ManifestStrings.ResolveString(-42046101))
                      continue;
                    break;
                  case 3:
                    if(tl==ManifestStrings.ResolveString(-42046014))
                      continue;
                    break;
                  case 5:
                    if(tl==ManifestStrings.ResolveString(-42048983))
                      continue;
                    break;
                }
                // Only non-null tags that matched none of the excluded strings reach this call.
                // Null tags are skipped entirely.
                a.ProcessOperator(tl);
              }
            }
          }finally{
            Tags.SetVisitor(null);
          }
        }
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42045480));
        // Unlike Label, the body's name text is not sent to ProcessOperator. Only the element
        // itself is visited when it is non-null.
        Element ax=GetBody();
        if(ax!=null && ax.GetAtom() is NameAtom aw){
          _=aw.Text;
        }
        if(ax!=null){
          // Child of us.
          ax.Accept(a);
        }
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42046207));
        GetMargin();
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42046200));
        GetPadding();
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42008610));
        GetBold();
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42023721));
        GetItalic();
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42023662));
        // The font is sent to ProcessOperator unless it is null or equals one of three excluded
        // strings.
        string ak=GetFont();
        if(ak!=ManifestStrings.ResolveString(-42023544) && ak!=ManifestStrings.ResolveString(-42023551) && ak!=ManifestStrings.ResolveString(-42023490) && ak!=null)
          a.ProcessOperator(ak);
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42023676));
        IList<double>ay=GetWeights();
        if(ay!=null){
          // When the count is not 2, the visitor is told the expected and actual sizes. For
          // example, three weights give SetSize(2,3), and all three entries are still iterated;
          // exactly two weights make no SetSize call.
          int weightCount=ay.Count;
          // Correct count.
          if(weightCount!=(2))
            a.SetSize((2),weightCount);
          try{
            Weights.SetVisitor(GetVisitor());
            for(int wk=0;wk<weightCount;wk++){
              _=ay[wk];
            }
          }finally{
            Weights.SetVisitor(null);
          }
        }
      }catch(Exception ex){
        // The visitor receives this element and the exception. Keys after the failing step are not
        // announced.
        a.ReportError(this,ex);
      }finally{
        // The visitor reference is cleared before EndElement, so the element holds no visitor once
        // the visit ends, whether it succeeded or not.
        SetVisitor(null);
        a.EndElement(this);
      }
    }
    /// <summary>
    /// Returns the title attribute.
    /// </summary>
    public string GetTitle(){
      // Each typed accessor reads or writes one dictionary key, and GetKeyKind and Accept use that
      // same key. For example, the title key is the four-character 'T' key, which GetKeyKind marks
      // Required.
      return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }
    /// <summary>
    /// Sets the title attribute.
    /// </summary>
    public void SetTitle(string a){
      SetStringValue(ManifestStrings.ResolveString(-42045466),a);
    }
    /// <summary>
    /// Returns the width attribute.
    /// </summary>
    public double?GetWidth(){
      // The width key is the two-character key with 'W' at index 1, which is Optional.
      return GetDoubleValue(ManifestStrings.ResolveString(-42023802));
    }
    /// <summary>
    /// Sets the width attribute.
    /// </summary>
    public void SetWidth(double?a){
      SetDoubleValue(ManifestStrings.ResolveString(-42023802),a);
    }
    /// <summary>
    /// Returns the columns attribute.
    /// </summary>
    public int?GetColumns(){
      // The columns key is the two-character 'C' key, marked Optional.
      return GetIntValue(ManifestStrings.ResolveString(-42023777));
    }
    /// <summary>
    /// Sets the columns attribute.
    /// </summary>
    public void SetColumns(int?a){
      SetIntValue(ManifestStrings.ResolveString(-42023777),a);
    }
    /// <summary>
    /// Returns the rows attribute.
    /// </summary>
    public int?GetRows(){
      // The rows key is the two-character 'J' key, also Optional.
      return GetIntValue(ManifestStrings.ResolveString(-42023788));
    }
    /// <summary>
    /// Sets the rows attribute.
    /// </summary>
    public void SetRows(int?a){
      SetIntValue(ManifestStrings.ResolveString(-42023788),a);
    }
    /// <summary>
    /// Returns the height attribute.
    /// </summary>
    public double?GetHeight(){
      // The height key is the first of the two 'L' keys. Opacity uses the second.
      return GetDoubleValue(ManifestStrings.ResolveString(-42023699));
    }
    /// <summary>
    /// Sets the height attribute.
    /// </summary>
    public void SetHeight(double?a){
      SetDoubleValue(ManifestStrings.ResolveString(-42023699),a);
    }
    /// <summary>
    /// Returns the caption attribute.
    /// </summary>
    public string GetCaption(){
      return GetStringValue(ManifestStrings.ResolveString(-42070675));
    }
    /// <summary>
    /// Sets the caption attribute.
    /// </summary>
    public void SetCaption(string a){
      SetStringValue(ManifestStrings.ResolveString(-42070675),a);
    }
    /// <summary>
    /// Returns the enabled attribute.
    /// </summary>
    public bool?GetEnabled(){
      // The enabled key is the two-character 'P' key, which GetKeyKind marks Required.
      return GetBoolValue(ManifestStrings.ResolveString(-42023693));
    }
    /// <summary>
    /// Sets the enabled attribute.
    /// </summary>
    public void SetEnabled(bool?a){
      SetBoolValue(ManifestStrings.ResolveString(-42023693),a);
    }
    /// <summary>
    /// Returns the visible attribute.
    /// </summary>
    public bool?GetVisible(){
      return GetBoolValue(ManifestStrings.ResolveString(-42023736));
    }
    /// <summary>
    /// Sets the visible attribute.
    /// </summary>
    public void SetVisible(bool?a){
      SetBoolValue(ManifestStrings.ResolveString(-42023736),a);
    }
    /// <summary>
    /// Returns the depth attribute.
    /// </summary>
    public int?GetDepth(){
      // The depth key is the three-character 'O' key, marked Optional.
      return GetIntValue(ManifestStrings.ResolveString(-42023636));
    }
    /// <summary>
    /// Sets the depth attribute.
    /// </summary>
    public void SetDepth(int?a){
      SetIntValue(ManifestStrings.ResolveString(-42023636),a);
    }
    /// <summary>
    /// Returns the opacity attribute.
    /// </summary>
    public double?GetOpacity(){
      return GetDoubleValue(ManifestStrings.ResolveString(-42023686));
    }
    /// <summary>
    /// Sets the opacity attribute.
    /// </summary>
    public void SetOpacity(double?a){
      SetDoubleValue(ManifestStrings.ResolveString(-42023686),a);
    }
    /// <summary>
    /// Returns the spacing attribute.
    /// </summary>
    public double?GetSpacing(){
      // The spacing key is the first 'M' key. It is always Optional, unlike the second 'M' key,
      // whose flags depend on stored data.
      return GetDoubleValue(ManifestStrings.ResolveString(-42023714));
    }
    /// <summary>
    /// Sets the spacing attribute.
    /// </summary>
    public void SetSpacing(double?a){
      SetDoubleValue(ManifestStrings.ResolveString(-42023714),a);
    }
    /// <summary>
    /// Returns the locked attribute.
    /// </summary>
    public bool?GetLocked(){
      // The locked key is the first two-character 'A' key, marked Required.
      return GetBoolValue(ManifestStrings.ResolveString(-42011674));
    }
    /// <summary>
    /// Sets the locked attribute.
    /// </summary>
    public void SetLocked(bool?a){
      SetBoolValue(ManifestStrings.ResolveString(-42011674),a);
    }
    /// <summary>
    /// Returns the margin attribute.
    /// </summary>
    public double?GetMargin(){
      // The margin key is the second 'A' key, marked Inheritable.
      return GetDoubleValue(ManifestStrings.ResolveString(-42046207));
    }
    /// <summary>
    /// Sets the margin attribute.
    /// </summary>
    public void SetMargin(double?a){
      SetDoubleValue(ManifestStrings.ResolveString(-42046207),a);
    }
    /// <summary>
    /// Returns the padding attribute.
    /// </summary>
    public double?GetPadding(){
      return GetDoubleValue(ManifestStrings.ResolveString(-42046200));
    }
    /// <summary>
    /// Sets the padding attribute.
    /// </summary>
    public void SetPadding(double?a){
      SetDoubleValue(ManifestStrings.ResolveString(-42046200),a);
    }
    /// <summary>
    /// Returns the bold attribute.
    /// </summary>
    public bool?GetBold(){
      // The bold key is the three-character 'A' key, marked Inheritable.
      return GetBoolValue(ManifestStrings.ResolveString(-42008610));
    }
    /// <summary>
    /// Sets the bold attribute.
    /// </summary>
    public void SetBold(bool?a){
      SetBoolValue(ManifestStrings.ResolveString(-42008610),a);
    }
    /// <summary>
    /// Returns the italic attribute.
    /// </summary>
    public bool?GetItalic(){
      return GetBoolValue(ManifestStrings.ResolveString(-42023721));
    }
    /// <summary>
    /// Sets the italic attribute.
    /// </summary>
    public void SetItalic(bool?a){
      SetBoolValue(ManifestStrings.ResolveString(-42023721),a);
    }
    /// <summary>
    /// Returns the font attribute.
    /// </summary>
    public string GetFont(){
      // The font key is the fourteen-character key, the only one besides the three-character 'H'
      // key that GetKeyKind marks Fixed.
      return GetStringValue(ManifestStrings.ResolveString(-42023662));
    }
    /// <summary>
    /// Sets the font attribute.
    /// </summary>
    public void SetFont(string a){
      SetStringValue(ManifestStrings.ResolveString(-42023662),a);
    }
    // Free resources.
    public override void ResetElements(){
      // The base reset runs first. Then all twelve cached child fields are set to null; the scalar
      // attributes have no fields of their own to clear.
      base.ResetElements();
      Children=null;
      Extras=null;
      Kind=null;
      Label=null;
      Style=null;
      Header=null;
      Footer=null;
      Prefix=null;
      Suffix=null;
      Tags=null;
      Body=null;
      Weights=null;
    }
    /// <summary>
    /// The field is static, so one factory slot is shared by every ConfigElement rather than held
    /// per instance.
    /// </summary>
    private static class ClassCache{
      public static Element.ElementFactory Factory;
    }
  }
