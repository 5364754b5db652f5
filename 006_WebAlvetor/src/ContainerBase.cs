/// <summary>
/// A DualMeasureBase subclass that adds a public array of PositionedValue items.
/// </summary>
internal abstract class ContainerBase : DualMeasureBase
{
  public PositionedValue[] Items;

}
