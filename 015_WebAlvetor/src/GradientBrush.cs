/*
 * Wraps a LinearGradientBrushInt core that holds the gradient's geometry, matrix, wrap mode, gamma
 * flag, palette, colour object and colours, and exposes these as get/set pairs. Every public
 * constructor ends in one of three that first chain to the internal constructor to create the
 * core. Those three initialise the core from two points, from a rectangle and mode, or from a
 * rectangle and angle. They then set wrap to Repeat, wrap any palette or colour object the core
 * produced, and record the two end colours. The colours array stays on this object until Push
 * copies it into the core and syncs the inner palette to its source. Clone does the same sync
 * before it copies the core.
 */
using System;
using WebAlvetor.ImageGlue8;
/// <summary>
/// Linear gradient brushes fill areas with a gradient.
/// </summary>
sealed class GradientBrush : Brush {
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ColorPalette2 innerBrush;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ColorMatrix secondaryBrush;
	private Color[] colors;
	/// <summary>
	/// Creates the core that GetCore later recovers by casting _root. Clone uses this bare form and
	/// fills the core through CopyTo instead of Init.
	/// </summary>
	internal GradientBrush() : base(new LinearGradientBrushInt()) {
	}
	public GradientBrush(PointF point1, PointF point2, Color color1, Color color2) : this() {
		// This Init form reports bad input by returning false, which becomes an ArgumentException
		// with no message. The rectangle-and-mode form instead hands back an exception object to
		// throw.
		if (!GetCore().Init(point1.ToPointV(), point2.ToPointV(), ref color1._color, ref color2._color)) throw new ArgumentException();
		GetCore()._wrap = WrapType.Repeat;
		// The palette and colour objects exist only if Init created them, so each getter returns
		// either null or a wrapper around the core's own object.
		innerBrush = GetCore()._palette != null ? new ColorPalette2(GetCore()._palette) : null;
		secondaryBrush = GetCore()._color != null ? new ColorMatrix(GetCore()._color) : null;

		SetColors(new Color[] { color1, color2 });
	}
	public GradientBrush(Point point1, Point point2, Color color1, Color color2) : 
		this((PointF)point1, (PointF)point2, color1, color2) {
	}
	public GradientBrush(RectangleF Rect, Color color1, Color color2, LinearGradientMode mode) : this() {
		var ex = GetCore().Init(Rect.ToRectV(), ref color1._color, ref color2._color, (LinearGradientModeType)mode);
		if (ex != null) throw ex;
		GetCore()._wrap = WrapType.Repeat;
		innerBrush = GetCore()._palette != null ? new ColorPalette2(GetCore()._palette) : null;
		secondaryBrush = GetCore()._color != null ? new ColorMatrix(GetCore()._color) : null;

		SetColors(new Color[] { color1, color2 });
	}
	public GradientBrush(Rectangle Rect, Color color1, Color color2, LinearGradientMode mode) :
		this((RectangleF)Rect, color1, color2, mode) {
	}
	public GradientBrush(RectangleF Rect, Color color1, Color color2, double nAngle) : 
		this(Rect, color1, color2, nAngle, false) {
	}
	public GradientBrush(RectangleF Rect, Color color1, Color color2, double nAngle, bool isAngleScaleable) : this() {
		if (!GetCore().Init(Rect.ToRectV(), ref color1._color, ref color2._color, AngleConverter.ToRadians(nAngle), isAngleScaleable)) throw new ArgumentException();
		GetCore()._wrap = WrapType.Repeat;
		innerBrush = GetCore()._palette != null ? new ColorPalette2(GetCore()._palette) : null;
		secondaryBrush = GetCore()._color != null ? new ColorMatrix(GetCore()._color) : null;

		SetColors(new Color[] { color1, color2 });
	}
	public GradientBrush(Rectangle Rect, Color color1, Color color2, double nAngle) : 
		this((RectangleF)Rect, color1, color2, nAngle, false) {
	}
	public GradientBrush(Rectangle Rect, Color color1, Color color2, double nAngle, bool isAngleScaleable) :
		this((RectangleF)Rect, color1, color2, nAngle, isAngleScaleable) {
	}
	internal LinearGradientBrushInt GetCore() {
		// The as cast yields null rather than throwing when _root holds a different type.
		return _root as LinearGradientBrushInt;
	}
	public Matrix GetMatrix() {
		return new Matrix(ref GetCore()._matrix);
	}
	public void SetMatrix(Matrix value) {
		GetCore()._matrix = value._m;
	}
	public WrapMode GetWrapMode() {
		return (WrapMode)GetCore()._wrap;
	}
	public void SetWrapMode(WrapMode value) {
		// Clamp is the only wrap mode refused; every other value is cast straight onto the core's
		// WrapType.
		if (value == WrapMode.Clamp) throw new ArgumentException();
		GetCore()._wrap = (WrapType)value;
	}
	public RectangleF GetBounds() {
		return new RectangleF(ref GetCore()._rect);
	}
	public ColorPalette2 GetInnerBrush() {
		return innerBrush;
	}
	public void SetInnerBrush(ColorPalette2 value) {
		// Wrapper and core are updated together, and passing null clears both.
		innerBrush = value;
		GetCore()._palette = value != null ? value.Source : null;
	}
	public ColorMatrix GetSecondaryBrush() {
		return secondaryBrush;
	}
	public void SetSecondaryBrush(ColorMatrix value) {
		secondaryBrush = value; 
		GetCore()._color = value != null ? value._color : null;
	}
	public Color[] GetColors() {
		return colors;
	}
	public void SetColors(Color[] value) {
		// Stores the array itself without copying it, and the core sees it only on the next Push.
		colors = value;
	}
	public bool IsGammaEnabled() {
		return GetCore()._gammaCorrection;
	}
	public void SetGammaEnabled(bool value) {
		GetCore()._gammaCorrection = value;
	}
	/// <summary>
	/// Deep copies the brush.
	/// </summary>
	public override Brush Clone() {
		var lgb = new GradientBrush();
		// Pending palette edits are written back to the core first, so CopyTo carries them into
		// the copy.
		if (GetInnerBrush() != null)
			GetInnerBrush().SyncToSource();
		GetCore().CopyTo(lgb.GetCore());
		// New wrappers are built around whatever palette and colour objects CopyTo left in the
		// copy's core.
		lgb.innerBrush = lgb.GetCore()._palette != null ? new ColorPalette2(lgb.GetCore()._palette) : null;
		lgb.secondaryBrush = lgb.GetCore()._color != null ? new ColorMatrix(lgb.GetCore()._color) : null;
		// The array is cloned, so replacing an element in either brush's colours is not seen by
		// the other.
		lgb.SetColors(colors != null ? (Color[])colors.Clone() : null);
		return lgb;
	}
	internal override void Push() {
		// SetColors only stores the array on this object; this is where the core's _colors is
		// refreshed from it, followed by the same palette sync Clone performs.
		GetCore()._colors = Color.ToColorV(GetColors());
		if (GetInnerBrush() != null)
			GetInnerBrush().SyncToSource();
	}
}
