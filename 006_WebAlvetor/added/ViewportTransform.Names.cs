internal sealed partial class ViewportTransform
{
  public PathDataReader abae { get { return Path; } set { Path = value; } }

  public ViewportTransform abad { get { return Parent; } }

  public bool Contains(Point2D point)
  {
    return HitTest(point);
  }
}
