/*
 * Models an element backed by an AtomDictionary with four child arrays of doubles. Scales, offsets
 * and curves are each expected to hold three entries, and the matrix nine. Visit compares each
 * array's count with that expectation and reports any mismatch through the writer. It also reports
 * scale and offset entries outside their allowed range. While each array is walked, the matching
 * AtomicArrayElement field holds algj() through algk, and a finally block clears it; Release then
 * drops all four fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ColorMatrixElement : Element
{
  /// <summary>
  /// Hidden from the debugger's variable view. Visit sets this field to algj() while the scales
  /// loop runs and back to null in finally.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> ScaleValues;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> OffsetValues;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> CurveValues;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> MatrixValues;

  public ColorMatrixElement() { }
  public ColorMatrixElement(Atom element, ParseContext source) : this() { if (!IsValidFor(element, source)) throw new ArgumentException(StringTable.adwg(1990498551)); }
  public ColorMatrixElement(ParseContext source) : this() { if (!IsValidFor(source)) throw new ArgumentException(StringTable.adwg(1990500139)); }
  public ColorMatrixElement(Element parent, InitMode state = InitMode.Default) : this()
  {
    if (state == InitMode.Include) algc(true);
    if (state == InitMode.Exclude) algc(false);
    __ne206b58d82add01ce440cdd3(parent.algm());
  }
  public override bool IsValidFor(Atom element, ParseContext source)
  {
    return base.IsValidFor(element, source) && algo() is AtomDictionary;
  }

  /// <summary>
  /// Appends after the base class has filled the list, so the base names come first.
  /// </summary>
  internal override void CollectNames(List<string> a)
  {
    base.CollectNames(a);
    a.AddRange(new[] {
      StringTable.adwg(1990496525),
    });
  }

  /// <summary>
  /// Each of the four keys maps to ElementFlags.Child only when the base class returns
  /// ElementFlags.None for it.
  /// </summary>
  public override ElementFlags ResolveKey(string element)
  {
    ElementFlags a = base.ResolveKey(element);
    if (a != ElementFlags.None) return a;
    if (element == StringTable.adwg(1990496525))
      a = ElementFlags.Child;
    else if (element == StringTable.adwg(1990496542))
      a = ElementFlags.Child;
    else if (element == StringTable.adwg(1990510795))
      a = ElementFlags.Child;
    else if (element == StringTable.adwg(1990517117))
      a = ElementFlags.Child;
    return a;
  }

  public override void Visit(ElementWriter result)
  {
    try
    {
      if (result.__n44b977c5a62e178b77d1971d((Element)this) == false) return;
      base.Visit(result);

      algk(result);

      result.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496525));
      // A null scales list gets its own writer call. For the other three lists, null simply skips
      // the block.
      IList<double> scales = GetScales();
      if (scales == null)
        result.__n939bf9a9f8b22deef6899a7c();
      else
      {
        int count = scales.Count;
        // A count other than three is reported with the expected and actual counts, for example
        // (3, 2) for a two-entry list. The loop still runs over all entries actually present.
        if (count != 3)
          result.__n5db584360d07c81a5d3b3759(3, count);
        try
        {
          ScaleValues.algk(algj());
          for (int i = 0; i < count; i++)
          {
            double value = scales[i];
            // Scales must be strictly positive: 0 and -1.5 are each reported as text, while 0.5
            // passes.
            if (value <= 0d)
              result.__nb37deacc37298ade0c624e89(value.ToString());
          }
        }
        finally { ScaleValues.algk(null); }
      }

      result.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496542));
      IList<double> offsets = GetOffsets();
      if (offsets != null)
      {
        int count = offsets.Count;
        if (count != 3)
          result.__n5db584360d07c81a5d3b3759(3, count);
        try
        {
          OffsetValues.algk(algj());
          for (int i = 0; i < count; i++)
          {
            double value = offsets[i];
            // Offsets allow zero, so only values below 0, such as -0.1, are reported. Scales
            // differ here, since 0 is reported for them.
            if (value < 0d)
              result.__nb37deacc37298ade0c624e89(value.ToString());
          }
        }
        finally { OffsetValues.algk(null); }
      }

      result.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990510795));
      IList<double> curves = GetCurves();
      if (curves != null)
      {
        int count = curves.Count;
        if (count != 3)
          result.__n5db584360d07c81a5d3b3759(3, count);
        try
        {
          CurveValues.algk(algj());
          // Curve entries are read by index with no range test; only the count is compared.
          for (int i = 0; i < count; i++)
            _ = curves[i];
        }
        finally { CurveValues.algk(null); }
      }

      result.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990517117));
      IList<double> matrix = GetMatrix();
      if (matrix != null)
      {
        int count = matrix.Count;
        // The matrix count is compared with nine, unlike the three used for the other lists.
        if (count != 9)
          result.__n5db584360d07c81a5d3b3759(9, count);
        try
        {
          MatrixValues.algk(algj());
          for (int i = 0; i < count; i++)
            _ = matrix[i];
        }
        finally { MatrixValues.algk(null); }
      }
    }
    catch (Exception ex) { result.__n5af374e949600c2c55db5594(this, ex); }
    finally
    {
      algk(null);
      result.__nc727bfa483894b81e42e2a03(this);
    }
  }

  /// <summary>
  /// The base release runs first, then the four array fields are set to null.
  /// </summary>
  public override void Release()
  {
    base.Release();
    ScaleValues = null;
    OffsetValues = null;
    CurveValues = null;
    MatrixValues = null;
  }
}
