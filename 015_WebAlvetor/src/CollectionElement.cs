/*
 * Wraps dictionary atoms in typed element classes whose getters and setters read and write keyed
 * values, and whose flag methods classify keys by length, first character and exact match against
 * string-table entries. Each element's Serialize or WriteTo runs the same sequence: Enter(this),
 * let the base serialize, attach the writer, then for each key call Enter and check the stored
 * value against allowed values. Bad values go to ReportMissing, ReportInvalid or
 * ReportCountMismatch, and any exception goes to ReportError; a finally block detaches the writer
 * and calls Leave. Alongside these are a binding that owns a bordered element, a layer type with
 * read-only settings, and a mutable render-state struct that copies zoom samples and range
 * segments into reusable arrays.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
/// <summary>
/// Element over an AtomDictionary that exposes eight keyed values and validates them during
/// Serialize; the target value is resolved once and cached.
/// </summary>
internal sealed class AnchorElement : Element
{
  /// <summary>
  /// Filled by GetTarget the first time resolution yields a usable atom, and cleared by ResetState.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected Element cachedTarget;

  public AnchorElement()
  {
  }

  /// <summary>
  /// Throws ArgumentException, with its message taken from the string table, when IsValidBinding
  /// rejects the atom.
  /// </summary>
  public AnchorElement(Atom atom, ParseContext context)
    : this()
  {
    if (!this.IsValidBinding(atom, context))
      throw new ArgumentException(StringTable.Get(1990498551));
  }

  public AnchorElement(ParseContext context)
    : this()
  {
    if (!this.IsValidBinding(context))
      throw new ArgumentException(StringTable.Get(1990500139));
  }

  /// <summary>
  /// Only Direct and Indirect change the direct setting; Default leaves it as it was. The context
  /// is copied from element, so a null element throws NullReferenceException.
  /// </summary>
  public AnchorElement(Element element, InitMode mode = InitMode.Default)
    : this()
  {
    if (mode == InitMode.Direct)
      this.SetDirect(true);
    if (mode == InitMode.Indirect)
      this.SetDirect(false);
    this.SetContext(element.GetContext());
  }

  /// <summary>
  /// Accepts only when base validation passes and the bound atom is an AtomDictionary; because
  /// &amp;&amp; short-circuits, GetAtom is checked only after the base accepts.
  /// </summary>
  public override bool IsValidBinding(Atom atom, ParseContext context)
  {
    return base.IsValidBinding(atom, context) && this.GetAtom() is AtomDictionary;
  }

  internal override void CollectAttributeNames(List<string> names)
  {
    base.CollectAttributeNames(names);
    // These three names are appended after the base names, so the base names come first in the
    // list.
    names.AddRange((IEnumerable<string>) new string[3]
    {
      StringTable.Get(1990499613),
      StringTable.Get(1990503333),
      StringTable.Get(1990477194)
    });
  }

  /// <summary>
  /// A non-None base result always wins. Otherwise the key is dispatched on length, then on first
  /// character, before any exact comparison, so a table string can only match under the case that
  /// fits its length and initial. For example, "F" or "N" gives Known with no table lookup, and any
  /// other one-character key keeps the base result. A null key returns the base result.
  /// </summary>
  public override ElementFlags GetAttributeFlags(string key)
  {
    ElementFlags flags = base.GetAttributeFlags(key);
    if (flags != ElementFlags.None)
      return flags;
    if (key != null)
    {
      switch (key.Length)
      {
        case 1:
          switch (key[0])
          {
            case 'F':
            case 'N':
              flags = ElementFlags.Known;
              break;
          }
          break;
        case 2:
          switch (key[0])
          {
            case 'C':
              if (key == StringTable.Get(1990524504))
                flags = ElementFlags.Known;
              break;
            // Two different two-character keys starting with 'O' are told apart here: one is
            // Known, the other Inheritable.
            case 'O':
              if (key == StringTable.Get(1990477212))
                flags = ElementFlags.Known;
              else if (key == StringTable.Get(1990477221))
                flags = ElementFlags.Inheritable;
              break;
            case 'P':
              if (key == StringTable.Get(1990498782))
                flags = ElementFlags.Known;
              break;
          }
          break;
        case 3:
          if (key == StringTable.Get(1990477194))
            flags = ElementFlags.Known;
          break;
        case 7:
          if (key == StringTable.Get(1990499613))
            flags = ElementFlags.Known;
          break;
      }
    }
    return flags;
  }

  public override void Serialize(ElementWriter writer)
  {
    try
    {
      // When the writer declines this element, the method returns early, but the finally block
      // still runs, so SetWriter(null) and Leave(this) happen on this path too.
      if (!writer.Enter(this))
        return;
      base.Serialize(writer);
      this.SetWriter(writer);
      // Each Enter names the key whose checks follow, so the reports that come after it are made
      // while that key is entered.
      writer.Enter(StringTable.Get(1990499613));
      string storedScalar1 = this.GetLabel();
      // A null label is reported missing but not invalid, because the next test excludes null. Any
      // non-null label other than the two table values is invalid.
      if (storedScalar1 == null)
        writer.ReportMissing();
      if (storedScalar1 != StringTable.Get(1990499519) && storedScalar1 != StringTable.Get(1990499619) && storedScalar1 != null)
        writer.ReportInvalid(storedScalar1);
      writer.Enter(StringTable.Get(1990524504));
      string storedScalar2 = this.GetAltText();
      if (storedScalar2 != StringTable.Get(1990477230) && storedScalar2 != StringTable.Get(1990477232) && storedScalar2 != StringTable.Get(1990477242) && storedScalar2 != null)
        writer.ReportInvalid(storedScalar2);
      writer.Enter(StringTable.Get(1990499796));
      // Width is read but not checked. Because the read is inside the try, an exception from it
      // goes to ReportError and the later keys are skipped.
      this.GetWidth();
      writer.Enter(StringTable.Get(1990503333));
      double? height = this.GetHeight();
      // Only a present, non-positive height is reported: 0 or -2.5 are invalid, while null passes
      // because HasValue is false even though GetValueOrDefault yields 0.
      if (height.GetValueOrDefault() <= 0.0 && height.HasValue)
        writer.ReportInvalid(height.ToString());
      writer.Enter(StringTable.Get(1990477194));
      this.GetBorder();
      writer.Enter(StringTable.Get(1990498782));
      // A numeric target must be positive, and a name target must be one of four table names. When
      // there is no target, both checks are skipped.
      Element element = this.GetTarget();
      if (element != null && element.GetAtom() is AtomValue)
      {
        // Wrapping RealValue in a new nullable makes HasValue true, so the following test reduces
        // to value <= 0.
        double? targetValue = new double?(((AtomValue) element.GetAtom()).RealValue);
        if (targetValue.HasValue)
        {
          if (targetValue.GetValueOrDefault() <= 0.0 && targetValue.HasValue)
            writer.ReportInvalid(targetValue.ToString());
        }
      }
      if (element != null && element.GetAtom() is NameAtom)
      {
        string str = ((NameAtom) element.GetAtom()).Text;
        if (str != StringTable.Get(1990524254) && str != StringTable.Get(1990497407) && str != StringTable.Get(1990477260) && str != StringTable.Get(1990477270) && str != null)
          writer.ReportInvalid(str);
      }
      writer.Enter(StringTable.Get(1990477212));
      // Same rule as height: null passes, and zero or a negative value is reported.
      double? offset = this.GetOffset();
      if (offset.GetValueOrDefault() <= 0.0 && offset.HasValue)
        writer.ReportInvalid(offset.ToString());
      writer.Enter(StringTable.Get(1990477221));
      string storedScalar3 = this.GetTitle();
      // Title accepts the four names allowed for a name target, one further table value, or null.
      if (storedScalar3 != StringTable.Get(1990524254) && storedScalar3 != StringTable.Get(1990497407) && storedScalar3 != StringTable.Get(1990477260) && storedScalar3 != StringTable.Get(1990477270) && storedScalar3 != StringTable.Get(1990477272) && storedScalar3 != null)
        writer.ReportInvalid(storedScalar3);
    }
    catch (Exception ex)
    {
      // An exception raised during the checks is reported against this element rather than
      // propagated, and keys after the failing one are not visited.
      writer.ReportError(this, ex);
    }
    finally
    {
      this.SetWriter(null);
      writer.Leave(this);
    }
  }

  public string GetLabel()
  {
    return this.GetStringValue(StringTable.Get(1990499613));
  }

  public void SetLabel(string value)
  {
    this.SetStringValue(StringTable.Get(1990499613), value);
  }

  public string GetAltText()
  {
    return this.GetStringValue(StringTable.Get(1990524504));
  }

  public void SetAltText(string value)
  {
    this.SetStringValue(StringTable.Get(1990524504), value);
  }

  public double? GetWidth()
  {
    return this.GetDoubleValue(StringTable.Get(1990499796));
  }

  public void SetWidth(double? nullableValue)
  {
    this.SetDoubleValue(StringTable.Get(1990499796), nullableValue);
  }

  public double? GetHeight()
  {
    return this.GetDoubleValue(StringTable.Get(1990503333));
  }

  public void SetHeight(double? nullableValue)
  {
    this.SetDoubleValue(StringTable.Get(1990503333), nullableValue);
  }

  public double? GetBorder()
  {
    return this.GetDoubleValue(StringTable.Get(1990477194));
  }

  public void SetBorder(double? nullableValue)
  {
    this.SetDoubleValue(StringTable.Get(1990477194), nullableValue);
  }

  /// <summary>
  /// Resolves the raw entry through the context and builds the element from the unresolved atom;
  /// the type test is applied only to the resolved atom. If resolution gives null, or an atom that
  /// is neither AtomValue nor NameAtom, nothing is cached and the next call resolves again.
  /// </summary>
  public Element GetTarget()
  {
    if (this.cachedTarget == null)
    {
      Atom atom = this.GetEntries()[StringTable.Get(1990498782)];
      Atom atom2 = this.GetContext().Resolve(atom);
      if (atom2 != null)
      {
        if (atom2 is AtomValue)
          this.cachedTarget = new Element(atom, this.GetContext());
        else if (atom2 is NameAtom)
          this.cachedTarget = new Element(atom, this.GetContext());
      }
    }
    return this.cachedTarget;
  }

  public double? GetOffset()
  {
    return this.GetDoubleValue(StringTable.Get(1990477212));
  }

  public void SetOffset(double? nullableValue)
  {
    this.SetDoubleValue(StringTable.Get(1990477212), nullableValue);
  }

  public string GetTitle()
  {
    return this.GetStringValue(StringTable.Get(1990477221));
  }

  public void SetTitle(string value)
  {
    this.SetStringValue(StringTable.Get(1990477221), value);
  }

  /// <summary>
  /// Clears the cached target along with base state, so the next GetTarget resolves the entry
  /// again.
  /// </summary>
  public override void ResetState()
  {
    base.ResetState();
    this.cachedTarget = null;
  }

  private static class StaticCache
  {
    public static Element.ElementDefault Default;
  }
}
internal sealed partial class IntListElement : Element
{
  /// <summary>
  /// Receives the writer only while the integer list is validated in Serialize; ResetState sets it
  /// to null.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<int> cachedValues;

  public IntListElement()
  {
  }

  public IntListElement(Atom atom, ParseContext context)
    : this()
  {
    if (!this.IsValidBinding(atom, context))
      throw new ArgumentException(StringTable.Get(1990498551));
  }

  public IntListElement(ParseContext context)
    : this()
  {
    if (!this.IsValidBinding(context))
      throw new ArgumentException(StringTable.Get(1990500139));
  }

  /// <summary>
  /// Mode handling is the same as AnchorElement's copy constructor: only Direct and Indirect touch
  /// the direct setting.
  /// </summary>
  public IntListElement(Element element, InitMode mode = InitMode.Default)
    : this()
  {
    if (mode == InitMode.Direct)
      this.SetDirect(true);
    if (mode == InitMode.Indirect)
      this.SetDirect(false);
    this.SetContext(element.GetContext());
  }

  public override bool IsValidBinding(Atom atom, ParseContext context)
  {
    return base.IsValidBinding(atom, context) && this.GetAtom() is AtomDictionary;
  }

  internal override void CollectAttributeNames(List<string> names)
  {
    base.CollectAttributeNames(names);
    names.AddRange((IEnumerable<string>) new string[1]
    {
      StringTable.Get(1990497220)
    });
  }

  /// <summary>
  /// Three keys are Known regardless of their length, and only one of them is added by
  /// CollectAttributeNames. Any other key keeps the base result.
  /// </summary>
  public override ElementFlags GetAttributeFlags(string key)
  {
    ElementFlags flags = base.GetAttributeFlags(key);
    if (flags != ElementFlags.None)
      return flags;
    return key == StringTable.Get(1990524616) || key == StringTable.Get(1990497220) || key == StringTable.Get(1990524359) ? ElementFlags.Known : flags;
  }

  public override void Serialize(ElementWriter writer)
  {
    try
    {
      if (!writer.Enter(this))
        return;
      base.Serialize(writer);
      this.SetWriter(writer);
      writer.Enter(StringTable.Get(1990524616));
      string storedScalar1 = this.GetName();
      // The name must be null or equal to a single table value.
      if (storedScalar1 != StringTable.Get(1990482018) && storedScalar1 != null)
        writer.ReportInvalid(storedScalar1);
      writer.Enter(StringTable.Get(1990497220));
      IList<int> storedScalarList = this.GetValues();
      // A null list is reported missing. Otherwise exactly two entries are expected, yet every
      // entry is still checked: [4, -1] has the right count but -1 is invalid, while [1, 2, 3]
      // reports mismatch(2, 3) and then checks all three entries.
      if (storedScalarList == null)
        writer.ReportMissing();
      if (storedScalarList != null)
      {
        int count = storedScalarList.Count;
        if (count != 2)
          writer.ReportCountMismatch(2, count);
        try
        {
          // The cached wrapper holds the writer only for the loop, and the inner finally detaches
          // it even if a report throws.
          this.cachedValues.SetWriter(this.GetWriter());
          for (int index = 0; index < count; ++index)
          {
            int num = storedScalarList[index];
            if (num < 0)
              writer.ReportInvalid(num.ToString());
          }
        }
        finally
        {
          this.cachedValues.SetWriter(null);
        }
      }
      writer.Enter(StringTable.Get(1990524359));
      // Index is read but not validated.
      this.GetIndex();
    }
    catch (Exception ex)
    {
      writer.ReportError(this, ex);
    }
    finally
    {
      this.SetWriter(null);
      writer.Leave(this);
    }
  }

  public string GetName()
  {
    return this.GetStringValue(StringTable.Get(1990524616));
  }

  public void SetName(string value)
  {
    this.SetStringValue(StringTable.Get(1990524616), value);
  }

  public int? GetIndex()
  {
    return this.GetIntValue(StringTable.Get(1990524359));
  }

  public void SetIndex(int? nullableValue)
  {
    this.SetIntValue(StringTable.Get(1990524359), nullableValue);
  }

  public override void ResetState()
  {
    base.ResetState();
    // Drops the cached list wrapper along with the base state.
    this.cachedValues = null;
  }
}
internal sealed partial class CollectionElement : NameElement
{
  /// <summary>
  /// Each cached list wrapper gets the writer only while its list is validated in WriteTo;
  /// ClearFields sets all five to null.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<string> CachedHeaders;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<string> CachedFields;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<string> CachedTypes;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<string> CachedModes;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<string> CachedSegments;

  public CollectionElement()
  {
  }

  public CollectionElement(Atom atom, ParseContext context)
    : this()
  {
    // Throws ArgumentException, with its message taken from the string table, when IsValid rejects
    // the atom.
    if (!this.IsValid(atom, context))
      throw new ArgumentException(StringTable.Get(1990498551));
  }

  public CollectionElement(ParseContext context)
    : this()
  {
    if (!this.IsValid(context))
      throw new ArgumentException(StringTable.Get(1990500139));
  }

  public CollectionElement(Element element, InitMode mode = InitMode.Default)
    : this()
  {
    if (mode == InitMode.Direct)
      this.SetDirect(true);
    if (mode == InitMode.Indirect)
      this.SetDirect(false);
    this.SetContext(element.GetContext());
  }

  /// <summary>
  /// A non-None base result always wins. Otherwise the key is dispatched on length and sometimes on
  /// first character before exact comparison. Two keys are Optional by default but become Required
  /// depending on the contents of the Types or Fields list, so their flags can change when those
  /// lists change.
  /// </summary>
  public override ElementFlags ResolveKeyFlags(string key)
  {
    ElementFlags flags = base.ResolveKeyFlags(key);
    if (flags != ElementFlags.None)
      return flags;
    if (key != null)
    {
      switch (key.Length)
      {
        case 1:
          switch (key[0])
          {
            // One-character keys need no table lookup: 'P' is Required and 'V' is Known.
            case 'P':
              return ElementFlags.Required;
            case 'V':
              return ElementFlags.Known;
          }
          break;
        case 2:
          if (key == StringTable.Get(1990481496))
            return ElementFlags.Required;
          break;
        case 3:
          if (key == StringTable.Get(1990470409))
            return ElementFlags.Known;
          break;
        case 4:
          switch (key[0])
          {
            // Optional unless Types contains either of two specific table values, in which case
            // the method returns Required at the first match. For example, a null or empty Types
            // list gives Optional. One of these two values is also one of the triggers in the
            // Fields check below.
            case 'F':
              if (key == StringTable.Get(1990482136))
              {
                flags = ElementFlags.Optional;
                IList<string> storedScalarList2 = this.GetTypes();
                if (storedScalarList2 != null)
                {
                  int count2 = storedScalarList2.Count;
                  for (int index = 0; index < count2; ++index)
                  {
                    string a = storedScalarList2[index];
                    if (a == StringTable.Get(1990470466) || a == StringTable.Get(1990470435))
                      return ElementFlags.Required;
                  }
                }
              }
              // A four-character key starting with 'F' that does not match the table entry keeps
              // the base result.
              break;
            case 'T':
              if (key == StringTable.Get(1990524616))
                return ElementFlags.Known;
              break;
          }
          break;
        case 6:
          // Same pattern driven by the Fields list: Optional, or Required as soon as either of two
          // table values appears in it.
          if (key == StringTable.Get(1990480859))
          {
            flags = ElementFlags.Optional;
            IList<string> storedScalarList1 = this.GetFields();
            if (storedScalarList1 != null)
            {
              int count1 = storedScalarList1.Count;
              for (int index = 0; index < count1; ++index)
              {
                string a = storedScalarList1[index];
                if (a == StringTable.Get(1990470435) || a == StringTable.Get(1990470448))
                  return ElementFlags.Required;
              }
            }
          }
          break;
        case 8:
          if (key == StringTable.Get(1990472954))
            return ElementFlags.Known;
          break;
        case 9:
          if (key == StringTable.Get(1990470419))
            return ElementFlags.Known;
          break;
      }
    }
    return flags;
  }

  /// <summary>
  /// For each list key, a non-null list is checked entry by entry and null entries pass. A null
  /// list reports nothing, unlike the integer list in IntListElement, which reports it missing.
  /// </summary>
  public override void WriteTo(ElementWriter writer)
  {
    try
    {
      if (!writer.Enter(this))
        return;
      base.WriteTo(writer);
      this.SetWriter(writer);
      writer.Enter(StringTable.Get(1990524616));
      string storedScalar1 = this.Name();
      // The name must be null or equal to one table value.
      if (storedScalar1 != StringTable.Get(1990485523) && storedScalar1 != null)
        writer.ReportInvalid(storedScalar1);
      writer.Enter(StringTable.Get(1990472954));
      // Each non-null header must equal one single table value.
      IList<string> manyElementList = this.GetHeaders();
      if (manyElementList != null)
      {
        int count = manyElementList.Count;
        try
        {
          this.CachedHeaders.SetWriter(this.GetWriter());
          for (int index = 0; index < count; ++index)
          {
            string str = manyElementList[index];
            if (str != StringTable.Get(1990470489) && str != null)
              writer.ReportInvalid(str);
          }
        }
        finally
        {
          this.CachedHeaders.SetWriter(null);
        }
      }
      writer.Enter(StringTable.Get(1990470409));
      // Kind is read but not validated.
      this.GetKind();
      writer.Enter(StringTable.Get(1990497220));
      string storedScalar2 = this.GetSummary();
      // The summary must be null or one table value.
      if (storedScalar2 != StringTable.Get(1990470504) && storedScalar2 != null)
        writer.ReportInvalid(storedScalar2);
      writer.Enter(StringTable.Get(1990480859));
      // Each non-null field must be one of eight allowed table values.
      IList<string> allowedValueList1 = this.GetFields();
      if (allowedValueList1 != null)
      {
        int count = allowedValueList1.Count;
        try
        {
          this.CachedFields.SetWriter(this.GetWriter());
          for (int index = 0; index < count; ++index)
          {
            string str = allowedValueList1[index];
            if (str != StringTable.Get(1990470514) && str != StringTable.Get(1990512854) && str != StringTable.Get(1990470535) && str != StringTable.Get(1990470548) && str != StringTable.Get(1990476139) && str != StringTable.Get(1990470435) && str != StringTable.Get(1990470553) && str != StringTable.Get(1990470448) && str != null)
              writer.ReportInvalid(str);
          }
        }
        finally
        {
          this.CachedFields.SetWriter(null);
        }
      }
      writer.Enter(StringTable.Get(1990482136));
      // Each non-null type must be one of ten allowed table values, several of which are shared
      // with the allowed fields.
      IList<string> allowedValueList2 = this.GetTypes();
      if (allowedValueList2 != null)
      {
        int count = allowedValueList2.Count;
        try
        {
          this.CachedTypes.SetWriter(this.GetWriter());
          for (int index = 0; index < count; ++index)
          {
            string str = allowedValueList2[index];
            if (str != StringTable.Get(1990521582) && str != StringTable.Get(1990470572) && str != StringTable.Get(1990512854) && str != StringTable.Get(1990470582) && str != StringTable.Get(1990470548) && str != StringTable.Get(1990476139) && str != StringTable.Get(1990470435) && str != StringTable.Get(1990470587) && str != StringTable.Get(1990470466) && str != StringTable.Get(1990470610) && str != null)
              writer.ReportInvalid(str);
          }
        }
        finally
        {
          this.CachedTypes.SetWriter(null);
        }
      }
      writer.Enter(StringTable.Get(1990470419));
      // Each non-null mode must equal one table value, which is also one of the allowed fields.
      IList<string> manyElementList1 = this.GetModes();
      if (manyElementList1 != null)
      {
        int count = manyElementList1.Count;
        try
        {
          this.CachedModes.SetWriter(this.GetWriter());
          for (int index = 0; index < count; ++index)
          {
            string str = manyElementList1[index];
            if (str != StringTable.Get(1990470535) && str != null)
              writer.ReportInvalid(str);
          }
        }
        finally
        {
          this.CachedModes.SetWriter(null);
        }
      }
      writer.Enter(StringTable.Get(1990481496));
      // Each non-null segment must equal one table value.
      IList<string> manyElementList2 = this.GetSegments();
      if (manyElementList2 != null)
      {
        int count = manyElementList2.Count;
        try
        {
          this.CachedSegments.SetWriter(this.GetWriter());
          for (int index = 0; index < count; ++index)
          {
            string str = manyElementList2[index];
            if (str != StringTable.Get(1990470638) && str != null)
              writer.ReportInvalid(str);
          }
        }
        finally
        {
          this.CachedSegments.SetWriter(null);
        }
      }
      writer.Enter(StringTable.Get(1990499619));
      // Enabled is read but not validated.
      this.GetEnabled();
    }
    catch (Exception ex)
    {
      writer.ReportError(this, ex);
    }
    finally
    {
      this.SetWriter(null);
      writer.Leave(this);
    }
  }

  /// <summary>
  /// Kind uses the name-value accessors, while Summary uses the string-value accessors.
  /// </summary>
  public string GetKind()
  {
    return this.GetNameValue(StringTable.Get(1990470409));
  }

  public void SetKind(string value)
  {
    this.SetNameValue(StringTable.Get(1990470409), value);
  }

  public string GetSummary()
  {
    return this.GetStringValue(StringTable.Get(1990497220));
  }

  public void SetSummary(string value)
  {
    this.SetStringValue(StringTable.Get(1990497220), value);
  }

  public bool? GetEnabled()
  {
    return this.GetBoolValue(StringTable.Get(1990499619));
  }

  public void SetEnabled(bool? nullableValue)
  {
    this.SetBoolValue(StringTable.Get(1990499619), nullableValue);
  }

  /// <summary>
  /// Drops all five cached list wrappers after clearing the base fields.
  /// </summary>
  public override void ClearFields()
  {
    base.ClearFields();
    this.CachedHeaders = null;
    this.CachedFields = null;
    this.CachedTypes = null;
    this.CachedModes = null;
    this.CachedSegments = null;
  }
}
internal sealed class ViewLayerBinding : Annotation3
{
  private BorderedElement hostBinding;

  /// <summary>
  /// SetHostBinding must run before GetHostBinding().Add, or Add would be called on null. The
  /// bordered element is built on the atom state's owner context, while the rectangle element built
  /// from bounds is parsed with this binding as its context.
  /// </summary>
  public ViewLayerBinding(Document3 document, Rectangle2 bounds)
    : base(document, StringTable.Get(1990458713))
  {
    this.SetHostBinding(new BorderedElement(this.GetAtomState().GetOwnerContext()));
    this.GetHostBinding().Add(new RectangleElement((Atom) AtomList.FromRectangle(bounds), (ParseContext) this));
  }

  /// <summary>
  /// This path creates the host binding with this object as its context and adds no rectangle.
  /// </summary>
  internal ViewLayerBinding(ElementContextKey key, AtomResolver2 resolver)
    : base(key, resolver)
  {
    this.SetHostBinding(new BorderedElement((ParseContext) this));
  }

  public BorderedElement GetHostBinding()
  {
    return this.hostBinding;
  }

  /// <summary>
  /// Private, so only the constructors assign the host binding.
  /// </summary>
  private void SetHostBinding(BorderedElement binding)
  {
    this.hostBinding = binding;
  }
}
[Category("Component")]
internal sealed class ImageViewLayer : PageLayer, IEquatable<ImageViewLayer>
{
  internal ImageViewLayer(ElementContextKey key, AtomResolver2 resolver)
    : base(key, resolver)
  {
  }

  [Category("Settings")]
  [Description("Test whether the two ViewLayers are the same.")]
  public bool Equals(ImageViewLayer other)
  {
    // Delegates to base.Equals(object), so equality follows the base type's rules.
    return base.Equals((object) other);
  }

  [Category("Settings")]
  [Description("The content width of the image.")]
  public int ContentWidth { get; }

  [Category("Settings")]
  [Description("The content height of the image.")]
  public int ContentHeight { get; }

  [Category("Settings")]
  [Description("The scroll width of the image.")]
  public int ScrollWidth { get; }

  [Category("Settings")]
  [Description("The scroll height of the image.")]
  public int ScrollHeight { get; }

  [Category("Settings")]
  [Description("The offset to the top of the current page.")]
  public int PageOffsetTop { get; }

  [Category("Settings")]
  [Description("The width of the content on the current page.")]
  public int PageContentWidth { get; }

  [Category("Settings")]
  [Description("The height of the content on the current page.")]
  public int PageContentHeight { get; }

  [Category("Settings")]
  [Description("Whether the image is truncated.")]
  public bool IsTruncated { get; }
}
/// <summary>
/// LayoutKind.Auto lets the runtime reorder fields, so this struct has no fixed memory layout and
/// cannot be marshaled to unmanaged code.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct RenderState
{
  public DocumentRef Owner;
  public int OwnerIndex;
  public double OriginX;
  public double OriginY;
  public Unit2 Kind;
  public Anchor Anchor;
  public int Level;
  public Flags2 Flags;
  public double Threshold;
  /// <summary>
  /// Samples and Segments are arrays, so copying the struct shares them. Changes that SetSamples or
  /// CopySegments make in place are visible through every copy holding the same array.
  /// </summary>
  public double[] Samples;
  public IndexRange[] Segments;
  public double Minimum;
  public double Maximum;
  public double Scale;

  /// <summary>
  /// Sets only Kind and Scale; Owner, the arrays and every other field keep their values.
  /// </summary>
  public void Reset()
  {
    this.Kind = Unit2.Point;
    this.Scale = 100.0;
  }

  /// <summary>
  /// Same as Reset() but also records the owner and its index.
  /// </summary>
  public void Reset(DocumentRef owner, int ownerIndex)
  {
    this.Owner = owner;
    this.OwnerIndex = ownerIndex;
    this.Kind = Unit2.Point;
    this.Scale = 100.0;
  }

  /// <summary>
  /// Passes each non-null array by ref to CloneArray, which may replace the field. A null Samples
  /// array is skipped, and a null Segments array ends the method early.
  /// </summary>
  public void ReleaseArrays()
  {
    if (this.Samples != null)
      CollectionHelpers.CloneArray<double>(ref this.Samples);
    if (this.Segments == null)
      return;
    CollectionHelpers.CloneArray<IndexRange>(ref this.Segments);
  }

  public override string ToString()
  {
    // Only Owner is formatted, using a table format string.
    return string.Format(StringTable.Get(1990645525), (object) this.Owner);
  }

  public void SetLevelAndFlags(int level, Flags2 flags)
  {
    this.Level = level;
    this.Flags = flags;
  }

  public void SetSamples(double zoom, double[] zoomList)
  {
    // Threshold is set even when zoomList is null.
    this.Threshold = zoom;
    if (zoomList == null)
    {
      this.Samples = null;
    }
    else
    {
      // The existing array is reused when the lengths match: with Samples of length 3 and a
      // zoomList of length 3, the values are overwritten in place, while a zoomList of length 4
      // allocates a new array. Either way the array is copied, not shared with the caller.
      if (this.Samples == null || this.Samples.Length != zoomList.Length)
        this.Samples = new double[zoomList.Length];
      System.Array.Copy((System.Array) zoomList, (System.Array) this.Samples, zoomList.Length);
    }
  }

  public void CopySegments<RangeT>(CharRangeList<RangeT> pageViewRanges)
  {
    // An empty range list leaves Segments null, not an empty array.
    if (pageViewRanges.IsEmpty())
    {
      this.Segments = null;
    }
    else
    {
      // The array is reused when the count matches and reallocated otherwise; GetCount is called
      // on each loop pass.
      if (this.Segments == null || this.Segments.Length != pageViewRanges.GetCount())
        this.Segments = new IndexRange[pageViewRanges.GetCount()];
      for (int index = 0; index < pageViewRanges.GetCount(); ++index)
        this.Segments[index] = pageViewRanges[index];
    }
  }
}
