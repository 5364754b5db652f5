/*
 * Extends the named-text element and visits three keys in order: a name, a value and a measured
 * content child. The name and value strings go to the visitor as operators unless they are null or
 * equal to a specific string. A missing value or content is signalled with BeginBlock.
 */
using System;
using System.Diagnostics;
using System.Collections.Concurrent;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor;

#pragma warning disable 1570, 1573, 1574, 162, 219, 414, 649, 693, 1587, 1591, 1712
/// <remarks/>
internal sealed partial class TextElement5 : NamedTextElement {

   /// <remarks/>
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MeasuredElement Content;

   /// <remarks/>
   public TextElement5() : base() {}
   
   /// <remarks/>
   public TextElement5(Atom a, IndirectObject b) : this() { if (!Initialize(a, b)) { throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); } }
   
   /// <remarks/>
   public TextElement5(IndirectObject a) : this() { if (!Initialize(a)) { throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); } }
   
   /// <remarks/>
   public TextElement5(Element a, CreateMode b = CreateMode.Clone) : this() { if (b==CreateMode.CloneLocalized) { SetOwnsAtom(true); } if (b==CreateMode.CloneUnlocalized) { SetOwnsAtom(false); } AttachDocument(a.GetDocument()); }
   
   /// <remarks/>
   internal override void CollectKeys(System.Collections.Generic.List<string> a) { base.CollectKeys(a); a.AddRange(new string[]{ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42055035)}); }
   
   /// <remarks/>
   public override ElementFlags GetKeyKind(string a) {
      
      // The base result wins; otherwise only the name key and the two keys from CollectKeys are
      // marked Include.
      ElementFlags result = base.GetKeyKind(a);
      if (result!=0) { return result; }
      if (a==ManifestStrings.ResolveString(-42045466)||a==ManifestStrings.ResolveString(-42045496)||a==ManifestStrings.ResolveString(-42055035)) { return ElementFlags.Include; }
      return result;
   }

   /// <remarks/>
   public override void Accept(ContentVisitor a) {
      try {
         if (!a.BeginElement(this)) { 
            return; 
         } 
         base.Accept(a);
         SetVisitor(a);
         a.BeginKey(ManifestStrings.ResolveString(-42045466));
         string textName = GetTextName();
         // The name is skipped when it is null or equals one particular resolved string.
         if (textName!=ManifestStrings.ResolveString(-42018350)&&textName!=null) { a.ProcessOperator(textName); }
         a.BeginKey(ManifestStrings.ResolveString(-42045496));
         // A null value is marked with BeginBlock and then skipped by the null check on the next
         // line.
         string textValue = GetTextValue(); if (textValue==null) { a.BeginBlock(); }
         // A value equal to the name of the content key is not passed on as an operator.
         if (textValue!=ManifestStrings.ResolveString(-42055035)&&textValue!=null) { a.ProcessOperator(textValue); }
         a.BeginKey(ManifestStrings.ResolveString(-42055035));
         // The content child is visited when present; otherwise BeginBlock marks the key as empty.
         MeasuredElement content = GetContent(); if (content==null) { a.BeginBlock(); }; if (content!=null) { content.Accept(a); }
         return;
      }
      catch (System.Exception e) {
         // An exception is reported to the visitor instead of propagating, and EndElement still
         // runs from finally.
         a.ReportError(this, e);
         return;
      }
      finally {
         SetVisitor(null);
         a.EndElement(this);
      }
   }

   /// <remarks/>
   public override void ResetElements() {
      // The base state is reset first, then the cached content element is dropped.
      base.ResetElements();
      Content = null;
    }
}
#pragma warning restore 1570, 1573, 1574, 162, 219, 414, 649, 693, 1587, 1591, 1712
