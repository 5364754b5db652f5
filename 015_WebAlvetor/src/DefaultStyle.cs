/// <summary>
/// Supplies one shared default fill source through Instance. The nested subclass reports
/// FillType.Default, and the base answers parent and child lookups with itself and depth with zero,
/// so walking the hierarchy from it never reaches another node.
/// </summary>
abstract class DefaultStyle : IPartNode, IFillSource
{
  [System.Runtime.CompilerServices.SpecialName]
  public abstract FillType GetFillType();

  protected DefaultStyle()
  {
  }

  [System.Runtime.CompilerServices.SpecialName]
  public virtual IFillSource GetParent()
  {
    return this;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public virtual ushort GetDepth()
  {
    return 0;
  }

  IPartNode IFillSource.GetChild(ushort index)
  {
    return this;
  }

  public static readonly DefaultStyle Instance = new DefaultStyle.DefaultStyleImpl();

  sealed class DefaultStyleImpl : DefaultStyle
  {
    public DefaultStyleImpl()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override FillType GetFillType()
    {
      return FillType.Default;
    }
  }
}
