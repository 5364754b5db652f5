/*
 * A mutable point with double coordinates whose Add, Subtract, Scale and RoundValues change the
 * instance in place, with conversion to and from invariant-culture text and integer Points. Apart
 * from RoundValues, which writes the fields directly, all access goes through the Get and Set
 * methods. The static parsers read one value, which is copied to both axes, or x,y pairs, and
 * return null when the number of pieces does not fit.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Text;

internal sealed class DoublePoint
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private double x;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private double y;

  public DoublePoint()
  {
  }

  public DoublePoint(int x, int y)
  {
    this.SetX(x);
    this.SetY(y);
  }

  public DoublePoint(double x, double y)
  {
    this.SetX(x);
    this.SetY(y);
  }

  public DoublePoint(DoublePoint other)
  {
    this.SetX(other.GetX());
    this.SetY(other.GetY());
  }

  public string Format()
  {
    // Invariant culture keeps the decimal separator a period, so the comma between x and y stays
    // unambiguous; Parse reads this form back.
    return string.Format(NumberFormatInfo.InvariantInfo, "{0},{1}", this.GetX(), this.GetY());
  }

  public void Parse(string text)
  {
    // Only commas split here, unlike ParsePoint(text); with three or more parts ParsePoint returns
    // null and the next line throws NullReferenceException.
    DoublePoint point = DoublePoint.ParsePoint(text, new char[1]{ ',' });
    this.SetX(point.GetX());
    this.SetY(point.GetY());
  }

  public double GetX() => this.x;

  public void SetX(double value) => this.x = value;

  public double GetY() => this.y;

  public void SetY(double value) => this.y = value;

  public Point ToPoint() => new Point(MiscUtil.RoundToInt(this.GetX()), MiscUtil.RoundToInt(this.GetY()));

  public void FromPoint(Point point)
  {
    this.SetX(point.X);
    this.SetY(point.Y);
  }

  public double DistanceTo(DoublePoint other)
  {
    double dx = this.GetX() - other.GetX();
    double dy = this.GetY() - other.GetY();
    return Math.Sqrt(dx * dx + dy * dy);
  }

  public void Subtract(DoublePoint other)
  {
    this.SetX(this.GetX() - other.GetX());
    this.SetY(this.GetY() - other.GetY());
  }

  public void Add(DoublePoint other)
  {
    this.SetX(this.GetX() + other.GetX());
    this.SetY(this.GetY() + other.GetY());
  }

  public void Scale(double scaleX, double scaleY)
  {
    this.SetX(this.GetX() * scaleX);
    this.SetY(this.GetY() * scaleY);
  }

  public void RoundValues()
  {
    // Math.Round defaults to banker's rounding, so 2.5 becomes 2 and 3.5 becomes 4.
    this.x = Math.Round(this.x);
    this.y = Math.Round(this.y);
  }

  internal static DoublePoint ParsePoint(string text) => DoublePoint.ParsePoint(text, ValueParser2.SplitDelimiters);

  internal static DoublePoint ParsePoint(string text, char[] separators)
  {
    string[] parts = text.Split(separators);
    // Split never returns null; "3" sets both axes to 3, "3,4" gives 3 and 4, and more parts
    // return null. An empty piece makes double.Parse throw FormatException.
    if (parts != null && (parts.Length == 1 || parts.Length == 2))
    {
      DoublePoint point = new DoublePoint();
      if (parts.Length == 2)
      {
        point.SetX(double.Parse(parts[0], NumberFormatInfo.InvariantInfo));
        point.SetY(double.Parse(parts[1], NumberFormatInfo.InvariantInfo));
      }
      else if (parts.Length == 1)
      {
        point.SetX(double.Parse(parts[0], NumberFormatInfo.InvariantInfo));
        point.SetY(point.GetX());
      }
      return point;
    }
    return null;
  }

  internal static DoublePoint[] ParsePoints(string text) => DoublePoint.ParsePoints(text, ValueParser2.SplitDelimiters);

  internal static DoublePoint[] ParsePoints(string text, char[] separators)
  {
    string[] parts = text.Split(separators);
    // Pieces must pair up: "1,2,3,4" gives (1,2) and (3,4), while "1,2,3" or an empty string,
    // which splits to one piece, returns null.
    if (parts == null || parts.Length % 2 != 0)
      return null;
    DoublePoint[] points = new DoublePoint[parts.Length / 2];
    int partIndex = 0;
    for (int pointIndex = 0; pointIndex < points.Length && partIndex < parts.Length - 1; ++pointIndex)
    {
      points[pointIndex] = new DoublePoint();
      points[pointIndex].SetX(double.Parse(parts[partIndex++], NumberFormatInfo.InvariantInfo));
      points[pointIndex].SetY(double.Parse(parts[partIndex++], NumberFormatInfo.InvariantInfo));
    }
    return points;
  }

  internal static string FormatPoints(DoublePoint[] points)
  {
    StringBuilder stringBuilder = new StringBuilder();
    foreach (DoublePoint point in points)
      stringBuilder.AppendFormat(NumberFormatInfo.InvariantInfo, "{0},{1};", point.GetX(), point.GetY());
    return stringBuilder.ToString();
  }
}
