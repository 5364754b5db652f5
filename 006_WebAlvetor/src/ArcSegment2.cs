/*
 * Holds one arc segment: a start point, an end point, a radius value, a large-arc flag and a sweep
 * direction, which WriteElement serializes as a single XML element. Both constructors set every
 * field. The string overload parses its points with InvariantConverter.ParsePoint. The public
 * getters supply the attribute values during writing, and the setters can change the radius, the
 * flag and the direction afterwards. Element and attribute names are resolved at run time through
 * ManifestStrings.
 */
using System.Windows;
using System.Xml;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

  internal sealed class ArcSegment2 : ToggleBase
  {
    private Point startPoint = new Point(0, 0);
    private Point endPoint = new Point(0, 0);

    private double radius = 0;

    private bool largeArc = false;
    /// <summary>
    /// Starts as Counterclockwise, the enum's 0 value, but both constructors replace it with the
    /// sweepflag argument.
    /// </summary>
    private Direction direction = Direction.Counterclockwise;


    public ArcSegment2(Point point1, Point point2, double rotationangle, bool islargearcflag, Direction sweepflag) {

      this.startPoint = point1;
      this.endPoint = point2;

      // The rotationangle argument is the value kept as the radius, returned by GetRadius and
      // written as the radius attribute.
      this.radius = rotationangle;

      this.largeArc = islargearcflag;
      this.direction = sweepflag;

    }

    public ArcSegment2(string point1, string point2, double rotationangle, bool islargearcflag, Direction sweepflag) {

      this.startPoint = InvariantConverter.ParsePoint(point1);
      this.endPoint = InvariantConverter.ParsePoint(point2);

      this.radius = rotationangle;

      this.largeArc = islargearcflag;
      this.direction = sweepflag;

    }

    public override void WriteElement(XpsResourceCache cache, XmlWriter writer)
    {
      writer.WriteStartElement(ManifestStrings.ResolveString(-42431173));
      // The enabled attribute is emitted only when the segment is disabled, so its written value
      // is always the false form, and enabled segments omit it entirely.
      if (!IsEnabled()) writer.WriteAttributeString(ManifestStrings.ResolveString(-42431224), InvariantConverter.BoolToString(IsEnabled()));
      writer.WriteAttributeString(ManifestStrings.ResolveString(-42045321), InvariantConverter.PointToString(GetStartPoint()));
      writer.WriteAttributeString(ManifestStrings.ResolveString(-42072690), InvariantConverter.PointToString(GetEndPoint()));
      writer.WriteAttributeString(ManifestStrings.ResolveString(-42431208), InvariantConverter.DoubleToString(GetRadius()));
      writer.WriteAttributeString(ManifestStrings.ResolveString(-42431124), InvariantConverter.BoolToString(IsLargeArc()));
      // The direction is written by enum ToString, so the attribute carries the member name
      // ("Counterclockwise" or "Clockwise") rather than 0 or 1.
      writer.WriteAttributeString(ManifestStrings.ResolveString(-42431107), GetDirection().ToString());
      writer.WriteEndElement();
      // WriteHeader is called only after the arc element has been closed, so its output follows
      // the element rather than sitting inside it.
      XmlElement2.WriteHeader(writer);
    }

    public Point GetStartPoint()
    {

      return this.startPoint;
    }


    public Point GetEndPoint()
    {

      return this.endPoint;
    }

    public double GetRadius()
    {

      return this.radius;
    }

    public void SetRadius(double value) {

      this.radius = value;
    }

    public bool IsLargeArc() {

      return largeArc;
    
    }

    public void SetLargeArc(bool value) {

      this.largeArc = value;

    }

    public Direction GetDirection() { return direction; }
    public void SetDirection(Direction value) { this.direction = value; }

    /// <summary>
    /// The explicit values 0 and 1 fix the numeric form of each direction; WriteElement itself
    /// writes the names.
    /// </summary>
    internal enum Direction : int {
      Counterclockwise = 0,
      Clockwise = 1,
    };
  }
