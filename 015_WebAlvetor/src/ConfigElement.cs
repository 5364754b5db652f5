/*
 * Represents a dictionary-backed configuration element with text, flag, integer and real members
 * kept under fixed keys, four string lists, and three nested element members. The typed accessors
 * read and write through the base keyed getters and setters. ResolveMember sorts each key into a
 * flag category. WriteTo walks every member in a fixed key order and writes text values and list
 * items unless they match particular excluded strings. Unlike the other elements shown, a new
 * instance starts enabled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#nullable disable

internal sealed partial class ConfigElement : Element
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<string> FirstValues;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<string> SecondValues;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected ElementGroup3 Inner;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<string> ThirdValues;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected Element Content;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected SourceInfo Pattern;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<string> FourthValues;

  public ConfigElement()
  {
    // New instances start enabled; the copy constructor can still change this through InitMode.
    this.SetEnabled(true);
  }

  public ConfigElement(Atom atom, ParseContext context)
    : this()
  {
    // Throws unless the inherited check passes and the atom is an AtomDictionary, as enforced by
    // the override below.
    if (this.IsValidParent(atom, context))
      return;
    throw new ArgumentException(StringTable.Get(1990498551));
  }

  public ConfigElement(ParseContext context)
    : this()
  {
    if (this.IsValidParent(context))
      return;
    throw new ArgumentException(StringTable.Get(1990500139));
  }

  public ConfigElement(Element source, InitMode mode = InitMode.Default)
    : this()
  {
    // With InitMode.Default the enabled state from the parameterless constructor is kept, so a
    // copied ConfigElement is enabled unless Disabled is passed.
    if (mode == InitMode.Enabled)
      this.SetEnabled(true);
    if (mode == InitMode.Disabled)
      this.SetEnabled(false);
    this.LoadFrom(source.GetSource());
  }

  public override bool IsValidParent(Atom atom, ParseContext context)
  {
    return base.IsValidParent(atom, context) && this.GetAtom() is AtomDictionary;
  }

  public override ElementFlags ResolveMember(string name)
  {
    ElementFlags elementFlags = base.ResolveMember(name);
    if (elementFlags != 0)
      return elementFlags;
    // A null name skips every comparison and keeps the zero result from the base.
    if (name != null)
    {
      // These keys are the first and second text, the first and third lists, the Inner group, and
      // the whole and real numbers; all of them are plainly Known.
      if (name == StringTable.Get(1990524616) || name == StringTable.Get(1990503502) || name == StringTable.Get(1990480677) || name == StringTable.Get(1990480541) || name == StringTable.Get(1990475625) || name == StringTable.Get(1990497559) || name == StringTable.Get(1990497220))
      {
        elementFlags = ElementFlags.Known;
      }
      else if (name == StringTable.Get(1990475587))
      {
        // The second list key is Composite. It also gets Marked when the current second list
        // contains one particular string, found by a scan that stops at the first match. For
        // example, a list holding that string anywhere yields Composite | Marked, while a null or
        // empty list yields Composite alone.
        elementFlags = ElementFlags.Composite;
        if (this.GetSecondValues() != null)
        {
          foreach (string str in this.GetSecondValues())
          {
            if (str == StringTable.Get(1990475712))
            {
              elementFlags |= ElementFlags.Marked;
              break;
            }
          }
        }
      }
      else if (name == StringTable.Get(1990475647) || name == StringTable.Get(1990475571) || name == StringTable.Get(1990475649))
      {
        // The Content, Pattern and fourth list keys are Optional.
        elementFlags = ElementFlags.Optional;
      }
      else if (name == StringTable.Get(1990475703))
      {
        // The flag key is Boolean.
        elementFlags = ElementFlags.Boolean;
      }
      else if (name == StringTable.Get(1990475614) || name == StringTable.Get(1990475672))
      {
        // The third and fourth text keys are Named; the fourth is stored through GetName/SetName,
        // whereas the third uses the string accessors.
        elementFlags = ElementFlags.Named;
      }
    }
    return elementFlags;
  }

  public override void WriteTo(ElementWriter writer)
  {
    try
    {
      if (!writer.BeginWrite(this))
        return;
      base.WriteTo(writer);
      this.SetWriter(writer);
      writer.BeginWrite(StringTable.Get(1990524616));
      string str1 = this.GetFirstText();
      // The first text is written only when it is non-null and differs from one particular string;
      // otherwise the key stays open with no value after it.
      if (str1 != StringTable.Get(1990482058) && str1 != null)
        writer.WriteValue(str1);
      writer.BeginWrite(StringTable.Get(1990503502));
      this.GetSecondText();
      writer.BeginWrite(StringTable.Get(1990480677));
      IList<string> stringList = this.GetFirstValues();
      if (stringList != null)
      {
        int count = stringList.Count;
        try
        {
          // The writer is attached to the list element only for the length of the loop and is
          // released in finally, even if reading an item throws.
          this.FirstValues.SetWriter(this.GetWriter());
          for (int index = 0; index < count; ++index)
          {
            string str2 = stringList[index];
          }
        }
        finally
        {
          this.FirstValues.SetWriter(null);
        }
      }
      writer.BeginWrite(StringTable.Get(1990475587));
      IList<string> strings = this.GetSecondValues();
      if (strings != null)
      {
        int count = strings.Count;
        try
        {
          this.SecondValues.SetWriter(this.GetWriter());
          for (int index = 0; index < count; ++index)
          {
            string str = strings[index];
            // Items that are null or equal to any of five particular strings are left out. One of
            // those five is the same string that sets Marked in ResolveMember.
            if (str != StringTable.Get(1990475712) && str != StringTable.Get(1990475723) && str != StringTable.Get(1990475736) && str != StringTable.Get(1990475757) && str != StringTable.Get(1990475762) && str != null)
              writer.WriteValue(str);
          }
        }
        finally
        {
          this.SecondValues.SetWriter(null);
        }
      }
      writer.BeginWrite(StringTable.Get(1990480541));
      ElementGroup3 inner = this.GetInner();
      // A nested element writes itself under its key when present; when it is null, the key is
      // opened with nothing after it.
      inner?.WriteTo(writer);
      writer.BeginWrite(StringTable.Get(1990475625));
      IList<string> thirdList = this.GetThirdValues();
      if (thirdList != null)
      {
        int count = thirdList.Count;
        try
        {
          this.ThirdValues.SetWriter(this.GetWriter());
          for (int index = 0; index < count; ++index)
          {
            string str = thirdList[index];
          }
        }
        finally
        {
          this.ThirdValues.SetWriter(null);
        }
      }
      writer.BeginWrite(StringTable.Get(1990475647));
      Element element = this.GetContent();
      element?.WriteTo(writer);
      writer.BeginWrite(StringTable.Get(1990475571));
      SourceInfo sourceInfo = this.GetPattern();
      sourceInfo?.WriteTo(writer);
      writer.BeginWrite(StringTable.Get(1990475649));
      IList<string> fourthList = this.GetFourthValues();
      if (fourthList != null)
      {
        int count = fourthList.Count;
        try
        {
          this.FourthValues.SetWriter(this.GetWriter());
          for (int index = 0; index < count; ++index)
          {
            string str = fourthList[index];
          }
        }
        finally
        {
          this.FourthValues.SetWriter(null);
        }
      }
      writer.BeginWrite(StringTable.Get(1990475703));
      this.GetFlag();
      writer.BeginWrite(StringTable.Get(1990475614));
      string str3 = this.GetThirdText();
      // The third text is left out when it is null or equals any of three particular strings.
      if (str3 != StringTable.Get(1990524859) && str3 != StringTable.Get(1990524855) && str3 != StringTable.Get(1990475266) && str3 != null)
        writer.WriteValue(str3);
      writer.BeginWrite(StringTable.Get(1990475672));
      this.GetFourthText();
      writer.BeginWrite(StringTable.Get(1990497559));
      this.GetWholeNumber();
      writer.BeginWrite(StringTable.Get(1990497220));
      this.GetRealNumber();
    }
    catch (Exception ex)
    {
      // Failures are reported against this element and not rethrown.
      writer.ReportError(this, ex);
    }
    finally
    {
      // Always detaches the writer and closes the element, including after the early return.
      this.SetWriter(null);
      writer.EndWrite(this);
    }
  }

  /// <summary>
  /// Each accessor pair uses the same key that WriteTo and ResolveMember use for that member, so
  /// changing a key means changing it in all three places.
  /// </summary>
  public string GetFirstText() => this.GetString(StringTable.Get(1990524616));

  public void SetFirstText(string value) => this.SetString(StringTable.Get(1990524616), value);

  public string GetSecondText() => this.GetString(StringTable.Get(1990503502));

  public void SetSecondText(string value) => this.SetString(StringTable.Get(1990503502), value);

  public bool? GetFlag() => this.GetBool(StringTable.Get(1990475703));

  public void SetFlag(bool? value) => this.SetBool(StringTable.Get(1990475703), value);

  public string GetThirdText() => this.GetString(StringTable.Get(1990475614));

  public void SetThirdText(string value) => this.SetString(StringTable.Get(1990475614), value);

  /// <summary>
  /// Unlike the other text members, the fourth text goes through the name accessors.
  /// </summary>
  public string GetFourthText() => this.GetName(StringTable.Get(1990475672));

  public void SetFourthText(string value) => this.SetName(StringTable.Get(1990475672), value);

  public int? GetWholeNumber() => this.GetInt(StringTable.Get(1990497559));

  public void SetWholeNumber(int? value) => this.SetInt(StringTable.Get(1990497559), value);

  public double? GetRealNumber() => this.GetDouble(StringTable.Get(1990497220));

  public void SetRealNumber(double? value) => this.SetDouble(StringTable.Get(1990497220), value);

  public override void Reset()
  {
    // The text, flag and number members have no fields here, so only the seven list and
    // nested-element fields are cleared after the base reset.
    base.Reset();
    this.FirstValues = null;
    this.SecondValues = null;
    this.Inner = null;
    this.ThirdValues = null;
    this.Content = null;
    this.Pattern = null;
    this.FourthValues = null;
  }
}
