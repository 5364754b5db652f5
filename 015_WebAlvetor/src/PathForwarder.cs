/*
 * Forwards each path command straight to Target as the matching write call, and does nothing when
 * Target is null. Every command is virtual, so a subclass can capture the commands instead, with
 * Begin and Finish as empty hooks. The parameterless constructor is private, so every instance
 * receives its target when it is created.
 */
using System.Security.Cryptography;

internal class PathForwarder
{
  public ContentStreamWriter2 Target;
  private PathForwarder()
  {
  }

  public PathForwarder(ContentStreamWriter2 a)
  {
    Target = a;
  }

  public virtual void MoveTo(double a, double b)
  {
    if (Target != null)
      Target.WriteMoveTo(a, b);
  }

  public virtual void LineTo(double a, double b)
  {
    if (Target != null)
      Target.WriteLineTo(a, b);
  }

  public virtual void CurveTo(double a, double b, double e, double g, double i, double m)
  {
    if (Target != null)
      Target.WriteCurveTo(a, b, e, g, i, m);
  }

  public virtual void QuadraticTo(double a, double b, double e, double g)
  {
    // A quadratic maps to WriteCurveSegment and a rectangle to WriteCurve, each with four
    // coordinates.
    if (Target != null)
      Target.WriteCurveSegment(a, b, e, g);
  }

  public virtual void AddRectangle(double a, double b, double e, double g)
  {
    if (Target != null)
      Target.WriteCurve(a, b, e, g);
  }

  public virtual void ClosePath()
  {
    if (Target != null)
      Target.WriteClosePath();
  }

  public virtual void Begin()
  {
  }

  public virtual void Finish()
  {
  }
}
