using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#nullable disable

/// <summary>Dictionary element with named entries and element arrays.</summary>
internal sealed partial class ColorSpaceElement3 : Element
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<string> StringArray;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected ArrayElement<SimpleElement3> ElementArray;

  /// <summary>Create an empty element.</summary>
  public ColorSpaceElement3()
  {
  }

  /// <summary>Create an element from the given atom properties. This function will throw an exception if the atoms are invalid.</summary>
  public ColorSpaceElement3(Atom aatom, IndirectObject adocument) : this()
  {
    // Construction fails unless the atom is accepted by the base class and is a dictionary.
    if (!this.Initialize(aatom, adocument))
      throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
  }

  /// <summary>Create a new element belonging to the given document.</summary>
  public ColorSpaceElement3(IndirectObject adocument) : this()
  {
    if (!this.Initialize(adocument))
      throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
  }

  /// <summary>Create an element attached to the document of another element.</summary>
  public ColorSpaceElement3(Element aelement, CreateMode apolicy = CreateMode.Default)
    : this()
  {
    // ForceClone and ForceUnlink set atom ownership before attaching the document. Default leaves
    // ownership as it is.
    if (apolicy == CreateMode.ForceClone)
      this.SetOwnsAtom(true);
    if (apolicy == CreateMode.ForceUnlink)
      this.SetOwnsAtom(false);
    this.AttachDocument(aelement.GetDocument());
  }

  /// <summary>Returns true if the given atom properties are valid for this element.</summary>
  public override bool Initialize(Atom aatom, IndirectObject adocument) => base.Initialize(aatom, adocument) && this.GetAtom() is DictAtom;

  internal override void CollectKeys(List<string> asupported)
  {
    base.CollectKeys(asupported);
    asupported.AddRange(new string[6]
    {
      ManifestStrings.ResolveString(-42021670),
      ManifestStrings.ResolveString(-42020374),
      ManifestStrings.ResolveString(-42020354),
      ManifestStrings.ResolveString(-42020401),
      ManifestStrings.ResolveString(-42020385),
      ManifestStrings.ResolveString(-42019283)
    });
  }

  /// <summary>Get the key type for a given local key.</summary>
  public override ElementFlags GetKeyKind(string akey)
  {
    ElementFlags keyKind = base.GetKeyKind(akey);
    if (keyKind != 0)
      return keyKind;
    // Reports the same six keys listed in CollectKeys; the two lists must be kept in step. Keys
    // the base class knows take precedence.
    if (akey == ManifestStrings.ResolveString(-42021670)
      || akey == ManifestStrings.ResolveString(-42020374)
      || akey == ManifestStrings.ResolveString(-42020354)
      || akey == ManifestStrings.ResolveString(-42020401)
      || akey == ManifestStrings.ResolveString(-42020385)
      || akey == ManifestStrings.ResolveString(-42019283))
      keyKind = ElementFlags.Known;
    return keyKind;
  }

  /// <summary>Visit the element and its entries.</summary>
  public override void Accept(ContentVisitor avisitor)
  {
    // Errors are reported to the visitor rather than thrown, and the finally block always clears
    // the visitor and ends the element, even when visiting stops early.
    try
    {
      if (!avisitor.BeginElement(this))
        return;
      base.Accept(avisitor);
      // Each key is announced and its getter is called, so the visitor observes the value read
      // while it is attached.
      this.SetVisitor(avisitor);
      avisitor.BeginKey(ManifestStrings.ResolveString(-42021670));
      this.GetTypeName();
      avisitor.BeginKey(ManifestStrings.ResolveString(-42020374));
      IList<string> strings = this.GetStringArray();
      if (strings != null)
      {
        int count = strings.Count;
        try
        {
          // The visitor is attached to the array only while its items are read, and always
          // detached afterwards.
          this.StringArray.SetVisitor(this.GetVisitor());
          for (int index = 0; index < count; ++index)
            _ = strings[index];
        }
        finally
        {
          this.StringArray.SetVisitor(null);
        }
      }
      avisitor.BeginKey(ManifestStrings.ResolveString(-42020354));
      this.GetBaseName();
      avisitor.BeginKey(ManifestStrings.ResolveString(-42020401));
      this.GetRangeName();
      avisitor.BeginKey(ManifestStrings.ResolveString(-42020385));
      this.GetDefaultName();
      avisitor.BeginKey(ManifestStrings.ResolveString(-42019283));
      ArrayElement<SimpleElement3> elements = this.GetElementArray();
      if (elements != null)
      {
        int count = elements.Count;
        try
        {
          this.ElementArray.SetVisitor(this.GetVisitor());
          for (int index = 0; index < count; ++index)
          {
            SimpleElement3 element = elements[index];
            // Null entries in the element array are skipped, not visited.
            if (element != null)
              element.Accept(avisitor);
          }
        }
        finally
        {
          this.ElementArray.SetVisitor(null);
        }
      }
    }
    catch (Exception ex)
    {
      avisitor.ReportError(this, ex);
    }
    finally
    {
      this.SetVisitor(null);
      avisitor.EndElement(this);
    }
  }

  /// <summary>The type name entry.</summary>
  public string GetTypeName()
  {
    return this.GetNameValue(ManifestStrings.ResolveString(-42021670));
  }

  /// <summary>The type name entry.</summary>
  public void SetTypeName(string avalue)
  {
    this.SetNameValue(ManifestStrings.ResolveString(-42021670), avalue);
  }

  /// <summary>The base name entry.</summary>
  public string GetBaseName()
  {
    return this.GetNameValue(ManifestStrings.ResolveString(-42020354));
  }

  /// <summary>The base name entry.</summary>
  public void SetBaseName(string avalue)
  {
    this.SetNameValue(ManifestStrings.ResolveString(-42020354), avalue);
  }

  /// <summary>The range name entry.</summary>
  public string GetRangeName()
  {
    return this.GetNameValue(ManifestStrings.ResolveString(-42020401));
  }

  /// <summary>The range name entry.</summary>
  public void SetRangeName(string avalue)
  {
    this.SetNameValue(ManifestStrings.ResolveString(-42020401), avalue);
  }

  /// <summary>The default name entry.</summary>
  public string GetDefaultName()
  {
    return this.GetNameValue(ManifestStrings.ResolveString(-42020385));
  }

  /// <summary>The default name entry.</summary>
  public void SetDefaultName(string avalue)
  {
    this.SetNameValue(ManifestStrings.ResolveString(-42020385), avalue);
  }

  /// <summary>Release references held by the element to reduce its memory footprint.</summary>
  public override void ResetElements()
  {
    base.ResetElements();
    // Cached arrays are dropped to save memory. Later reads can build them again through the
    // accessors.
    this.StringArray = null;
    this.ElementArray = null;
  }

  private static class SharedCache
  {
    public static Element.ElementFactory Factory;
  }
}
