/*
 * Wraps document dictionary entries as typed elements and writes their named entries to an
 * ElementWriter, maps font byte strings to codes, glyph ids, widths and text, runs a native image
 * effect on a pixel map, evaluates a bitwise-or script operator and builds indirect-object
 * reference atoms. The element classes share one pattern: every constructor chains to the
 * parameterless one, and a failed validation throws ArgumentException. Their write methods call
 * BeginElement, then the base writer, then BeginElement once per named entry, and their finally
 * block always calls EndElement. GlyphMapper.MapBytes fills Codes and CodeWidths, which the later
 * lookups take as input; ImageEffect.Apply pushes parameters, normalises the image, runs the
 * native effect, then restores an output format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

using WebAlvetor.ImageGlue.Internal;

#pragma warning disable 1591 // Missing XML comment
#pragma warning disable 0169 // field 'xyz' is never used
#pragma warning disable 0693 // type parameter has the same name as the type parameter from outer type
#pragma warning disable 8600 // Converting null literal or possible null value to non-nullable type
#pragma warning disable 8602 // Dereference of a possibly null reference
#pragma warning disable 8604 // Possible null reference argument for parameter
#pragma warning disable 8618 // Non-nullable variable must contain a non-null value
#pragma warning disable 8625 // Cannot convert null literal to non-nullable reference type


internal sealed partial class ElementContainer : PageElement2
  {
  #region Data
  /// <summary>
  /// Hidden from the debugger; WriteElement attaches the current writer to it only while the string
  /// items are enumerated, and ResetState drops the reference.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected WebAlvetor.IG.Elements.AtomicArrayElement<string> StringItems;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> ElementItems;
  #endregion
  #region Class definition
  #region Constructors
  /// <summary>
  /// Every other constructor chains here, so a new container starts active unless an InitMode below
  /// overrides it.
  /// </summary>
  public ElementContainer() : base()
    {
    SetActive(true);
    }


  /// <summary>
  /// Construct from an atom.
  /// </summary>
  public ElementContainer(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this()
    {
    // The object is never returned to the caller when validation fails, because the exception
    // leaves the constructor.
    if (!Validate(atom, context))
      throw new System.ArgumentException(StringTable.Get(1990498551));
    }


  /// <summary>
  /// Construct from a parse context.
  /// </summary>
  public ElementContainer(ParseContext context) : this()
    {
    if (!Validate(context))
      throw new System.ArgumentException(StringTable.Get(1990500139));
    }


  /// <summary>
  /// Construct from the content of another element.
  /// </summary>
  public ElementContainer(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this()
    {
    // InitMode.Default matches neither test and keeps the active state set by the chained
    // constructor.
    if (mode == InitMode.Active)
      SetActive(true);
    if (mode == InitMode.Inactive)
      SetActive(false);
    // A null source throws NullReferenceException here, before any content is copied.
    SetContent(source.GetContent());
    }
  #endregion
  #region Methods
  #region Static
  #endregion
  #region Instance
  /// <summary>
  /// Base names come first, and this class adds one name after them.
  /// </summary>
  internal override void AddAttributeNames(System.Collections.Generic.List<string> a)
    {
    base.AddAttributeNames(a);
    a.AddRange(new string[] {StringTable.Get(1990473651)});
    }



  /// <summary>
  /// Get the flags required for a given name.
  /// </summary>
  public override ElementFlags ResolveFlags(string a)
    {
    // A nonzero base result wins; zero means the name is unknown here too, which is what the final
    // return reports.
    ElementFlags t = base.ResolveFlags(a);
    if (t != 0)
      return t;

    if (a == StringTable.Get(1990473651))
      return ElementFlags.Basic;
    if (a == StringTable.Get(1990473669))
      return ElementFlags.Basic;
    // Only this name carries the Array flag; the other three recognised names are plain Basic.
    if (a == StringTable.Get(1990473688))
      return ElementFlags.Basic | ElementFlags.Array;
    if (a == StringTable.Get(1990473706))
      return ElementFlags.Basic;
    return 0;
    }

  /// <summary>
  /// Write core Element content.
  /// </summary>
  public override void WriteElement(ElementWriter a)
    {
    try
      {
      // Returning here still runs the finally block, so SetWriter(null) and EndElement(this)
      // happen even when BeginElement declined.
      if (!a.BeginElement(this))
        return;
      base.WriteElement(a);
      // Makes the writer reachable through GetWriter for the item arrays below until the finally
      // block clears it.
      SetWriter(a);

      a.BeginElement(StringTable.Get(1990473651));
      string str = GetLabel3();
      // A null label is marked missing; the condition below skips null too, so a null label is not
      // also written as a value.
      if (str == null)
        a.WriteMissing();
      // A label equal to any of the six table strings is neither written nor marked missing, so it
      // behaves like an omitted default.
      if (str != StringTable.Get(1990524513)
          && str != StringTable.Get(1990504531)
          && str != StringTable.Get(1990495103)
          && str != StringTable.Get(1990473723)
          && str != StringTable.Get(1990473227)
          && str != StringTable.Get(1990495165)
          && str != null)
        a.WriteValue(str);

      a.BeginElement(StringTable.Get(1990473669));
      int i1;
      IList<string> l1 = GetStringItems();
      if (l1 != null) 
        try
          {
          // The finally block detaches the writer again even if reading an item throws.
          StringItems.SetWriter(GetWriter());
          int n1 = l1.Count;
          for (i1 = 0; i1 < n1; i1++)
            {
            string str1 = l1[i1];
            }//for
          }
        finally
          {
          StringItems.SetWriter(null);
          }//try finally

      a.BeginElement(StringTable.Get(1990473688));
      // Null entries are skipped; each non-null entry writes itself recursively to the same
      // writer, nested inside this element.
      var items = GetElementItems();
      if (items != null) 
        try
          {
          ElementItems.SetWriter(GetWriter());
          int n1 = items.Count;
          for (int idx = 0; idx < n1; idx++)
            {
            var el = items[idx];
            if (el != null)
              el.WriteElement(a);
            }
          }
        finally
          {
          ElementItems.SetWriter(null);
          }//try finally

      a.BeginElement(StringTable.Get(1990473706));
      GetBody();

      return;
      }//try
    catch(System.Exception ex)
      {
      a.ReportError(this, ex);
      return;
      }//try catch
    finally
      {
      // The writer is cleared before the element is closed, so nothing in this object keeps it
      // after the call.
      SetWriter(null);
      a.EndElement(this);
      }//finally
    }


  /// <summary>
  /// Reads the entry through the name-value accessor; SetLabel3 writes the same key.
  /// </summary>
  public string GetLabel3()
    {
    return GetNameValue(StringTable.Get(1990473651));
    }


  public void SetLabel3(string str)
    {
    SetNameValue(StringTable.Get(1990473651), str);
    }


  public string GetBody()
    {
    return GetStringValue(StringTable.Get(1990473706));
    }


  public void SetBody(string el)
    {
    SetStringValue(StringTable.Get(1990473706), el);
    }


  /// <summary>
  /// Clean up and dispose all owned resources.
  /// </summary>
  public override void ResetState()
    {
    // Base state is reset first, then the two item arrays are dropped.
    base.ResetState();
    StringItems = null;
    ElementItems = null;
    }//method ResetState

  /// <summary>
  /// A single static slot shared by every ElementContainer instance.
  /// </summary>
  private static class DefinitionCache
    {
    public static WebAlvetor.IG.Elements.Element.ElementDefault Definition;
    }//class DefinitionCache
  #endregion Instance
  #endregion Methods
  #endregion Class definition
  }//class ElementContainer



/// <summary>
/// Wraps a dictionary atom and marks it inactive when it carries certain link keys without a
/// particular companion key.
/// </summary>
internal class ResourceElement : WebAlvetor.IG.Elements.Element
  {
  #region Data
  /// <summary>
  /// Held only through GetDefinition and SetDefinition.
  /// </summary>
  private WebAlvetor.IG.Elements.Element.ElementDefault definition;
  #endregion Data
  #region Constructors
  public ResourceElement() : base()
    {
    SetActive(true);
    }


  /// <summary>
  /// Construct from an atom.
  /// </summary>
  public ResourceElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this()
    {
    if (!Validate(atom, context))
      throw new System.ArgumentException(StringTable.Get(1990498551));
    }


  /// <summary>
  /// Construct from a parse context.
  /// </summary>
  public ResourceElement(ParseContext context) : this()
    {
    if (!Validate(context))
      throw new System.ArgumentException(StringTable.Get(1990500139));
    }


  /// <summary>
  /// Construct from the content of another element.
  /// </summary>
  public ResourceElement(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this()
    {
    if (mode == InitMode.Active)
      SetActive(true);
    if (mode == InitMode.Inactive)
      SetActive(false);
    SetContent(source.GetContent());
    }
  #endregion Constructors
  #region Methods
  internal WebAlvetor.IG.Elements.Element.ElementDefault GetDefinition()
    { return definition; }

  internal void SetDefinition(WebAlvetor.IG.Elements.Element.ElementDefault a)
    { definition = a; }


  /// <summary>
  /// A Load method.
  /// </summary>
  public override bool Validate(WebAlvetor.IG.Atoms.Atom a, ParseContext b)
    {
    AtomDictionary d;
    // The active flag is changed only when the atom resolves to a non-empty dictionary holding any
    // of the first three keys and lacking the fourth; the result still requires base validation to
    // pass and the stored atom to be a dictionary.
    if ((d = b.ResolveAtom(a) as AtomDictionary) != null
        && d.Count > 0)
      if (d.Contains(StringTable.Get(1990483343))
          || d.Contains(StringTable.Get(1990496761))
          || d.Contains(StringTable.Get(1990476358))
        )
        if (!d.Contains(StringTable.Get(1990476609)))
          SetActive(false);
    return base.Validate(a, b) && GetAtom() is AtomDictionary;
    }


  public bool IsDetached()
    {
    // True only when a dictionary exists and the indexer yields null for the key; with no
    // dictionary the element counts as attached.
    return GetDictionary() != null && GetDictionary()[StringTable.Get(1990476609)] == null;
    }


  public bool HasPrimaryLink()
    {
    // With no dictionary, both link tests return false; for an attached dictionary exactly one is
    // true, depending on whether the first key is present.
    return !IsDetached() && GetDictionary() != null && GetDictionary()[StringTable.Get(1990483343)] != null;
    }

  public bool HasSecondaryLink()
    {
    return !IsDetached() && GetDictionary() != null && GetDictionary()[StringTable.Get(1990483343)] == null;
    }
  #endregion Methods
  }//class ResourceElement


internal sealed partial class ImageElement : BaseElement
  {
  #region Data
  /// <summary>
  /// Hidden from the debugger and dropped by ReleaseResources.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected WebAlvetor.IG.Elements.Element ContentElement;
  #endregion
  #region Class definition
  #region Constructors
  public ImageElement() : base()
    {}


  /// <summary>
  /// Construct from an atom.
  /// </summary>
  public ImageElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this()
    {
    if (!Validate(atom, context))
      throw new System.ArgumentException(StringTable.Get(1990498551));
    }


  /// <summary>
  /// Construct from a parse context.
  /// </summary>
  public ImageElement(ParseContext context) : this()
    {
    if (!Validate(context))
      throw new System.ArgumentException(StringTable.Get(1990500139));
    }


  /// <summary>
  /// Construct from the content of another element.
  /// </summary>
  public ImageElement(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this()
    {
    if (mode == InitMode.Active)
      SetActive(true);
    if (mode == InitMode.Inactive)
      SetActive(false);
    SetContent(source.GetContent());
    }
  #endregion
  #region Methods
  #region Static
  #endregion
  #region Instance
  internal override void CollectKeyNames(System.Collections.Generic.List<string> a)
    {
    base.CollectKeyNames(a);
    // Adds three key names after the base names.
    a.AddRange(new string[] {StringTable.Get(1990483648), StringTable.Get(1990504587), StringTable.Get(1990504607)});
    }



  /// <summary>
  /// Get the flags required for a given name.
  /// </summary>
  public override ElementFlags GetEntryKind(string a)
    {
    // Six names are recognised, each as Basic; anything else unknown to the base yields 0.
    ElementFlags t = base.GetEntryKind(a);
    if (t != 0)
      return t;

    if (a == StringTable.Get(1990524616))
      return ElementFlags.Basic;
    if (a == StringTable.Get(1990483648))
      return ElementFlags.Basic;
    if (a == StringTable.Get(1990473387))
      return ElementFlags.Basic;
    if (a == StringTable.Get(1990504587))
      return ElementFlags.Basic;
    if (a == StringTable.Get(1990504607))
      return ElementFlags.Basic;
    if (a == StringTable.Get(1990473414))
      return ElementFlags.Basic;
    return 0;
    }

  /// <summary>
  /// Write core Element content.
  /// </summary>
  public override void WriteTo(ElementWriter a)
    {
    try
      {
      if (!a.BeginElement(this))
        return;
      base.WriteTo(a);
      SetWriter(a);

      a.BeginElement(StringTable.Get(1990524616));
      string str = GetTypeName();
      // A null type name, or one equal to the default table string, is skipped without a missing
      // marker.
      if (str != StringTable.Get(1990481073) && str != null)
        a.WriteValue(str);

      a.BeginElement(StringTable.Get(1990483648));
      int? oc1 = GetTextCode();
      // Three cases: null is marked missing, 6 is treated as the default and omitted, and any
      // other value is written in decimal, e.g. 12 becomes "12".
      if (oc1 == null) 
        a.WriteMissing();
      if (oc1 != null && oc1.Value != 6)
        a.WriteValue(oc1.ToString());

      a.BeginElement(StringTable.Get(1990473387));
      GetColorSpace();

      a.BeginElement(StringTable.Get(1990504587));
      // A null width or height is marked missing.
      if (!GetWidth().HasValue) 
        a.WriteMissing();

      a.BeginElement(StringTable.Get(1990504607));
      if (!GetHeight().HasValue) 
        a.WriteMissing();

      a.BeginElement(StringTable.Get(1990473414));
      WebAlvetor.IG.Elements.Element el1 = GetContentElement();
      // When the content is backed by a name atom its text is written first, unless null or equal
      // to the default table string, and then the element writes itself as well.
      if (el1 != null && el1.GetAtom() is NameAtom)
        {
        string name = ((NameAtom)el1.GetAtom()).Text;
        if (name != StringTable.Get(1990496915) && name != null)
          a.WriteValue(name);
        }//if
      if (el1 != null)
        el1.WriteElement(a);

      return;
      }//try
    catch(System.Exception ex)
      {
      a.ReportError(this, ex);
      return;
      }//try catch
    finally
      {
      SetWriter(null);
      a.EndElement(this);
      }//finally
    }


  public string GetColorSpace()
    {
    // Reads the color space entry as a string; SetColorSpace writes the same key.
    return GetStringValue(StringTable.Get(1990473387)) as string;
    }


  public void SetColorSpace(string str)
    {
    SetStringValue(StringTable.Get(1990473387), str);
    }


  public int? GetWidth()
    {
    // Width and height are nullable, so null means the entry is absent rather than zero.
    return GetIntValue(StringTable.Get(1990504587));
    }


  public void SetWidth(int? a)
    {
    SetIntValue(StringTable.Get(1990504587), a);
    }


  public int? GetHeight()
    {
    return GetIntValue(StringTable.Get(1990504607));
    }


  public void SetHeight(int? a)
    {
    SetIntValue(StringTable.Get(1990504607), a);
    }


  /// <summary>
  /// Clean up and dispose all owned resources.
  /// </summary>
  public override void ReleaseResources()
    {
    // Base resources are released before the content reference is dropped.
    base.ReleaseResources();
    ContentElement = null;
    }//method ReleaseResources

  private static class DefinitionHolder
    {
    public static WebAlvetor.IG.Elements.Element.ElementDefault Definition;
    }//class DefinitionHolder
  #endregion Instance
  #endregion Methods
  #endregion Class definition
  }//class ImageElement


internal sealed partial class LinkedElement : ColorSpaceElement
  {
  #region Constructors
  public LinkedElement() : base()
    {}


  /// <summary>
  /// Construct from an atom.
  /// </summary>
  public LinkedElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this()
    {
    // Uses IsValid rather than Validate, and the same failure messages as the other element
    // classes.
    if (!IsValid(atom, context))
      throw new System.ArgumentException(StringTable.Get(1990498551));
    }


  /// <summary>
  /// Construct from a parse context.
  /// </summary>
  public LinkedElement(ParseContext context) : this()
    {
    if (!IsValid(context))
      throw new System.ArgumentException(StringTable.Get(1990500139));
    }


  /// <summary>
  /// Construct from the content of another element.
  /// </summary>
  public LinkedElement(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this()
    {
    if (mode == InitMode.Active)
      SetActive(true);
    if (mode == InitMode.Inactive)
      SetActive(false);
    SetContent(source.GetContent());
    }
  #endregion
  #region Methods
  #region Static
  #endregion
  #region Instance
  /// <summary>
  /// Get the flags required for a given name.
  /// </summary>
  public override ElementFlags GetEntryKind(string a)
    {
    ElementFlags t = base.GetEntryKind(a);
    if (t != 0)
      return t;

    // Any name the base does not know is accepted as Basic, so this override never returns 0.
    return ElementFlags.Basic;
    }

  /// <summary>
  /// Write core Element content.
  /// </summary>
  public override void WriteTo(ElementWriter a)
    {
    try
      {
      if (!a.BeginElement(this))
        return;
      base.WriteTo(a);
      SetWriter(a);

      a.BeginElement(StringTable.Get(1990496559));
      ColorMatrixElement el1 = GetColorMatrix();
      // A null color matrix is marked missing; otherwise the matrix visits the writer to emit its
      // own content.
      if (el1 == null)
        a.WriteMissing();
      if (el1 != null)
        el1.Visit(a);

      return;
      }//try
    catch(System.Exception ex)
      {
      a.ReportError(this, ex);
      return;
      }//try catch
    finally
      {
      SetWriter(null);
      a.EndElement(this);
      }//finally
    }
  #endregion Instance
  #endregion Methods
  }//class LinkedElement


/// <summary>
/// Encapsulation of loaded glyph data
/// </summary>
internal sealed class GlyphMapper
  {
  #region Class Data
  /// <summary>
  /// Font the mapper reads glyph ids, positions, widths and Unicode maps from.
  /// </summary>
  public readonly FontObject font;
  /// <summary>
  /// True for non-composite fonts; those fonts map each byte directly to one code with no CMap.
  /// </summary>
  public readonly bool isDirect;
  public readonly bool isSymbolic;
  /// <summary>
  /// True for direct fonts; for composite fonts, true only when a range in the first code-space
  /// group matches code 32.
  /// </summary>
  public readonly bool isSimple;
  /// <summary>
  /// Read from the font at construction; a negative value disables the space substitution in
  /// MapGlyphs.
  /// </summary>
  public readonly int defaultCode;
  private readonly CMap cmap;
  /// <summary>
  /// Public outputs of MapBytes: Codes holds each decoded code and CodeWidths its byte length,
  /// index for index.
  /// </summary>
  public readonly List<int> Codes = new List<int>();
  public readonly List<int> CodeWidths = new List<int>();
  /// <summary>
  /// Each result list is reused and returned directly, so a later call overwrites what an earlier
  /// caller received; RoundPositions and MapGlyphs share this one list.
  /// </summary>
  private readonly List<int> glyphResults = new List<int>();
  private readonly List<double> widthResults = new List<double>();
  private readonly System.Text.StringBuilder textResult = new System.Text.StringBuilder();
  private readonly List<string> stringResults = new List<string>();
  #endregion

  public GlyphMapper(FontObject af, List<string> l)
    {
    font = af;
    isDirect = !af.IsComposite;
    isSymbolic = af.IsVertical;
    isSimple = isDirect;
    defaultCode = font.ReadStoredInt();
    if (!isDirect)
      {
      // Only composite fonts load a CMap; for direct fonts it stays null, which MapGlyphs tests.
      cmap = CMap.LoadFromDocument(af, l);
      if (cmap.CodeSpaceRanges.Count > 0)
        {
        // Stops at the first range that matches 32; if none matches, or no groups exist, isSimple
        // stays false.
        foreach (CMap.CodeSpaceRange ji in cmap.CodeSpaceRanges[0])
          {
          isSimple = ji.Matches(32);
          if (isSimple)
            break;
          }
        }
      }
    }


  /// <summary>
  /// Populate the class lists with the specified glyphs and cids.
  /// </summary>
  public void MapBytes(byte[] a, List<string> b)
    {
    // Both lists are cleared first, so they hold only this call's codes.
    Codes.Clear();
    CodeWidths.Clear();
    if (isDirect)
      {//simple encoding
      foreach (var o in a)
        {
        // Example: bytes {0x41, 0x20} give Codes {65, 32} and CodeWidths {1, 1}.
        Codes.Add((int)o);
        CodeWidths.Add(1);
        }//foreach
      }//if simple
    else
      {
      // A string returned by the CMap is appended to b unless it equals the last entry, so
      // repeated consecutive results are collapsed to one.
      string inv = cmap.Decode(a, Codes, CodeWidths);
      if (inv != null && b != null)
        if (b.Count == 0 || b[b.Count - 1] != inv)
          b.Add(inv);
      }//if complex
    }//method MapBytes


  /// <summary>
  /// Gets the Y of the Glyphs with the given indicies.
  /// </summary>
  public List<int> RoundPositions(List<int> l)
    {
    glyphResults.Clear();
    for (int i = 0; i < l.Count; i++)
      {
      FontObject.VectorPair gi = font.GetCachedEntry(l[i]);
      // Math.Round uses banker's rounding here, so an extent of 2.5 becomes 2 and 3.5 becomes 4.
      glyphResults.Add((int)Math.Round(gi.Extent.Y));
      }//for
    return glyphResults;
    }//method RoundPositions


  /// <summary>
  /// Gets the XIDs of the Glyphs with the given indicies.
  /// </summary>
  public List<int> MapGlyphs(List<int> l, List<int> l2)
    {
    // l holds codes and l2 their byte widths in parallel, as MapBytes produces them; l2 must have
    // an entry for each position where a code of 32 is found.
    glyphResults.Clear();
    IDictionary<int, int> xids = font.CharWidthsByCode;
    
    //find the "missing character glyph"
    int nMissingGlyph = font.DefaultWidth;

    //loop through the required glyphs
    for (int i = 0; i < l.Count; i++)
      {
      int j = 0;
      int AI = l[i];
      // For composite fonts the code and its width are translated to a CID first.
      if (cmap != null)
        AI = cmap.LookupCid(AI, l2[i]);
      //if 1 byte code fits into a 2-byte encoding, use the 2 byte encoding
      if (AI == 32 && l2[i] == 1 && defaultCode >= 0)
        { AI = defaultCode; }
      if (xids.TryGetValue(AI, out j))
        {
        glyphResults.Add(j);
        }
      else
        {//if we dont have the cid for this glyph, use the "missing character glyph"
        // A code absent from the font's dictionary gets the font's default width, so the output
        // always has one entry per input.
        glyphResults.Add(nMissingGlyph);
        }//if else no xid
      }//for

    return glyphResults;
    }//method MapGlyphs


  /// <summary>
  /// Scales the given widths by one thousandth.
  /// </summary>
  public List<double> ScaleWidths(List<int> l)
    {
    widthResults.Clear();
    for (int i = 0; i < l.Count; i++)
      {
      // Example: 500 becomes 0.5 and 1250 becomes 1.25.
      widthResults.Add(l[i] / 1000.0);
      }//for
    return widthResults;
    }


  /// <summary>
  /// Gets the characters.
  /// </summary>
  public System.Text.StringBuilder ToText(List<int> l)
    {
    textResult.Clear();
    IDictionary<char, char> unicodes = font.GlyphToUnicodeMap;
    
    for (int i = 0; i < l.Count; i++)
      {
      char c;
      // Each code is cast to char, keeping its low 16 bits, and a code with no mapping becomes
      // U+FFFD, so the text length always equals the input count.
      if (unicodes.TryGetValue((char)l[i], out c))
        textResult.Append(c);
      else//missing character
        textResult.Append('\uFFFD');
      }//for
    return textResult;
    }//method ToText


  /// <summary>
  /// Gets the characters.
  /// </summary>
  public List<string> MapToStrings(List<int> l)
    {
    stringResults.Clear();
    IDictionary<char, string> unicodeMaps = font.GlyphToUnicodeStrings;
    for (int i = 0; i < l.Count; i++)
      {
      string s;
      // Unmapped codes add null, keeping the output aligned index for index with the input.
      if (unicodeMaps.TryGetValue((char)l[i], out s))
        stringResults.Add(s);
      else
        stringResults.Add(null);//missing character
      }//for
    return stringResults;
    }//method MapToStrings
  }//class GlyphMapper



[System.ComponentModel.Category("Component")]
internal sealed class ImageEffect : EffectBase
  {
  #region Data
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  private NativeEffect nativeEffect;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  private readonly string name;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  private readonly string description;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  private bool enabled;
  /// <summary>
  /// Starts at 75 and is passed to Compress when a non-one-bit image is written back.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  private int quality;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  private Dictionary<string, MetricRecord> parameters;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  private ReadOnlyDictionaryWrapper<string, MetricRecord> parametersView;
  #endregion Data
  #region Contstructor

  private ImageEffect() { }


  /// <summary>
  /// Effect constructor.
  /// </summary>
  [System.ComponentModel.Category("Settings")]
  [System.ComponentModel.Description("Effect constructor.")]
  public ImageEffect(string effectName)
    {
    // The name must match an entry of the tab-separated native list exactly, with ordinal string
    // comparison.
    if (System.Array.IndexOf(GetEffectNames(), effectName) < 0)
      { throw IGException.Create(string.Format(StringTable.Get(1990447256), effectName)); }
    nativeEffect = NativeEffect.Create(effectName);
    name = effectName;
    description = nativeEffect.GetDescription();
    enabled = true;//Enabled
    quality = 75;//MaxQuality
    // Parameters are parsed from the native effect's own string, so they start as its current
    // values.
    parameters = MetricRecord.ParseRecords(nativeEffect.GetParameterString());
    parametersView = new ReadOnlyDictionaryWrapper<string, MetricRecord>(parameters);
    System.GC.KeepAlive(nativeEffect);
    }//Constructor


  /// <summary>
  /// Lists all available effects.
  /// </summary>
  public static string[] GetEffectNames()
    { return NativeEffect.GetEffectList().Split('\t'); }


  /// <summary>
  /// Effect destructor.
  /// </summary>
  [System.ComponentModel.Category("Settings")]
  [System.ComponentModel.Description("Effect destructor.")]
  ~ImageEffect()
    { Dispose(false); }


  /// <summary>
  /// Dispose of the Operation
  /// </summary>
  [System.ComponentModel.Category("Settings")]
  [System.ComponentModel.Description("Dispose of the Operation.")]
  protected override void Dispose(
    bool disposing)
    {
    // Runs on both the explicit and finalizer paths, so the native handle is freed even when
    // Dispose was never called.
    if (!nativeEffect.IsNull())
      {
      nativeEffect.Free();
      // Resetting the field lets the IsNull check skip Free on any later call.
      nativeEffect = default(NativeEffect);
      }//if
    base.Dispose(disposing);
    }
  #endregion Constructors
  #region Methods
  public string GetName()
    { return name; }

  public string GetDescription()
    { return description; }

  public bool IsEnabled()
    { return enabled; }

  public void SetEnabled(bool a)
    { enabled = a; }

  public int GetQuality()
    { return quality; }

  public void SetQuality(int a)
    { quality = a; }

  public IDictionary<string, MetricRecord> GetParameters()
    { return parametersView; }
  #region Other
  #region Instance

  /// <summary>
  /// Apply the effect to an image.
  /// </summary>
  [System.ComponentModel.Category("Settings")]
  public void Apply(PixMap xev)
    {
    string s = null;
    //Validate that all the request properties are shared with us
    foreach (System.Collections.Generic.KeyValuePair<string, MetricRecord> kvp in parameters)
      {
      s = nativeEffect.SetParameter(kvp.Value.GetKey(), kvp.Value.ValuesToString());
      if (!string.IsNullOrEmpty(s))
        throw IGException.Create(StringTable.Get(1990447291) + s);
      }//foreach

    bool color, gray;
    bool bHiBit;
    // Converts the image in place to 8 bits and, unless it is already color, to DeviceRGB,
    // recording what it was so the output step can restore it.
    ClassifyColorSpace(xev, out color, out gray, out bHiBit);

    // Snapshots the parameter string so changes made by the native run can be detected afterwards.
    string s0 = nativeEffect.GetParameterString();
    s = nativeEffect.Apply(xev.Data);
    if (!string.IsNullOrEmpty(s))
      throw IGException.Create(StringTable.Get(1990447333) + s);

    string s1 = nativeEffect.GetParameterString();
    if (s0 != s1)
      {
      // Parameters are reparsed only when the string differs, so an unchanged run keeps the same
      // dictionary and view.
      parameters = MetricRecord.ParseRecords(s1);
      parametersView = new ReadOnlyDictionaryWrapper<string, MetricRecord>(parameters);
      }//if

    ApplyOutputFormat(xev, color, gray, bHiBit);
    System.GC.KeepAlive(nativeEffect);
    }


  internal void ClassifyColorSpace(PixMap xev, out bool color, out bool gray, out bool bHiBit)
    {
    // The original bit depth is read after expanding and before forcing 8 bits; only an image that
    // was one-bit sets bHiBit.
    xev.Expand();
    int nBits = xev.BitsPerComponent;
    xev.SetBitsPerComponent(8);

    color = false;
    gray = false;
    bHiBit = (nBits == 1);

    // Kinds not listed leave both flags false, and ICC-based data is classified by component
    // count: 3 is color, 1 is gray, 4 is neither.
    switch (xev.Kind)
      {
      case ColorSpaceKind.DeviceGray:
      case ColorSpaceKind.CalGray:
        {
        gray = true;
        }//case
        break;
      case ColorSpaceKind.DeviceRGB:
      case ColorSpaceKind.CalRGB:
        {
        color = true;
        }//case
        break;
      case ColorSpaceKind.ICCBased:
        {
        color = (xev.ComponentCount == 3);
        gray = (xev.ComponentCount == 1);
        }//case
        break;
      }//switch
    // Gray and unclassified images are given a DeviceRGB color space before the effect runs; e.g.
    // one-bit DeviceGray gives gray true, bHiBit true, color false.
    if (!color)
      {
      xev.SetColorSpace(new ColorSpace4(xev.Owner.Document, ColorSpaceKind.DeviceRGB));
      }//if
    }//method ClassifyColorSpace


  internal void ApplyOutputFormat(PixMap xev, bool color, bool gray, bool bHiBit)
    {
    // When disabled, the image stays in its working 8-bit form with whatever color space was set
    // before the effect.
    if (enabled)
      {
      if (gray)
        xev.SetColorSpace(new ColorSpace4(xev.Owner.Document, ColorSpaceKind.DeviceGray));
      // Example: the one-bit gray image returns to DeviceGray, one bit and packed; an 8-bit RGB
      // image is compressed at quality 75.
      if (bHiBit)
        {
        xev.SetBitsPerComponent(1);
        xev.Pack();
        }//if
      else
        xev.Compress(GetQuality());
      }//if Enabled
    }
  #endregion Instance
  #endregion Other
  #endregion Methods
  }//class ImageEffect


internal sealed class BitwiseOrOperator : OperatorBase
  {
  #region Constructors
  /// <summary>
  /// Construct the operator.
  /// </summary>
  public BitwiseOrOperator() : base()
    {}
  #endregion
  #region Methods
  #region Static
  #endregion
  #region Instance
  /// <summary>
  /// Provide a debugging name for Operation.
  /// </summary>
  public override string ToString()
    { return StringTable.Get(1990521129);}


  /// <summary>
  /// Gets the kind of the operator.
  /// </summary>
  public override OperatorKind GetOperator()
    { return OperatorKind.BitOr;}
  #region Other

  /// <summary>
  /// Execute the Operation
  /// </summary>
  public override ScriptValue Evaluate(EvalContext a)
    {
    int nLineWidth1;
    int nFill;
    // A non-null value from the pop is passed through unchanged instead of computing a result.
    ScriptValue p1 = a.PopIntegerOperands(out nLineWidth1, out nFill);
    if (p1 != null)
      return a.PassThrough(p1);
    // Example: operands 5 and 3 give 5|3 = 7.
    return a.FromInteger(nLineWidth1|nFill);
    }
  #endregion Other
  #endregion Instance
  #endregion Methods
  }//class BitwiseOrOperator


/// <summary>
/// A reference to an indirect object
/// </summary>
[System.ComponentModel.Category("Component")]
internal sealed class ReferenceAtom : WebAlvetor.IG.Atoms.Atom, System.IEquatable<ReferenceAtom>, System.IComparable<ReferenceAtom>
  {
  #region Constructors
  /// <summary>
  /// Wraps existing atom data as a reference without setting any number.
  /// </summary>
  internal ReferenceAtom(AtomData el) : base(el) { }

  /// <summary>
  /// Create an empty reference
  /// </summary>
  [System.ComponentModel.Category("Settings")]
  [System.ComponentModel.Description("Create a reference atom.")]
  public ReferenceAtom() : base()
    {
    // Creates reference data but sets neither the object number nor the generation.
    RawData = AtomData.Create(AtomKind2.Reference);
    }


  /// <summary>
  /// Create a reference to the given IndirectObject
  /// </summary>
  [System.ComponentModel.Category("Settings")]
  [System.ComponentModel.Description("Create a reference atom pointing to a IndirectObject.")]
  public ReferenceAtom(ParseContext el)
    {
    RawData = AtomData.Create(AtomKind2.Reference);
    // A null context leaves both numbers unset, as in the empty constructor.
    if (el != null)
      {
      RawData.SetInt(KeyHashes.KeyHash36, 0, el.ObjectId);
      RawData.SetInt(KeyHashes.KeyHash37, 0, el.Generation);
      }//if
    // Keeps this instance reachable until the writes to its data have finished.
    System.GC.KeepAlive(this);
    }//constructor
  #endregion


  #region Properties
  /// <summary>
  /// The ID of the referenced IndirectObject
  /// </summary>
  [System.ComponentModel.Category("Settings")]
  [System.ComponentModel.Description("The ID of the referenced IndirectObject.")]
  public int ObjectNumber
    {
    // Write-only: it stores the object number in slot 0 of the same key the constructors use.
    set {
      RawData.SetInt(KeyHashes.KeyHash36, 0, value);
      System.GC.KeepAlive(this);
      }
    }


  /// <summary>
  /// The generation of the referenced IndirectObject
  /// </summary>
  [System.ComponentModel.Category("Settings")]
  [System.ComponentModel.Description("The generation of the referenced IndirectObject.")]
  public int GenerationNumber
    {
    // Write-only: it stores the generation in slot 0 of the same key the constructors use.
    set {
      RawData.SetInt(KeyHashes.KeyHash37, 0, value);
      System.GC.KeepAlive(this);
      }
    }


  /// <summary>
  /// Change the IndirectObject that is being referenced
  /// </summary>
  [System.ComponentModel.Category("Settings")]
  public void SetTarget(ParseContext el)
    {
    // Unlike the constructor, no null check is made, so a null context throws
    // NullReferenceException.
    RawData.SetInt(KeyHashes.KeyHash36, 0, el.ObjectId);
    RawData.SetInt(KeyHashes.KeyHash37, 0, el.Generation);
    System.GC.KeepAlive(this);
    }


  /// <summary>
  /// Resolve the referenced object in the given context, or return null
  /// </summary>
  [System.ComponentModel.Category("Settings")]
  public ParseContext Resolve(AtomResolver2 ctx)
    {
    // Resolution is delegated to the resolver; without one the result is null.
    if (ctx != null)
      return ctx.ResolveReference(this);
    return null;
    }
  #endregion


  #region Methods
  /// <summary>
  /// Compare two references
  /// </summary>
  [System.ComponentModel.Category("Settings")]
  [System.ComponentModel.Description("Test whether the two RefAtoms are the same.")]
  public bool Equals(ReferenceAtom x)
    { return base.Equals((WebAlvetor.IG.Atoms.Atom)x); }


  ///<summary>
  /// Perform a comparison
  ///</summary>
  public int CompareTo(ReferenceAtom l)
    { return base.CompareTo(l); }
  #endregion
  }//class ReferenceAtom

#pragma warning restore 1591 // Missing XML comment
#pragma warning restore 0169 // field 'xyz' is never used
#pragma warning restore 0693 // type parameter has the same name as the type parameter from outer type
#pragma warning restore 8600 // Converting null literal or possible null value to non-nullable type
#pragma warning restore 8602 // Dereference of a possibly null reference
#pragma warning restore 8604 // Possible null reference argument for parameter
#pragma warning restore 8618 // Non-nullable variable must contain a non-null value
#pragma warning restore 8625 // Cannot convert null literal to non-nullable reference type
