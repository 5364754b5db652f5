using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Diagnostics;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// The default value is (0, 0), which is what Empty returns.
/// </summary>
internal struct DoublePoint2
{
	/// <summary>
	/// Position, in pixels
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Point2D3 point;
	/// <summary>
	/// Constructs a new instance.
	/// </summary>
	/// <param name="args1">Horizontal position in pixels.</param>
	/// <param name="args2">Vertical position in pixels.</param>
	public DoublePoint2(double args1, double args2) {
		point.X = args1;
		point.Y = args2; }

	/// <summary>
	/// Constructs a new point, initialized to the value of 0.0, 0.0
	/// </summary>
	public static DoublePoint2 Empty() {
		return default(DoublePoint2); }

	/// <summary>
	/// Constructs a new point, initialized to the value of double.PositiveInfinity, double.PositiveInfinity
	/// </summary>
	public static DoublePoint2 PositiveInfinity() {
		return new DoublePoint2(double.PositiveInfinity, double.PositiveInfinity); }
	/// <summary>
	/// Horizontal position, in pixels
	/// </summary>
	public double GetX() {
		return point.X; }
	/// <summary>
	/// Horizontal position, in pixels
	/// </summary>
	public void SetX(double args1) {
		point.X = args1; }
	/// <summary>
	/// Vertical position, in pixels
	/// </summary>
	public double GetY() {
		return point.Y; }
	/// <summary>
	/// Vertical position, in pixels
	/// </summary>
	public void SetY(double args1) {
		point.Y = args1; }
	/// <summary>
	/// Tests for both values == 0.0
	/// </summary>
	public bool IsZero() {
		// The comparison is exact. Negative zero counts as zero, but any tiny nonzero value does
		// not.
		return GetX() == 0&& GetY() == 0; }

	/// <summary>
	/// Overloaded. Tests for equality with another point.
	/// </summary>
	/// <returns>True if this instance equals the other point.</returns>
	public override bool Equals(object args1) {
		// Coordinates are compared with ==, so a point with a NaN coordinate never equals any
		// point, itself included.
		return args1 is DoublePoint2 && ((DoublePoint2)args1).point.X == point.X && ((DoublePoint2)args1).point.Y == point.Y; }
	/// <summary>
	/// Overloaded. Computes a hash value.
	/// </summary>
	/// <returns>Hash value.</returns>
	public override int GetHashCode() {
		return point.GetHashCode(); }

	/// <summary>
	/// The conversion goes through IntPoint3 and then that type's explicit conversion to IntPoint5.
	/// </summary>
	public static explicit operator IntPoint5(DoublePoint2 args1) {
		// Math.Round rounds halves to even: (2.5, 3.5) becomes (2, 4).
		return (IntPoint5)new IntPoint3((int)Math.Round(args1.GetX()), (int)Math.Round(args1.GetY())); }
	public static explicit operator IntPoint3(DoublePoint2 args1) {
		return new IntPoint3((int)Math.Round(args1.GetX()), (int)Math.Round(args1.GetY())); }
}
