/*
 * Typed view over a dictionary atom with two direct keys, a caption string and a list of names.
 * Its constructors either initialize from an atom or object and throw on failure, or create a new
 * element for another element's document. Accept then reports each key to a ContentVisitor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class StringListElement : WebAlvetor.IG.Elements.Element
{
 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> nameList;

 public StringListElement()
 {
 }

 /// <summary>
 /// Throws ArgumentException when base initialization fails or the atom is not a dictionary.
 /// </summary>
 public StringListElement(Atom a, IndirectObject b) : this()
 {
  if (!this.Initialize(a, b))
  {
   throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
  }
 }

 public StringListElement(IndirectObject a) : this()
 {
  if (!this.Initialize(a))
  {
   throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
  }
 }

 /// <summary>
 /// Default leaves atom ownership as the base sets it, while Owned and Unowned set it explicitly.
 /// </summary>
 public StringListElement(Element a, CreateMode b = CreateMode.Default) : this()
 {
  if (b == CreateMode.Owned)
  {
   this.SetOwnsAtom(true);
  }
  if (b == CreateMode.Unowned)
  {
   this.SetOwnsAtom(false);
  }
  this.AttachDocument(a.GetDocument());
 }

 public override bool Initialize(Atom a, IndirectObject b)
 {
  return base.Initialize(a, b) && this.GetAtom() is DictAtom;
 }

 /// <summary>
 /// The two own keys are appended after the base class's keys.
 /// </summary>
 internal override void CollectKeys(List<string> a)
 {
  base.CollectKeys(a);
  a.AddRange(new string[]
  {
   ManifestStrings.ResolveString(-42045466),
   ManifestStrings.ResolveString(-42008641)
  });
 }

 /// <summary>
 /// A kind from the base class wins; otherwise both own keys are Direct and any other key stays
 /// None.
 /// </summary>
 public override ElementFlags GetKeyKind(string a)
 {
  ElementFlags btf = base.GetKeyKind(a);
  if (btf != ElementFlags.None)
  {
   return btf;
  }
  if (a == ManifestStrings.ResolveString(-42045466))
  {
   btf = ElementFlags.Direct;
  }
  else if (a == ManifestStrings.ResolveString(-42008641))
  {
   btf = ElementFlags.Direct;
  }
  return btf;
 }

 /// <summary>
 /// Errors go to ReportError instead of being rethrown. The finally always clears the visitor and
 /// calls EndElement, even when BeginElement returned false.
 /// </summary>
 public override void Accept(ContentVisitor a)
 {
  try
  {
   if (a.BeginElement(this))
   {
    base.Accept(a);
    this.SetVisitor(a);
    a.BeginKey(ManifestStrings.ResolveString(-42045466));
    string text = this.GetCaption();
    // A missing caption opens a block; null and three resolved values are never sent to
    // ProcessOperator.
    if (text == null)
    {
     a.BeginBlock();
    }
    if (text != ManifestStrings.ResolveString(-42020663) && text != ManifestStrings.ResolveString(-42020665) && text != ManifestStrings.ResolveString(-42020643) && text != null)
    {
     a.ProcessOperator(text);
    }
    a.BeginKey(ManifestStrings.ResolveString(-42008641));
    IList<string> list = this.GetNames();
    if (list == null)
    {
     a.BeginBlock();
    }
    if (list != null)
    {
     int count = list.Count;
     try
     {
      // The name list holds the visitor only for the duration of the loop, and the finally clears
      // it again.
      this.nameList.SetVisitor(this.GetVisitor());
      for (int i = 0; i < count; i++)
      {
       string a2 = list[i];
      }
     }
     finally
     {
      this.nameList.SetVisitor(null);
     }
    }
   }
  }
  catch (Exception e)
  {
   a.ReportError(this, e);
  }
  finally
  {
   this.SetVisitor(null);
   a.EndElement(this);
  }
 }

 public string GetCaption()
 {
  return this.GetStringValue(ManifestStrings.ResolveString(-42045466));
 }

 public void SetCaption(string a)
 {
  this.SetStringValue(ManifestStrings.ResolveString(-42045466), a);
 }

 /// <summary>
 /// Drops the cached name list along with the base's elements.
 /// </summary>
 public override void ResetElements()
 {
  base.ResetElements();
  this.nameList = null;
 }
}
