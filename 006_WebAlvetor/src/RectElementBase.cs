/*
 * Base for XML elements whose rectangle, view box, positioning and tiling settings are written as
 * attributes. WriteElement writes the label first, then the link target and scale only when they
 * are set. The bounds, position mode, view box and anchor mode are always written, and tile mode
 * is written unless it is None. TryWriteLink writes a labelled reference attribute only when a
 * label exists.
 */
using System.Windows;
using System.Xml;

abstract class RectElementBase : XmlElement2
{
	private Rect bounds;
	/// <summary>
	/// PositionMode has only Absolute, so both position fields default to it.
	/// </summary>
	private PositionMode positionMode;
	private Rect viewBox;
	private PositionMode anchorMode;
	private TileMode tileMode;
	private AffineMatrix4 linkTarget;

	protected RectElementBase()
	{
	}

	public override void WriteElement(XpsResourceCache cache, XmlWriter xw)
	{
		WriteLabel(cache, xw);
		if (GetLinkTarget() != null)
			xw.WriteAttributeString(ManifestStrings.ResolveString(-42059897), GetLinkTarget().ToString());
		// A scale of exactly 1 is omitted from the output.
		if (GetScale() != 1d)
			xw.WriteAttributeString(ManifestStrings.ResolveString(-42431162), InvariantConverter.DoubleToString(GetScale()));
		xw.WriteAttributeString(ManifestStrings.ResolveString(-42431152), InvariantConverter.RectToString(GetBounds()));
		// Enum values are written by member name, for example Absolute or FlipX.
		xw.WriteAttributeString(ManifestStrings.ResolveString(-42431070), GetPositionMode().ToString());
		xw.WriteAttributeString(ManifestStrings.ResolveString(-42022205), InvariantConverter.RectToString(GetViewBox()));
		xw.WriteAttributeString(ManifestStrings.ResolveString(-42431055), GetAnchorMode().ToString());
		if (GetTileMode() != TileMode.None)
			xw.WriteAttributeString(ManifestStrings.ResolveString(-42431099), GetTileMode().ToString());
	}

	public virtual bool TryWriteLink(string setting, XpsResourceCache cache, XmlWriter xw)
	{
		if (GetLabel() != null)
		{
			// Wraps the label in a prefix and a suffix and writes it under the attribute name
			// given by setting. With no label, nothing is written and false is returned.
			xw.WriteAttributeString(setting, ManifestStrings.ResolveString(-42431084) + GetLabel() + ManifestStrings.ResolveString(-42011302));
			return true;
		}

		return false;
	}

	public Rect GetBounds()
	{
		return bounds;
	}

	public void SetBounds(Rect value)
	{
		bounds = value;
	}

	public PositionMode GetPositionMode()
	{
		return positionMode;
	}

	public void SetPositionMode(PositionMode value)
	{
		positionMode = value;
	}

	public Rect GetViewBox()
	{
		return viewBox;
	}

	public void SetViewBox(Rect value)
	{
		viewBox = value;
	}

	public PositionMode GetAnchorMode()
	{
		return anchorMode;
	}

	public void SetAnchorMode(PositionMode value)
	{
		anchorMode = value;
	}

	public TileMode GetTileMode()
	{
		return tileMode;
	}

	public void SetTileMode(TileMode value)
	{
		tileMode = value;
	}

	public AffineMatrix4 GetLinkTarget()
	{
		return linkTarget;
	}

	public void SetLinkTarget(AffineMatrix4 value)
	{
		linkTarget = value;
	}

	internal enum PositionMode
	{
		Absolute,
	}

	internal enum TileMode
	{
		/// <summary>
		/// None is the default value, and WriteElement does not write it.
		/// </summary>
		None,
		Tile,
		FlipX,
		FlipY,
		FlipXY,
	}
}
