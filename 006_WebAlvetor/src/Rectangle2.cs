/*
 * An axis-aligned rectangle stored as origin plus width and height, with helpers to grow it, clip
 * one rectangle to another, and build one from two corners or from the control values of a cubic
 * Bezier. Width and height are expected to be non-negative except where SpanContains handles a
 * negative extent. Intersect returns null when the overlap on either axis is negative.
 */
using System;
using WebAlvetor.IG.Atoms;

sealed class Rectangle2
{
  public double X;
  public double Y;
  public double Width;
  public double Height;
  
  public Rectangle2()
  {
  }
  
  public Rectangle2(Bounds2 a)
  {
    X = a.X;
    Y = a.Y;
    Width = a.Width;
    Height = a.Height;
  }
  
  public Rectangle2(in Bounds3 a)
  {
    X = a.X;
    Y = a.Y;
    Width = a.Width;
    Height = a.Height;
  }
  
  public Rectangle2(Rectangle2 a)
  {
    X = a.X;
    Y = a.Y;
    Width = a.Width;
    Height = a.Height;
  }
  
  public Rectangle2 (double a, double b, double c, double d)
  {
    X = a;
    Y = b;
    Width = c;
    Height = d;
  }

  public double GetEpsilon ()
  {
    double x = X;
    double y = Math.Abs(x);
    NumericHelper.TrackExtremum(ref x, ref y, (X + Width));
    NumericHelper.TrackExtremum(ref x, ref y, Y);
    NumericHelper.TrackExtremum (ref x, ref y, (Y + Height));
    return NumericHelper.CeilingLog2Scale(x, y);
  }
  
  static bool SpanContains(double a, double b, double c, double d)
  {
    double num;
    double num2;
    if (b < 0.0)
    {
      num = a + b;
      num2 = a;
    }
    else
    {
      num = a;
      num2 = a + b;
    }
    // True only when both c and c + d lie within the span [num, num2]. A negative b flips the span
    // so that num stays the smaller end.
    return !(num > c) && !(num2 < c) && !(num > c + d) && !(num2 < c + d);
  }
  
  public bool Intersects(Rectangle2 a)
  {
    // Holds only when both edges of a, on both axes, fall inside this rectangle.
    return SpanContains(X, Width, a.X, a.Width) && SpanContains(Y, Height, a.Y, a.Height);
  }
  
  public void ExpandToInclude(double a, double b)
  {
    if (a < X)
    {
      // For example, X = 0, Width = 10 and a = -5 give X = -5 and Width = 15, while a = 12 gives
      // Width = 12.
      Width += X - a;
      X = a;
    }
    else if (a > X + Width)
    {
      Width = a - X;
    }
    if (b < Y)
    {
      Height += Y - b;
      Y = b;
      return;
    }
    if (b > Y + Height)
    {
      Height = b - Y;
    }
  }
  
  public void ExpandToInclude(Rectangle2 a)
  {
    ExpandToIncludeRect(a.X, a.Y, a.Width, a.Height);
  }
  
  public void ExpandToIncludeRect(double a, double b, double c, double d)
  {
    if (a < X)
    {
      Width += X - a;
      X = a;
      // Once the left edge moves out to a, the width must reach at least c so that the new right
      // edge a + c is covered. For example, X = 0, W = 10, a = -2 and c = 20 give W = 12 and then
      // 20.
      if (c > Width)
      {
        Width = c;
      }
    }
    else
    {
      double num = X + Width;
      double num2 = a + c;
      if (num2 > num)
      {
        Width = num2 - X;
      }
    }
    if (b < Y)
    {
      Height += Y - b;
      Y = b;
      if (d > Height)
      {
        Height = d;
        return;
      }
    }
    else
    {
      double num3 = Y + Height;
      double num4 = b + d;
      if (num4 > num3)
      {
        Height = num4 - Y;
      }
    }
  }
  
  public static Rectangle2 Intersect(Rectangle2 a, Rectangle2 b)
  {
    return Intersect(a, b.X, b.Y, b.Width, b.Height);
  }

