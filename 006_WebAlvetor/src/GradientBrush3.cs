/*
 * Keeps a gradient brush's settings in the ConnectorState held as the base Brush's root. Accessors
 * read and write that native state, except the colour array, which stays managed until Push copies
 * it into the native anchors. Each public constructor configures the gradient from two points,
 * from a rectangle and a mode, or from a rectangle and an angle. It then sets tiling and wraps the
 * native Geometry and Cache, keeping the wrappers so the getters return the same objects.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using WebAlvetor.ImageGlue9;

internal sealed class GradientBrush3 : Brush
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ColorArrayAdapter _alphaMap;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DoubleBufferHolder _tintMap;

	/// <summary>
	/// The array is stored as given, so edits made to the array returned by GetColors take effect
	/// at the next Push.
	/// </summary>
	private Color[] _colors;

	internal GradientBrush3()
		: base(new ConnectorState())
	{
	}

	public GradientBrush3(PointF start, PointF end, Color startColor, Color endColor)
		: this()
	{
		// A false result from SetArc becomes an ArgumentException with no message.
		if (!NativeBrush().SetArc(start.ToPointV(), end.ToPointV(), ref startColor._color, ref endColor._color))
		{
			throw new ArgumentException();
		}
		NativeBrush().Style = WrapModeCode.Tile;
		// A wrapper is created only when the native state holds a Geometry or a Cache; otherwise
		// the field stays null.
		_alphaMap = ((NativeBrush().Geometry != null) ? new ColorArrayAdapter(NativeBrush().Geometry) : null);
		_tintMap = ((NativeBrush().Cache != null) ? new DoubleBufferHolder(NativeBrush().Cache) : null);
		SetColors(new Color[2] { startColor, endColor });
	}

	public GradientBrush3(Point start, Point end, Color startColor, Color endColor)
		: this((PointF)start, (PointF)end, startColor, endColor)
	{
	}

	public GradientBrush3(RectangleF rect, Color startColor, Color endColor, LinearGradientMode mode)
		: this()
	{
		// Failure is reported by a returned exception, which is thrown as is; the mode's integer
		// value is reused as a GradientMode.
		Exception error = NativeBrush().SetFromOrientation(rect.ToRectV(), ref startColor._color, ref endColor._color, (GradientMode)(int)mode);
		if (error != null)
		{
			throw error;
		}
		NativeBrush().Style = WrapModeCode.Tile;
		_alphaMap = ((NativeBrush().Geometry != null) ? new ColorArrayAdapter(NativeBrush().Geometry) : null);
		_tintMap = ((NativeBrush().Cache != null) ? new DoubleBufferHolder(NativeBrush().Cache) : null);
		SetColors(new Color[2] { startColor, endColor });
	}

	public GradientBrush3(Rectangle rect, Color startColor, Color endColor, LinearGradientMode mode)
		: this((RectangleF)rect, startColor, endColor, mode)
	{
	}

	public GradientBrush3(RectangleF rect, Color startColor, Color endColor, double angle)
		: this(rect, startColor, endColor, angle, forceAngle: false)
	{
	}

	public GradientBrush3(RectangleF rect, Color startColor, Color endColor, double angle, bool forceAngle)
		: this()
	{
		// The angle arrives in degrees and is converted to radians for the native state.
		if (!NativeBrush().SetFromRotation(rect.ToRectV(), ref startColor._color, ref endColor._color, MathUtil.DegreesToRadians(angle), forceAngle))
		{
			throw new ArgumentException();
		}
		NativeBrush().Style = WrapModeCode.Tile;
		_alphaMap = ((NativeBrush().Geometry != null) ? new ColorArrayAdapter(NativeBrush().Geometry) : null);
		_tintMap = ((NativeBrush().Cache != null) ? new DoubleBufferHolder(NativeBrush().Cache) : null);
		SetColors(new Color[2] { startColor, endColor });
	}

	public GradientBrush3(Rectangle rect, Color startColor, Color endColor, double angle)
		: this((RectangleF)rect, startColor, endColor, angle, forceAngle: false)
	{
	}

	public GradientBrush3(Rectangle rect, Color startColor, Color endColor, double angle, bool forceAngle)
		: this((RectangleF)rect, startColor, endColor, angle, forceAngle)
	{
	}

	internal ConnectorState NativeBrush()
	{
		return _root as ConnectorState;
	}

	public Matrix GetMatrix()
	{
		return new Matrix(ref NativeBrush().Transform);
	}

	public void SetMatrix(Matrix matrix)
	{
		NativeBrush().Transform = matrix._affine;
	}

	public WrapMode GetWrapMode()
	{
		return (WrapMode)NativeBrush().Style;
	}

	public void SetWrapMode(WrapMode mode)
	{
		// Clamp is rejected; any other value is cast directly to WrapModeCode.
		if (mode == WrapMode.Clamp)
		{
			throw new ArgumentException();
		}
		NativeBrush().Style = (WrapModeCode)mode;
	}

	public RectangleF GetBounds()
	{
		return new RectangleF(ref NativeBrush().Bounds);
	}

	public ColorArrayAdapter GetAlphaMap()
	{
		return _alphaMap;
	}

	public void SetAlphaMap(ColorArrayAdapter map)
	{
		_alphaMap = map;
		// A null map clears the native Geometry along with the field; SetTintMap does the same for
		// Cache.
		NativeBrush().Geometry = map?.Source;
	}

	public DoubleBufferHolder GetTintMap()
	{
		return _tintMap;
	}

	public void SetTintMap(DoubleBufferHolder map)
	{
		_tintMap = map;
		NativeBrush().Cache = map?.buffers;
	}

	public Color[] GetColors()
	{
		return _colors;
	}

	public void SetColors(Color[] colors)
	{
		_colors = colors;
	}

	public bool IsGammaEnabled()
	{
		return NativeBrush().IsLocked;
	}

	public void SetGammaEnabled(bool enabled)
	{
		NativeBrush().IsLocked = enabled;
	}

	/// <summary>
	/// The native state is copied, then the clone's colours, alpha map and tint map are rebuilt
	/// from it.
	/// </summary>
	public override Brush Clone()
	{
		GradientBrush3 clone = new GradientBrush3();
		if (GetAlphaMap() != null)
		{
			// StoreColors runs before CopyTo, so anything it writes into the native state is part
			// of the copy.
			GetAlphaMap().StoreColors();
		}
		NativeBrush().CopyTo(clone.NativeBrush());
		clone._alphaMap = ((clone.NativeBrush().Geometry != null) ? new ColorArrayAdapter(clone.NativeBrush().Geometry) : null);
		clone._tintMap = ((clone.NativeBrush().Cache != null) ? new DoubleBufferHolder(clone.NativeBrush().Cache) : null);
		// The clone gets its own array instance, so a later SetColors on one brush leaves the
		// other unchanged.
		clone.SetColors((_colors != null) ? (Color[])_colors.Clone() : null);
		return clone;
	}

	internal override void Push()
	{
		NativeBrush().Anchors = Color.ToColorV(GetColors());
		if (GetAlphaMap() != null)
		{
			GetAlphaMap().StoreColors();
		}
	}
}
