internal sealed partial class ReferenceResolvers
{
    public Rectangle2 GetBounds()
    {
        return GetRegion();
    }
}
