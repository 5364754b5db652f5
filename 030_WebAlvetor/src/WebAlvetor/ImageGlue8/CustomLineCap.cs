/*
 * Holds a fill path and a stroke path for a line cap, copying each one's inner path into a
 * CapSettings object so the cap settings always match the public properties. The public
 * constructors pass through to a private one, with a Flat base cap and a zero inset by default.
 * The width, aspect, inset and miter properties read and write CapSettings directly.
 */
using System;
using System.Drawing.Imaging;
using System.Web;
using System.Diagnostics;

namespace WebAlvetor.ImageGlue8
{
public sealed class CustomLineCap : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal WebAlvetor.ImageGlue8.GraphicsPath _fill;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal WebAlvetor.ImageGlue8.GraphicsPath _stroke;

	public CustomLineCap(GraphicsPath fill,GraphicsPath stroke) : this(fill,stroke,LineCap.Flat,0) {}
	public CustomLineCap(GraphicsPath fill,GraphicsPath stroke,LineCap cap) : this(fill,stroke,cap,0) {}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal CapSettings _cap=new CapSettings();
	private CustomLineCap(GraphicsPath fill,GraphicsPath stroke,LineCap cap,double inset)
	{
		_cap=new CapSettings();
		// A null fill or stroke leaves the matching path in CapSettings unset.
		_fill=fill; if (_fill!=null) {_cap.FillPath=_fill._path;}
		_stroke=stroke; if (_stroke!=null) {_cap.StrokePath=_stroke._path;}
		BaseCap=cap;

		_cap.SetBaseInset(inset);
	}

	/// <summary>
	/// Releases nothing, and the given paths are not disposed here.
	/// </summary>
	public void Dispose()
	{
	}

	public LineCap BaseCap {get;set;}
	/// <summary>
	/// Setting null clears the inner path as well, so CapSettings never keeps a stale path.
	/// </summary>
	public GraphicsPath FillPath {get {return _fill;} set {_fill=value; _cap.FillPath=(_fill==null?null:_fill._path);}}
	public GraphicsPath StrokePath {get {return _stroke;} set {_stroke=value; _cap.StrokePath=(_stroke==null?null:_stroke._path);}}
	public double WidthScale {get {return _cap.GetWidthScale();} set {_cap.SetWidthScale(value);}}
	public double AspectRatio {get {return _cap.GetAspectRatio();} set {_cap.SetAspectRatio(value);}}
	public double BaseInset {get {return _cap.GetBaseInset();} set {_cap.SetBaseInset(value);}}
	/// <summary>
	/// Casts between LineJoin and JoinStyle by enum value, and null stays null both ways.
	/// </summary>
	public LineJoin? StrokeJoin {get {return (_cap.StrokeJoin==null?null:(LineJoin?)(LineJoin)_cap.StrokeJoin.Value);} set {_cap.StrokeJoin=(value==null?(JoinStyle?)null:(JoinStyle?)(JoinStyle)value.Value);}}
	public double? MiterLimit {get {return _cap.MiterLimit;} set {_cap.MiterLimit=value;}}
}

}