  public static Rectangle2 Intersect (Rectangle2 a, double x, double y, double width, double height)
  {
    double x_out;
    double width_out;
    // For example, (0,0,10,10) and (5,5,10,10) give x_out = 5 and width_out = 5, and the same on
    // y, so the result is (5,5,5,5). Edges that only touch give a zero extent instead of null.
    if (a.X < x)
    {
      x_out = x;
      width_out = (a.X + a.Width) - x_out;
      if (!(width_out >= 0))
      {
        return null;
      }
      if (width_out > width)
      {
        width_out = width;
      }
    }
    else
    {
      x_out = a.X;
      width_out = (x + width) - x_out;
      if (!(width_out >= 0))
      {
        return null;
      }
      if (width_out > a.Width)
      {
        width_out = a.Width;
      }
    }
    double y_out;
    double height_out;
    if (a.Y < y)
    {
      y_out = y;
      height_out = (a.Y + a.Height) - y_out;
      if (!(height_out >= 0))
      {
        return null;
      }
      if (height_out > height)
      {
        height_out = height;
      }
    }
    else
    {
      y_out = a.Y;
      height_out = (y + height) - y_out;
      if (!(height_out >= 0))
      {
        return null;
      }
      if (height_out > a.Height)
      {
        height_out = a.Height;
      }
    }
    return new Rectangle2(x_out, y_out, width_out, height_out);
  }
  
  public static Rectangle2 FromPoints(double left, double top, double right, double bottom)
  {
    double num;
    double ry;
    double rx;
    double rx2;
    // The corners may come in any order. For example, (10,2) and (4,8) give X = 4, Y = 2, W = 6, H
    // = 6.
    ComputeMinAndExtent(left, top, right, bottom, out num, out ry, out rx, out rx2);
    return new Rectangle2(num, ry, rx, rx2);
  }
  
  public static Rectangle2 FromBezierBounds(double a, double b, double c, double d, double e, double f, double g, double h)
  {
    double num;
    double num2;
    // The arguments are four x,y points in turn, so the x values are a, c, e, g and the y values
    // are b, d, f, h.
    BezierBounds(a, c, e, g, out num, out num2);
    double num3;
    double num4;
    BezierBounds(b, d, f, h, out num3, out num4);
    return new Rectangle2(num, num3, num2, num4);
  }
  
  public static void ComputeMinAndExtent(double a, double b, double c, double d, out double e, out double f, out double g, out double h)
  {
    if (a <= c)
    {
      g = c - a;
      e = a;
    }
    else
    {
      g = a - c;
      e = c;
    }
    if (b <= d)
    {
      h = d - b;
      f = b;
      return;
    }
    h = b - d;
    f = d;
  }

  public static void BezierBounds (double a, double b, double c, double d, out double e, out double f)
  {
    // The result is the min and max over the two end values a and d and four values blended from
    // all the controls. For example, 0, 0, 0, 8 gives blended values 0, 0.25, 1.75 and 5, so e = 0
    // and f = 8.
    double num = (b + c) / 2.0;
    double num2 = (a + b) / 2.0;
    double num3 = (num2 + num) / 2.0;
    num2 = (a + num2 * 3.0) / 4.0;
    double num4 = (d + c) / 2.0;
    double num5 = (num4 + num) / 2.0;
    num4 = (d + num4 * 3.0) / 4.0;
    double num6 = num3 + num5;
    num3 = (num3 * 6.0 + num6) / 8.0;
    num5 = (num5 * 6.0 + num6) / 8.0;
    double num7;
    double num8;
    if (a <= d)
    {
      num7 = a;
      num8 = d;
    }
    else
    {
      num7 = d;
      num8 = a;
    }
    if (num2 < num7)
    {
      num7 = num2;
    }
    else if (num2 > num8)
    {
      num8 = num2;
    }
    if (num3 < num7)
    {
      num7 = num3;
    }
    else if (num3 > num8)
    {
      num8 = num3;
    }
    if (num5 < num7)
    {
      num7 = num5;
    }
    else if (num5 > num8)
    {
      num8 = num5;
    }
    if (num4 < num7)
    {
      num7 = num4;
    }
    else if (num4 > num8)
    {
      num8 = num4;
    }
    e = num7;
    f = num8 - num7;
  }
}
