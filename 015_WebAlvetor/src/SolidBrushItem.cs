/// <summary>
/// A default style with a solid fill. Its public Brush colour is what the IOpacityNode opacity
/// getter returns.
/// </summary>
internal sealed class SolidBrushItem : DefaultStyle, IOpacityNode, IPartNode, IFillSource
{
    public ColorValue2 Brush;

    public SolidBrushItem()
    {
    }

    public override FillType GetFillType()
    {
        return FillType.Solid;
    }

    ColorValue2 IOpacityNode.GetOpacity()
    {
        return Brush;
    }
}
