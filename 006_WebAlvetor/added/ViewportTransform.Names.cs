// Restored for the build: TextOperation pushes a clip level as `viewport = new ViewportTransform(viewport);
// viewport.abae = target` (a PathDataReader) and pops it with `viewport = viewport.abad`: abae = Path, abad = Parent.
// TextSegment.IsInsideClip tests `run.Target.Contains(point)`: Contains = HitTest, the one bool(Point2D) member.
internal sealed partial class ViewportTransform
{
  public PathDataReader abae { get { return Path; } set { Path = value; } }

  public ViewportTransform abad { get { return Parent; } }

  public bool Contains(Point2D point)
  {
    return HitTest(point);
  }
}
