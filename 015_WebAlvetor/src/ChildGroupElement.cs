/*
 * Wraps a dictionary-backed element that holds up to four DecoderCapabilityElement children under
 * four fixed keys. A new instance is either checked with IsValidParent or loaded from another
 * element's source. ResolveMember reports the four child keys as known. WriteTo opens each key in
 * a fixed order and writes the child under it when present. Reset clears the child fields.
 */
using System;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#nullable disable

internal sealed partial class ChildGroupElement : Element
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected DecoderCapabilityElement FirstChild;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected DecoderCapabilityElement SecondChild;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected DecoderCapabilityElement ThirdChild;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected DecoderCapabilityElement FourthChild;

  public ChildGroupElement()
  {
  }

  public ChildGroupElement(Atom atom, ParseContext context)
    : this()
  {
    // The constructor accepts the atom only when IsValidParent agrees; otherwise it throws, so a
    // caller never gets an instance that failed the check.
    if (this.IsValidParent(atom, context))
      return;
    throw new ArgumentException(StringTable.Get(1990498551));
  }

  public ChildGroupElement(ParseContext context)
    : this()
  {
    if (this.IsValidParent(context))
      return;
    throw new ArgumentException(StringTable.Get(1990500139));
  }

  public ChildGroupElement(Element source, InitMode mode = InitMode.Default)
    : this()
  {
    // Enabled and Disabled force the enabled state before loading; Default leaves whatever the
    // parameterless constructor set.
    if (mode == InitMode.Enabled)
      this.SetEnabled(true);
    if (mode == InitMode.Disabled)
      this.SetEnabled(false);
    this.LoadFrom(source.GetSource());
  }

  public override bool IsValidParent(Atom atom, ParseContext context)
  {
    // Adds a rule on top of the inherited check: the element's atom must also be an
    // AtomDictionary, and the base check is evaluated first.
    return base.IsValidParent(atom, context) && this.GetAtom() is AtomDictionary;
  }

  public override ElementFlags ResolveMember(string name)
  {
    ElementFlags elementFlags = base.ResolveMember(name);
    // A nonzero base result is returned unchanged, so inherited members are never reclassified
    // here.
    if (elementFlags != 0)
      return elementFlags;
    // Names other than the four child keys, including null, fall through with zero flags.
    if (name == StringTable.Get(1990497239) || name == StringTable.Get(1990497253) || name == StringTable.Get(1990497268) || name == StringTable.Get(1990497274))
      elementFlags = ElementFlags.Known;
    return elementFlags;
  }

  public override void WriteTo(ElementWriter writer)
  {
    try
    {
      // If the writer declines this element, nothing is written, but the finally block still
      // detaches the writer and calls EndWrite.
      if (!writer.BeginWrite(this))
        return;
      base.WriteTo(writer);
      this.SetWriter(writer);
      // Each key is opened even when its child is null, so the sequence of keys stays the same
      // whatever children are set.
      writer.BeginWrite(StringTable.Get(1990497239));
      DecoderCapabilityElement firstChild = this.GetFirstChild();
      firstChild?.WriteTo(writer);
      writer.BeginWrite(StringTable.Get(1990497253));
      DecoderCapabilityElement secondChild = this.GetSecondChild();
      secondChild?.WriteTo(writer);
      writer.BeginWrite(StringTable.Get(1990497268));
      DecoderCapabilityElement thirdChild = this.GetThirdChild();
      thirdChild?.WriteTo(writer);
      writer.BeginWrite(StringTable.Get(1990497274));
      DecoderCapabilityElement fourthChild = this.GetFourthChild();
      fourthChild?.WriteTo(writer);
    }
    catch (Exception ex)
    {
      // Failures inside the try are reported against this element and not rethrown, so WriteTo
      // itself does not throw for them.
      writer.ReportError(this, ex);
    }
    finally
    {
      // Runs on every path, including the early return and a reported error, so the writer is
      // never left attached to this element.
      this.SetWriter(null);
      writer.EndWrite(this);
    }
  }

  public override void Reset()
  {
    // Base state is reset first, then the four child fields are cleared.
    base.Reset();
    this.FirstChild = null;
    this.SecondChild = null;
    this.ThirdChild = null;
    this.FourthChild = null;
  }
}
