/*
 * A direct, compact element that must wrap an AtomDictionary and carries nine attributes: eight
 * text values and one name-valued alignment mode, each with its own mix of inheritable, required,
 * optional and name flags. The typed getters and setters map to GetString and SetString, or
 * GetName and SetName for alignment, under fixed StringTable keys. Write calls Begin for each key
 * in a fixed order with the writer set as owner, and writes the alignment mode as a name only when
 * it is not one of three specific values.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

  internal sealed class MetadataElement3 : Element
  {
    /// <summary>
    /// Fresh instances are both direct and compact; the InitMode constructor can change only the
    /// direct flag.
    /// </summary>
    public MetadataElement3()
      : base()
    {
      this.SetDirect(true);
      this.SetCompact(true);
    }

    public MetadataElement3(Atom atom, ParseContext context)
      : this()
    {
      // Throws ArgumentException unless the atom passes IsValidFor in this context.
      if (!this.IsValidFor(atom, context))
        throw new ArgumentException(StringTable.Get(1990498551));
    }

    public MetadataElement3(ParseContext context)
      : this()
    {
      if (!this.IsValidFor(context))
        throw new ArgumentException(StringTable.Get(1990500139));
    }

    public MetadataElement3(Element that, InitMode option = InitMode.Default)
      : this()
    {
      if (option == InitMode.Enabled)
        this.SetDirect(true);
      if (option == InitMode.Disabled)
        this.SetDirect(false);
      // Loads another element's parse context after any requested direct-flag change.
      this.Load(that.GetParseContext());
    }

    public override bool IsValidFor(Atom atom, ParseContext from)
    {
      // Adds to the base check a requirement that the element's atom be an AtomDictionary; any
      // other atom type fails validation.
      return base.IsValidFor(atom, from) && this.GetAtom() is AtomDictionary;
    }

    public override ElementFlags GetAttributeKind(string field)
    {
      // Base flags take priority; a null field skips the local table and returns the base result,
      // which is None at that point.
      ElementFlags field1 = base.GetAttributeKind(field);
      if (field1 != ElementFlags.None)
        return field1;
      if (field != null)
      {
        if (field == StringTable.Get(1990485616))
          return ElementFlags.Inheritable | ElementFlags.Required;
        if (field == StringTable.Get(1990497451))
          return ElementFlags.Optional;
        if (field == StringTable.Get(1990497560))
          return ElementFlags.Inheritable | ElementFlags.Optional;
        // The alignment key is the only one flagged as a name, matching GetAlignmentMode's use of
        // GetName.
        if (field == StringTable.Get(1990485638))
          return ElementFlags.Inheritable | ElementFlags.Name;
        if (field == StringTable.Get(1990485652))
          return ElementFlags.Inheritable | ElementFlags.Optional;
        if (field == StringTable.Get(1990485659))
          return ElementFlags.Inheritable | ElementFlags.Required;
        if (field == StringTable.Get(1990485599))
          return ElementFlags.Inheritable | ElementFlags.Optional;
        if (field == StringTable.Get(1990485603))
          return ElementFlags.Inheritable | ElementFlags.Required;
        if (field == StringTable.Get(1990497465))
          return ElementFlags.Required;
      }
      return field1;
    }

    public override void Write(ElementWriter theWriter)
    {
      try
      {
        // A refused Begin returns early, yet finally still clears the owner and calls End.
        if (!theWriter.Begin((Element) this))
          return;
        base.Write(theWriter);
        this.SetOwner(theWriter);
        // Keys are visited here in a fixed order that differs from the order GetAttributeKind
        // tests them in.
        theWriter.Begin(StringTable.Get(1990485599));
        this.GetLeadingText();
        theWriter.Begin(StringTable.Get(1990485603));
        this.GetTrailingText();
        theWriter.Begin(StringTable.Get(1990497560));
        this.GetPrefixText();
        theWriter.Begin(StringTable.Get(1990485652));
        this.GetSuffixText();
        theWriter.Begin(StringTable.Get(1990485616));
        this.GetHeaderText();
        theWriter.Begin(StringTable.Get(1990485659));
        this.GetFooterText();
        theWriter.Begin(StringTable.Get(1990497465));
        this.GetCaptionText();
        theWriter.Begin(StringTable.Get(1990497451));
        this.GetTitleText();
        theWriter.Begin(StringTable.Get(1990485638));
        string str = this.GetAlignmentMode();
        // Null and each of the three listed values produce no output; any other mode is written as
        // a name.
        if (!(str == StringTable.Get(1990485674)) && !(str == StringTable.Get(1990485693)) && !(str == StringTable.Get(1990485697)) && str != null)
          theWriter.WriteName(str);
      }
      catch (Exception ex)
      {
        // Exceptions are reported to the writer and not rethrown.
        theWriter.ReportError(this, ex);
      }
      finally
      {
        // Clears the owner on normal, early and failing exits alike.
        this.SetOwner(null);
        theWriter.End(this);
      }
    }

    public string GetLeadingText() => this.GetString(StringTable.Get(1990485599));

    public void SetLeadingText(string value) => this.SetString(StringTable.Get(1990485599), value);

    public string GetTrailingText() => this.GetString(StringTable.Get(1990485603));

    public void SetTrailingText(string value) => this.SetString(StringTable.Get(1990485603), value);

    public string GetPrefixText() => this.GetString(StringTable.Get(1990497560));

    public void SetPrefixText(string value) => this.SetString(StringTable.Get(1990497560), value);

    public string GetSuffixText() => this.GetString(StringTable.Get(1990485652));

    public void SetSuffixText(string value) => this.SetString(StringTable.Get(1990485652), value);

    public string GetHeaderText() => this.GetString(StringTable.Get(1990485616));

    public void SetHeaderText(string value) => this.SetString(StringTable.Get(1990485616), value);

    public string GetFooterText() => this.GetString(StringTable.Get(1990485659));

    public void SetFooterText(string value) => this.SetString(StringTable.Get(1990485659), value);

    public string GetCaptionText() => this.GetString(StringTable.Get(1990497465));

    public void SetCaptionText(string value) => this.SetString(StringTable.Get(1990497465), value);

    public string GetTitleText() => this.GetString(StringTable.Get(1990497451));

    public void SetTitleText(string value) => this.SetString(StringTable.Get(1990497451), value);

    /// <summary>
    /// Stored as a name rather than a string, unlike the other eight accessors.
    /// </summary>
    public string GetAlignmentMode() => this.GetName(StringTable.Get(1990485638));

    public void SetAlignmentMode(string value) => this.SetName(StringTable.Get(1990485638), value);

    public override void Reset()
    {
      // Only the base reset runs, since this type keeps no cached child nodes.
      base.Reset();
    }
  }
