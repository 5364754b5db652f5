/*
 * Extends a mode-carrying element with two fixed-length double lists, an array of nested
 * double-array elements and a fixed-length bool list, each kept under its own key. WriteTo emits
 * the mode and each member in a fixed order. It reports a missing value for required members and a
 * count mismatch where a list has the wrong length, yet still processes whatever is present.
 * CollectNames adds exactly the three keys that WriteTo treats as required, and ResolveMember
 * marks all five keys as known.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#nullable disable

internal sealed partial class GeometryElement : ModeElement
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> FirstValues;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> SecondValues;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected ArrayElement<DoubleArrayElement2> Elements;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<bool> Flags;

  public GeometryElement()
  {
  }

  public GeometryElement(Atom atom, ParseContext context)
    : this()
  {
    // This class adds no IsValidParent rule of its own, so only the inherited check decides here.
    if (this.IsValidParent(atom, context))
      return;
    throw new ArgumentException(StringTable.Get(1990498551));
  }

  public GeometryElement(ParseContext context)
    : this()
  {
    if (this.IsValidParent(context))
      return;
    throw new ArgumentException(StringTable.Get(1990500139));
  }

  public GeometryElement(Element source, InitMode mode = InitMode.Default)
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

  internal override void CollectNames(List<string> names)
  {
    base.CollectNames(names);
    // These are the mode, first list and nested array keys, the three members whose absence
    // WriteTo reports with ReportMissing.
    names.AddRange(new string[] { StringTable.Get(1990506060), StringTable.Get(1990506078), StringTable.Get(1990520042) });
  }

  public override ElementFlags ResolveMember(string name)
  {
    ElementFlags elementFlags = base.ResolveMember(name);
    if (elementFlags != 0)
      return elementFlags;
    // Known also covers the second list and flag list keys, which WriteTo treats as optional.
    if (name == StringTable.Get(1990506060) || name == StringTable.Get(1990506078) || name == StringTable.Get(1990506083) || name == StringTable.Get(1990520042) || name == StringTable.Get(1990506149))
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
      writer.BeginWrite(StringTable.Get(1990506060));
      int? mode = this.Mode();
      // A missing mode is reported, and writing continues with the remaining members.
      if (!mode.HasValue)
        writer.ReportMissing();
      // A mode of 3 is not written; any other value is written as its decimal text.
      if (mode.HasValue && mode.Value != 3)
        writer.WriteValue(mode.ToString());
      writer.BeginWrite(StringTable.Get(1990506078));
      IList<double> doubleList = this.GetFirstValues();
      if (doubleList == null)
        writer.ReportMissing();
      if (doubleList != null)
      {
        int count = doubleList.Count;
        // The first list must hold exactly 6 values. For example, a list of 4 reports
        // ReportCountMismatch(6, 4) and is still walked over its 4 items.
        if (count != 6)
          writer.ReportCountMismatch(6, count);
        try
        {
          this.FirstValues.SetWriter(this.GetWriter());
          for (int index = 0; index < count; ++index)
          {
            double num = doubleList[index];
          }
        }
        finally
        {
          this.FirstValues.SetWriter(null);
        }
      }
      writer.BeginWrite(StringTable.Get(1990506083));
      IList<double> secondList = this.GetSecondValues();
      // The second list is optional, so its length is checked only when present, and it must then
      // be exactly 2.
      if (secondList != null)
      {
        int count = secondList.Count;
        if (count != 2)
          writer.ReportCountMismatch(2, count);
        try
        {
          this.SecondValues.SetWriter(this.GetWriter());
          for (int index = 0; index < count; ++index)
          {
            double num = secondList[index];
          }
        }
        finally
        {
          this.SecondValues.SetWriter(null);
        }
      }
      writer.BeginWrite(StringTable.Get(1990520042));
      ArrayElement<DoubleArrayElement2> arrayElement = this.GetElements();
      if (arrayElement == null)
        writer.ReportMissing();
      if (arrayElement != null)
      {
        int count = arrayElement.Count;
        try
        {
          this.Elements.SetWriter(this.GetWriter());
          for (int index = 0; index < count; ++index)
          {
            DoubleArrayElement2 element = arrayElement[index];
            // Null entries in the nested array are skipped; the others write themselves in index
            // order.
            element?.WriteTo(writer);
          }
        }
        finally
        {
          this.Elements.SetWriter(null);
        }
      }
      writer.BeginWrite(StringTable.Get(1990506149));
      IList<bool> boolList = this.GetFlags();
      // Returning here when the flag list is null still runs the outer finally, so the writer is
      // detached and EndWrite is called.
      if (boolList == null)
        return;
      int count1 = boolList.Count;
      // Like the second list, the flag list is optional and must have exactly 2 entries when
      // present.
      if (count1 != 2)
        writer.ReportCountMismatch(2, count1);
      try
      {
        this.Flags.SetWriter(this.GetWriter());
        for (int index = 0; index < count1; ++index)
        {
          bool flag = boolList[index];
        }
      }
      finally
      {
        this.Flags.SetWriter(null);
      }
    }
    catch (Exception ex)
    {
      writer.ReportError(this, ex);
    }
    finally
    {
      this.SetWriter(null);
      writer.EndWrite(this);
    }
  }

  public override void Reset()
  {
    base.Reset();
    // Base state is reset first, then the four list and array fields are cleared.
    this.FirstValues = null;
    this.SecondValues = null;
    this.Elements = null;
    this.Flags = null;
  }

  /// <summary>
  /// Holds one static ElementDefault slot shared by every GeometryElement.
  /// </summary>
  private static class SharedHolder
  {
    public static Element.ElementDefault Instance;
  }
}
