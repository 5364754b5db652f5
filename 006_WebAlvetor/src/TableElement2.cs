/*
 * Typed view over a dictionary atom with seven collected keys: a title, integer width and height,
 * range and offset integer lists, two child elements and a string pair list. GetKeyKind asks the
 * base class first, then the bound base element, and only then its own table, which switches on
 * key length and first character. Accept walks the keys in a fixed order. It passes selected
 * values to ProcessOperator, calls SetSize for lists of the wrong length, and lets the child
 * elements visit themselves.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq.Expressions;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class TableElement2 : WebAlvetor.IG.Elements.Element
{
 /// <summary>
 /// The three list fields hold the visitor only while Accept loops over their lists; ResetElements
 /// clears all six cached fields.
 /// </summary>
 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> rangeList;

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 protected AtomicArrayElement<int> offsetList;

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 protected PageElement3 itemSpec;

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 protected StyledElement valueSpec;

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 protected DocumentInfoElement flags;

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 protected AtomicArrayElement<string> pairList;

 /// <summary>
 /// The parameterless constructor makes the element own its atom; CreateMode.Default keeps that,
 /// and Unowned turns it off.
 /// </summary>
 public TableElement2()
 {
  this.SetOwnsAtom(true);
 }

 public TableElement2(Atom a, IndirectObject b) : this()
 {
  if (!this.Initialize(a, b))
  {
   throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
  }
 }

 public TableElement2(IndirectObject a) : this()
 {
  if (!this.Initialize(a))
  {
   throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
  }
 }

 public TableElement2(Element a, CreateMode b = CreateMode.Default) : this()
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

 /// <summary>
 /// Loads a fresh stream object built from the document's object soup; the result of Initialize is
 /// ignored.
 /// </summary>
 protected override void AttachDocument(IndirectObject a)
 {
  this.Initialize(new StreamObject(a.ObjectSoup));
 }

 public override bool Initialize(Atom a, IndirectObject b)
 {
  return base.Initialize(a, b) && this.GetAtom() is DictAtom;
 }

 internal override void CollectKeys(List<string> a)
 {
  base.CollectKeys(a);
  a.AddRange(new string[]
  {
   ManifestStrings.ResolveString(-42045466),
   ManifestStrings.ResolveString(-42072690),
   ManifestStrings.ResolveString(-42008849),
   ManifestStrings.ResolveString(-42046352),
   ManifestStrings.ResolveString(-42008838),
   ManifestStrings.ResolveString(-42008847),
   ManifestStrings.ResolveString(-42008893)
  });
 }

 /// <summary>
 /// The order is the base class kind first, then the bound base element, then the local table; a
 /// null or unmatched key returns None.
 /// </summary>
 public override ElementFlags GetKeyKind(string a)
 {
  ElementFlags btf = base.GetKeyKind(a);
  if (btf != ElementFlags.None)
  {
   return btf;
  }
  TypedArrayElement kn = this.GetBaseElement();
  if (kn != null)
  {
   btf = kn.GetKeyKind(a);
   if (btf != ElementFlags.None)
   {
    return btf;
   }
  }
  if (a != null)
  {
   // Length narrows the candidates before any string compare. Length 4 also dispatches on the
   // first letter, so a four-letter key starting with 'X' returns None without a compare. Keys of
   // length 7 and 2 are Indirect and the rest are Direct.
   switch (a.Length)
   {
    case 4:
     switch (a[0])
     {
      case 'I':
       if (a == ManifestStrings.ResolveString(-42008872))
       {
        btf = ElementFlags.Direct;
       }
       break;
      case 'P':
       if (a == ManifestStrings.ResolveString(-42008849))
       {
        btf = ElementFlags.Direct;
       }
       break;
      case 'R':
       if (a == ManifestStrings.ResolveString(-42008838))
       {
        btf = ElementFlags.Direct;
       }
       break;
      case 'S':
       if (a == ManifestStrings.ResolveString(-42072690))
       {
        btf = ElementFlags.Direct;
       }
       break;
      case 'T':
       if (a == ManifestStrings.ResolveString(-42045466))
       {
        btf = ElementFlags.Direct;
       }
       break;
     }
     break;
    case 5:
     if (a == ManifestStrings.ResolveString(-42008873))
     {
      btf = ElementFlags.Direct;
     }
     break;
    case 7:
     if (a == ManifestStrings.ResolveString(-42008847))
     {
      btf = ElementFlags.Indirect;
     }
     break;
    case 1:
     if (a == ManifestStrings.ResolveString(-42046352))
     {
      btf = ElementFlags.Direct;
     }
     break;
    case 2:
     if (a == ManifestStrings.ResolveString(-42008893))
     {
      btf = ElementFlags.Indirect;
     }
     break;
   }
  }
  return btf;
 }

 public override void Accept(ContentVisitor a)
 {
  try
  {
   // When BeginElement returns false nothing is visited, but the finally still calls EndElement.
   if (a.BeginElement(this))
   {
    base.Accept(a);
    this.SetVisitor(a);
    TypedArrayElement kn = this.GetBaseElement();
    if (kn != null)
    {
     kn.Accept(a);
    }
    // A missing base element opens a block in its place.
    if (kn == null)
    {
     a.BeginBlock();
    }
    a.BeginKey(ManifestStrings.ResolveString(-42045466));
    string text = this.GetTitle();
    if (text == null)
    {
     a.BeginBlock();
    }
    // A null title, or one equal to a single resolved value, is not sent to ProcessOperator.
    if (text != ManifestStrings.ResolveString(-42008797) && text != null)
    {
     a.ProcessOperator(text);
    }
    a.BeginKey(ManifestStrings.ResolveString(-42072690));
    int? num = this.GetWidth();
    if (num == null)
    {
     a.BeginBlock();
    }
    int? num2 = num;
    // A width at or below zero is reported, so 0 or -3 goes to ProcessOperator and 5 does not; a
    // null width only opens a block.
    if (num2.GetValueOrDefault() <= 0 && num2 != null)
    {
     a.ProcessOperator(num.ToString());
    }
    if (this.ContainsReferenceForKey(ManifestStrings.ResolveString(-42072690)))
    {
     a.ProcessOperator(num.ToString());
    }
    a.BeginKey(ManifestStrings.ResolveString(-42008873));
    IList<int> list = this.GetRanges();
    if (this.ContainsReferenceForKey(ManifestStrings.ResolveString(-42008770)))
    {
     a.ProcessOperator(list.ToString());
    }
    if (list != null)
    {
     int num3 = list.Count;
     // With an odd count the last element is left out of the pairing. For 5 items SetSize gets 6
     // and 5, because num3-- passes the old value, and the loop then reads only two pairs.
     if (num3 % 2 != 0)
     {
      a.SetSize(num3 + 1, num3--);
     }
     try
     {
      this.rangeList.SetVisitor(this.GetVisitor());
      // num4 holds the last index covered by earlier (start, count) pairs. A negative value, or a
      // start not beyond num4, reports the list and stops. For [0,3,5,2] the pairs cover 0-2 and
      // then 5-6 with no report; for [0,3,2,1] start 2 is not past 2, so the list is reported. A
      // zero count does not advance num4.
      int num4 = -1;
      for (int i = 0; i < num3; i += 2)
      {
       int num5 = list[i];
       int num6 = list[i + 1];
       if (num5 < 0 || num6 < 0 || num4 >= num5)
       {
        a.ProcessOperator(list.ToString());
        break;
       }
       if (num6 > 0)
       {
        num4 = num5 + num6 - 1;
       }
      }
     }
     finally
     {
      this.rangeList.SetVisitor(null);
     }
    }
    a.BeginKey(ManifestStrings.ResolveString(-42008849));
    int? num7 = this.GetHeight();
    if (this.ContainsReferenceForKey(ManifestStrings.ResolveString(-42008849)))
    {
     a.ProcessOperator(num7.ToString());
    }
    a.BeginKey(ManifestStrings.ResolveString(-42046352));
    IList<int> list2 = this.GetOffsets();
    if (list2 == null)
    {
     a.BeginBlock();
    }
    if (list2 != null)
    {
     int count = list2.Count;
     try
     {
      this.offsetList.SetVisitor(this.GetVisitor());
      // Only the first negative offset is reported: [4,-1,-2] sends "-1" and stops.
      for (int j = 0; j < count; j++)
      {
       int num8 = list2[j];
       if (num8 < 0)
       {
        a.ProcessOperator(num8.ToString());
        break;
       }
      }
     }
     finally
     {
      this.offsetList.SetVisitor(null);
     }
    }
    a.BeginKey(ManifestStrings.ResolveString(-42008838));
    PageElement3 itemSpec = this.GetItemSpec();
    if (itemSpec == null)
    {
     a.BeginBlock();
    }
    if (itemSpec != null)
    {
     // A child without its own reference gets EndBlock on the visitor before it visits itself; a
     // referenced child does not.
     if (itemSpec.GetReference() == null && this.GetVisitor() != null)
     {
      this.GetVisitor().EndBlock();
     }
     itemSpec.Accept(a);
    }
    a.BeginKey(ManifestStrings.ResolveString(-42008847));
    StyledElement valueSpec = this.GetValueSpec();
    if (valueSpec != null)
    {
     valueSpec.Accept(a);
    }
    a.BeginKey(ManifestStrings.ResolveString(-42008872));
    DocumentInfoElement flags = this.GetFlags();
    if (flags != null)
    {
     if (flags.GetReference() == null && this.GetVisitor() != null)
     {
      this.GetVisitor().EndBlock();
     }
     flags.Accept(a);
    }
    a.BeginKey(ManifestStrings.ResolveString(-42008893));
    IList<string> list3 = this.GetPairs();
    if (list3 != null)
    {
     int count2 = list3.Count;
     // The pair list is expected to hold exactly two strings, and any other count goes to
     // SetSize(2, count).
     if (count2 != 2)
     {
      a.SetSize(2, count2);
     }
     try
     {
      this.pairList.SetVisitor(this.GetVisitor());
      for (int k = 0; k < count2; k++)
      {
       string a2 = list3[k];
      }
     }
     finally
     {
      this.pairList.SetVisitor(null);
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

 public TypedArrayElement GetBaseElement()
 {
  return this.GetBindingElement();
 }

 public string GetTitle()
 {
  return this.GetStringValue(ManifestStrings.ResolveString(-42045466));
 }

 public void SetTitle(string a)
 {
  this.SetStringValue(ManifestStrings.ResolveString(-42045466), a);
 }

 public int? GetWidth()
 {
  return this.GetIntValue(ManifestStrings.ResolveString(-42072690));
 }

 public void SetWidth(int? a)
 {
  this.SetIntValue(ManifestStrings.ResolveString(-42072690), a);
 }

 public int? GetHeight()
 {
  return this.GetIntValue(ManifestStrings.ResolveString(-42008849));
 }

 public void SetHeight(int? a)
 {
  this.SetIntValue(ManifestStrings.ResolveString(-42008849), a);
 }

 /// <summary>
 /// Clears the six cached child fields along with the base class's elements.
 /// </summary>
 public override void ResetElements()
 {
  base.ResetElements();
  this.rangeList = null;
  this.offsetList = null;
  this.itemSpec = null;
  this.valueSpec = null;
  this.flags = null;
  this.pairList = null;
 }

 private static class ElementCache
 {
  public static Element.ElementFactory handler;
 }
}
