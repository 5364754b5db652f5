/// <summary>
/// Numeric slot that is never defined and whose render-target brush is its public Link color.
/// </summary>
internal sealed class LinkHolder : NumericSlotBase, IRenderTarget, INumericProperty, IGlyphLookup
{
    public Color32 Link;

    public LinkHolder()
    {
    }

    public override bool IsDefined()
    {
        return false;
    }

    Color32 IRenderTarget.GetBrush()
    {
        return this.Link;
    }
}
