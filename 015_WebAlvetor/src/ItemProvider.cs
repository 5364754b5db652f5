/*
 * Supplies, for an index, an entry holding a magnitude from pattern and a color resolved from
 * Source. The provider's IsEnabled and each entry's IsVisible both return false.
 */
using System.Security.Cryptography;

internal sealed class ItemProvider : ElementTemplate
{
  private sealed class ItemEntry : ElementTemplate.ScalarBase, btq, IMeasuredItem, IIndexedLookup
  {
    public ColorValue2 Value;
    public ItemEntry()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsVisible()
    {
      return false;
    }

    /// <summary>
    /// Gives the btq interface the color resolved when the entry was built.
    /// </summary>
    ColorValue2 btq.__ne83afb9bf81740dae2be0660()
    {
      return Value;
    }
  }

  public RangePair Source;
  public ItemProvider()
  {
  }

  [System.Runtime.CompilerServices.SpecialName]
  public override bool IsEnabled()
  {
    return false;
  }

  public override IMeasuredItem __n5800e3ffce71bed660c7a344(ushort a)
  {
    var b = new ItemEntry();
    b.Magnitude = pattern.adfw(a);
    b.Value = Source.Resolve(a);
    return b;
  }
}
