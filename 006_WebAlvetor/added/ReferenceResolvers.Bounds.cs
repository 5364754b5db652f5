// Restored for the build: ChartHost reads the player session's stage bounds as GetBounds() (the frame location and
// size its handlers see; its regions are reset to them): the session's region, GetRegion (RenderCache draws into it).
internal sealed partial class ReferenceResolvers
{
    public Rectangle2 GetBounds()
    {
        return GetRegion();
    }
}
