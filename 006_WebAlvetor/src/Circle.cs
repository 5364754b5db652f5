/*
 * Models a circle and finds where it crosses straight segments or a Bézier curve, locating the
 * curve crossing by bisection on the curve parameter with each half approximated by its chord.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct Circle {

	public double CenterX;
	public double CenterY;
	public double Radius;
	
	public Circle( double x, double y, double radius ){
		// Radius is stored as its absolute value, so Contains and the intersection formulas never
		// see a negative radius.
		CenterX =x; CenterY =y; Radius =Math.Abs( radius );
	}
	public Nullable<Point2D> Intersect( BezierCurve curve, bool fromStart, double tolerance ){
		Nullable<double> t =FindBoundary( curve, fromStart, tolerance );
		if( !t.HasValue ) return null;
		return curve.PointAt( t.Value );
	}
	/// <summary>
	/// Bisects the parameter range from 0 to 1, testing both halves' chords at each split;
	/// fromStart keeps the first half when it hits, otherwise the second half wins. With tolerance
	/// 0.01 the width falls 1, 0.5, …, 1/128, so at most seven splits run; null means neither chord
	/// touched the circle.
	/// </summary>
	public Nullable<double> FindBoundary( BezierCurve curve, bool fromStart, double tolerance ){
		double low =0, high =1;
		while( true ){
			double mid =( low +high ) /2;
			if( high -low < tolerance || MathUtil.IsNearMinimum( high -low ) ) return mid;
			BezierCurve.BezierSplit halves =curve.SplitAt( mid );
			Nullable<Point2D> first =null;
			Nullable<Point2D> second =null;
			bool hitFirst =Intersect( halves.First.GetStartPoint(), halves.First.GetEndPoint(), ref first, ref second );
			bool hitSecond =Intersect( halves.Second.GetStartPoint(), halves.Second.GetEndPoint(), ref first, ref second );
			if( !hitFirst && !hitSecond ) break;
			if( fromStart ){
				if( hitFirst ) high =mid;
				else if( hitSecond ) low =mid;
			}else if( hitSecond ) low =mid;
			else if( hitFirst ) high =mid;
		}
		return null;
	}
	
	public bool Intersect( Point2D start, Point2D end, ref Nullable<Point2D> first, ref Nullable<Point2D> second ){
		first =null;
		second =null;
		LineEquation line =new LineEquation( start, end );
		Point2D hitA =default;
		Point2D hitB =default;
		if( Intersect( line, ref hitA, ref hitB )){
			double minX =Math.Min( start.X, end.X );
			double maxX =Math.Max( start.X, end.X );
			double minY =Math.Min( start.Y, end.Y );
			double maxY =Math.Max( start.Y, end.Y );
			// Hits on the infinite line are kept only if they fall inside the segment's bounding
			// box, which clips them to the segment.
			if( hitA.X >= minX && hitA.X <= maxX && hitA.Y >= minY && hitA.Y <= maxY ) first =hitA;
			if( hitB.X >= minX && hitB.X <= maxX && hitB.Y >= minY && hitB.Y <= maxY ) second =hitB;
			// A lone surviving second hit is moved into first, so a true result always means first
			// holds a point.
			if( !first.HasValue && second.HasValue ){
				first =second;
				second =null;
			}
		}
		return first.HasValue;
	}
	public bool Intersect( LineEquation line, ref Point2D first, ref Point2D second ){
		if( !line.GetVerticalX().HasValue ){
			double slope =line.GetSlope();
			double intercept =line.GetIntercept();
			// Substituting y = mx + c into the circle equation gives a quadratic in x with leading
			// coefficient m² + 1; product is that coefficient times the constant term. For a unit
			// circle at the origin with m = c = 0, the discriminant is 4 and x = ±1.
			double linear =-2 *CenterX +-2 *slope *CenterY +2 *slope *intercept;
			double product =( slope *slope +1 ) *( CenterX *CenterX +CenterY *CenterY +intercept *intercept -Radius *Radius -2 *CenterY *intercept );
			double discriminant =linear *linear -4 *product;
			if( discriminant < 0 ) return false;
			double root =Math.Sqrt( discriminant );
			double denominator =2 *( slope *slope +1 );
			first.X =( -linear +root ) /denominator;
			second.X =( -linear -root ) /denominator;
			first.Y =line.GetSlope() *first.X +line.GetIntercept();
			second.Y =line.GetSlope() *second.X +line.GetIntercept();
		}else{
			double x =line.GetVerticalX().Value;
			double linear =-2 *CenterY;
			double constant =x *x -2 *CenterX *x +CenterX *CenterX +CenterY *CenterY -Radius *Radius;
			double discriminant =linear *linear -4 *constant;
			if( discriminant < 0 ) return false;
			double root =Math.Sqrt( discriminant );
			first.Y =( -linear +root ) /2;
			second.Y =( -linear -root ) /2;
			first.X =x;
			second.X =x;
		}
		return true;
	}
	public bool Contains( Point2D point ){
		return Point2D.Distance( new Point2D( CenterX, CenterY ), point ) <= Radius;
	}
}
