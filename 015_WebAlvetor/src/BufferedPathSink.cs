/*
 * Records path commands in a ClipWriter instead of writing them straight to the target content
 * stream, and replays them later. Each drawing override appends a segment to Segments. Begin
 * writes the recorded path to Target through Replay and then calls whf on Segments.
 * Replay(ClipWriter) hands the same segments to another ClipWriter through whg.
 */
using System.Security.Cryptography;

internal class BufferedPathSink : PathForwarder
{
  public ClipWriter Segments = new ClipWriter();
  public BufferedPathSink(ContentStreamWriter2 a) : base(a)
  {
  }

  public override void MoveTo(double a, double b)
  {
    Segments.why(new PointD2(a, b));
  }

  public override void LineTo(double a, double b)
  {
    Segments.wia(new PointD2(a, b));
  }

  public override void CurveTo(double a, double b, double e, double g, double i, double m)
  {
    Segments.wic(new PointD2(a, b), new PointD2(e, g), new PointD2(i, m));
  }

  public override void QuadraticTo(double a, double b, double e, double g)
  {
    // The quadratic is stored as a cubic segment whose first control point comes from
    // Segments.whj() rather than from the arguments.
    Segments.wic(Segments.whj(), new PointD2(a, b), new PointD2(e, g));
  }

  public override void AddRectangle(double a, double b, double e, double g)
  {
    Segments.wii(new BoundingRect(a, b, e, g));
  }

  public override void ClosePath()
  {
    Segments.whw();
  }

  public override void Begin()
  {
    // Without a target nothing is written and whf is not called, so the recorded segments stay in
    // place.
    if (Target == null)
      return;
    Replay(Target);
    Segments.whf();
  }

  public void Replay(ContentStreamWriter2 a)
  {
    // When Segments.whh() is true the method returns before a reader is created, and nothing is
    // written.
    if (Segments.whh())
      return;
    PointD2 b;
    PointD2 e;
    PointD2 g;
    PointD2 i;
    PointD2 m;
    var r = new sh(Segments);
    // The body runs before the first jen() check. A move never writes a close; line and curve
    // segments write WriteClosePath after themselves when jem() is true.
    do
      switch (r.jei())
      {
        case ClipWriter.bom.amhf:
          b = r.jex();
          a.WriteMoveTo(b.agai, b.Y);
          break;
        case ClipWriter.bom.amqi:
          e = r.jex();
          a.WriteLineTo(e.agai, e.Y);
          if (r.jem())
            a.WriteClosePath();
          break;
        case ClipWriter.bom.amsr:
          // A curve reads two control points, jet then jev, before the end point jex, which is the
          // order WriteCurveTo takes them in.
          g = r.jet();
          i = r.jev();
          m = r.jex();
          a.WriteCurveTo(g.agai, g.Y, i.agai, i.Y, m.agai, m.Y);
          if (r.jem())
            a.WriteClosePath();
          break;
      }
    while (r.jen());
  }

  public void Replay(ClipWriter a)
  {
    a.whg(Segments);
  }
}
