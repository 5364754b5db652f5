/// <summary>
/// Abstract DefaultStyle base whose IColorNode members return StyleDefinition directly and
/// ThemeDefinition cast to ILayout.
/// </summary>
internal abstract class StyledBase : DefaultStyle, IColorNode, IPartNode, IFillSource
{
    public BitmapSource StyleDefinition;
    public AffineTransform ThemeDefinition;
    protected StyledBase()
    {
    }
    BitmapSource IColorNode.__n10862d3edda9e8939dd52354()
    {
        return this.StyleDefinition;
    }
    ILayout IColorNode.GetPattern()
    {
        return (ILayout)this.ThemeDefinition;
    }
}
