/*
 * Represents a dictionary-backed element with a real-valued scale kept under a key and an optional
 * array of SeriesElement items. ResolveMember marks both keys as known. CollectNames lists only
 * the scale key, the one member that WriteTo reports as missing when absent. WriteTo then writes
 * each non-null series item in order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#nullable disable

internal sealed partial class ValueListElement : Element
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected ArrayElement<SeriesElement> Items;

  public ValueListElement()
  {
  }

  public ValueListElement(Atom atom, ParseContext context)
    : this()
  {
    // Throws unless the inherited check passes and the atom is an AtomDictionary, as enforced by
    // the override below.
    if (this.IsValidParent(atom, context))
      return;
    throw new ArgumentException(StringTable.Get(1990498551));
  }

  public ValueListElement(ParseContext context)
    : this()
  {
    if (this.IsValidParent(context))
      return;
    throw new ArgumentException(StringTable.Get(1990500139));
  }

  public ValueListElement(Element source, InitMode mode = InitMode.Default)
    : this()
  {
    // Enabled and Disabled force the enabled state before loading; Default keeps the constructor's
    // state.
    if (mode == InitMode.Enabled)
      this.SetEnabled(true);
    if (mode == InitMode.Disabled)
      this.SetEnabled(false);
    this.LoadFrom(source.GetSource());
  }

  public override bool IsValidParent(Atom atom, ParseContext context)
  {
    // The atom must be an AtomDictionary in addition to passing the base check, which runs first.
    return base.IsValidParent(atom, context) && this.GetAtom() is AtomDictionary;
  }

  internal override void CollectNames(List<string> names)
  {
    base.CollectNames(names);
    names.AddRange(new string[] { StringTable.Get(1990497220) });
  }

  public override ElementFlags ResolveMember(string name)
  {
    ElementFlags elementFlags = base.ResolveMember(name);
    // A nonzero base result is returned unchanged, so inherited members keep their classification.
    if (elementFlags != 0)
      return elementFlags;
    if (name == StringTable.Get(1990497220) || name == StringTable.Get(1990499804))
      elementFlags = ElementFlags.Known;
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
      writer.BeginWrite(StringTable.Get(1990497220));
      // Only the presence of the scale is checked; a missing scale is reported, and writing
      // continues to the items.
      if (!this.GetScale().HasValue)
        writer.ReportMissing();
      writer.BeginWrite(StringTable.Get(1990499804));
      ArrayElement<SeriesElement> arrayElement = this.GetItems();
      if (arrayElement != null)
      {
        int count = arrayElement.Count;
        try
        {
          // The writer is attached to the items array only for the loop and is released in
          // finally, even if an item's WriteTo throws.
          this.Items.SetWriter(this.GetWriter());
          for (int index = 0; index < count; ++index)
          {
            SeriesElement seriesElement = arrayElement[index];
            // Null entries are skipped; the others write themselves in index order.
            seriesElement?.WriteTo(writer);
          }
        }
        finally
        {
          this.Items.SetWriter(null);
        }
      }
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
  /// The scale uses the same key as ConfigElement's real-number member and the same GetDouble
  /// accessor.
  /// </summary>
  public double? GetScale() => this.GetDouble(StringTable.Get(1990497220));

  public void SetScale(double? value) => this.SetDouble(StringTable.Get(1990497220), value);

  public override void Reset()
  {
    base.Reset();
    // The scale has no field here, so only the items field is cleared after the base reset.
    this.Items = null;
  }
}
