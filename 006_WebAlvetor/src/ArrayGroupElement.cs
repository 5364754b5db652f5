using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ArrayGroupElement:GroupElement15 {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<Element>Children;
    /// <summary>
    /// Constructs a blank instance.
    /// </summary>
    public ArrayGroupElement(){
    }
    // Constructs a new element from an atom.
    public ArrayGroupElement(Atom a,IndirectObject b):this()
    {
      // The atom and object are checked by Initialize, and the constructor throws rather than leaving
      // a half-built element.
      if(!Initialize(a,b))
        throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }
    // Constructs a new element from an indirect object.
    public ArrayGroupElement(IndirectObject a):this()
    {
      if(!Initialize(a))
        throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }
    /// <summary>
    /// Constructs a new element in the document of the given element.
    /// </summary>
    /// <param name="a">The element whose document is used.</param>
    /// <param name="b">The creation mode.</param>
    public ArrayGroupElement(Element a,CreateMode b=CreateMode.Default):
      this(){
      // Default leaves atom ownership at whatever the base class sets, and only Owned and Unowned
      // change it.
      if(b==CreateMode.Owned)
        SetOwnsAtom(true);
      if(b==CreateMode.Unowned)
        SetOwnsAtom(false);
      // The new element joins the document of the given element, so that element must not be null.
      AttachDocument(a.GetDocument());
    }
    /// <summary>
    /// Appends element attributes to the list provided.
    /// </summary>
    internal override void CollectKeys(List<string>a){
      base.CollectKeys(a);
      a.AddRange(new string[]{ManifestStrings.ResolveString(-42045496),ManifestStrings.ResolveString(-42030862)});
    }
    /// <summary>
    /// Returns a flag defining the rules around the named attribute.
    /// </summary>
    public override ElementFlags GetKeyKind(string a){
      // A non-None flag from the base class wins, so a key that the base class already classifies
      // keeps its rule here.
      ElementFlags b=base.GetKeyKind(a);
      if(b!=ElementFlags.None)
        return b;
      // The three checks are independent, so a key that matches none of them stays None.
      if(a==ManifestStrings.ResolveString(-42045496))
        b=ElementFlags.Required;
      if(a==ManifestStrings.ResolveString(-42030862))
        b=ElementFlags.Required;
      if(a==ManifestStrings.ResolveString(-42030898))
        b=ElementFlags.Required;
      return b;
    }
    /// <summary>
    /// Causes the element to render itself.
    /// </summary>
    public override void Accept(ContentVisitor a){
      // Any exception is reported to the visitor instead of being thrown, and the finally block
      // still clears the visitor and ends the element.
      try{
        // Should render.
        if(!a.BeginElement(this))
          return;
        // The base attributes are visited first, and the visitor is stored only after the early
        // return, so a refused element leaves no visitor behind.
        base.Accept(a);
        SetVisitor(a);
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42045496));
        // A missing kind opens a block, and a kind equal to the default is skipped, so only an
        // explicit non-default kind is emitted.
        string b=GetKind();
        if(b==null)
          a.BeginBlock();
        // Ignore default, render others.
        if(b!=ManifestStrings.ResolveString(-42070185) && b!=null)
          a.ProcessOperator(b);
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42030862));
        // A missing child array opens a block, and any null entries are skipped.
        ArrayElement<Element>c=GetChildren();
        if(c==null)
          a.BeginBlock();
        if(c!=null){
          int e;
          int d=c.Count;
          try{
            // Child of us.
            Children.SetVisitor(GetVisitor());
            for(e=0;e<d;e++){
              Element g=c[e];
              if(g!=null)
                g.Accept(a);
            }
          }finally{
            // The children's visitor is cleared even when a child throws, so no stale visitor
            // reference outlives the walk.
            Children.SetVisitor(null);
          }
        }
        // Mark attribute name.
        a.BeginKey(ManifestStrings.ResolveString(-42030898));
        // The value is read but not emitted, so only the attribute name reaches the visitor.
        GetCollapsed();
      }catch(Exception ex){
        a.ReportError(this,ex);
      }finally{
        SetVisitor(null);
        a.EndElement(this);
      }
    }
    /// <summary>
    /// Returns the collapsed attribute.
    /// </summary>
    public bool? GetCollapsed(){
      return GetBoolValue(ManifestStrings.ResolveString(-42030898));
    }
    /// <summary>
    /// Sets the collapsed attribute.
    /// </summary>
    public void SetCollapsed(bool? a){
      SetBoolValue(ManifestStrings.ResolveString(-42030898),a);
    }
    // Free resources.
    public override void ResetElements(){
      // The base release runs first, and then the reference to the child array is dropped.
      base.ResetElements();
      Children=null;
    }
    private static class TypeCache{
      public static Element.ElementFactory Creator;
    }
  }
