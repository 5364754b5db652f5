/// <summary>
/// Decides whether a point lies inside a chain of nested clip paths, where each link points to its
/// parent clip. IsVisibleIn scales the point by 100, so (1.5, 2) is tested as (150, 200). It then
/// uses the intersected bounding rectangle when one can be resolved: a rectangle narrower or
/// shorter than the engine epsilon rejects every point. Otherwise it falls back to a ScopedHandle
/// built once per link from the parent's handle and this link's path. Bounds are cached after the
/// first resolution, including when no rectangle could be formed.
/// </summary>
internal sealed class ClipChain {
    public ClipChain Parent;
    public PathGeometry2 Source;
    private ScopedHandle handle;
    private bool boundsResolved;
    private System.Nullable<BoundingRect> bounds;
    public ClipChain(ClipChain parent) {
        Parent = parent;
    }
    public bool IsVisibleIn(PointD2 point) {
        point.X *= 100d;
        point.Y *= 100d;
        if (GetClipBounds().HasValue) {
            BoundingRect rect = GetClipBounds().Value;
            double epsilon = EngineSettings.GetEpsilon();
            return System.Math.Abs(rect.Width) >= epsilon && System.Math.Abs(rect.Height) >= epsilon && rect.ContainsPoint(point);
        }
        return GetHandle() == null || GetHandle().TryAcquire(point);
    }
    private ScopedHandle GetHandle() {
        if (handle == null) {
            handle = new ScopedHandle(Parent == null ? null : Parent.GetHandle());
            handle.Assign(Source.GetPath());
        }
        return handle;
    }
    private System.Nullable<BoundingRect> GetClipBounds() {
        if (!boundsResolved && Source.GetPath() != null) {
            if (Parent == null) {
                bounds = Source.GetBounds();
            } else if (Parent.GetClipBounds().HasValue) {
                if (Source.GetBounds().HasValue) {
                    BoundingRect combined = Parent.GetClipBounds().Value;
                    BoundingRect own = Source.GetBounds().Value;
                    combined.IntersectWith(in own);
                    bounds = new System.Nullable<BoundingRect>(combined);
                }
            }
            boundsResolved = true;
        }
        return bounds;
    }
}
