/*
 * A brush that keeps a shading and a start and end colour in its StyleKey root node. The shading
 * goes in the node's Font slot, the start colour in Fill and the end colour in Stroke.
 */
using WebAlvetor.ImageGlue8;

internal sealed class GradientBrush5 : Brush
{
	internal GradientBrush5() : base(new StyleKey())
	{
	}

	public GradientBrush5(Shading shading, Color start) : this()
	{
		GetRootNode().Font = shading;
		GetRootNode().Fill = start._color;
		// With only a start colour given, the end colour is set to ColorValue.CreateOpaque().
		GetRootNode().Stroke = ColorValue.CreateOpaque();
	}

	public GradientBrush5(Shading shading, Color start, Color end) : this()
	{
		GetRootNode().Font = shading;
		GetRootNode().Fill = start._color;
		GetRootNode().Stroke = end._color;
	}

	internal StyleKey GetRootNode()
	{
		// The as cast yields null when _root holds some other node type.
		return _root as StyleKey;
	}

	public Shading GetShading()
	{
		return GetRootNode().Font;
	}

	public void SetShading(Shading value)
	{
		GetRootNode().Font = value;
	}

	public Color GetStartColor()
	{
		return new Color(ref GetRootNode().Fill);
	}

	public void SetStartColor(Color value)
	{
		GetRootNode().Fill = value._color;
	}

	public Color GetEndColor()
	{
		return new Color(ref GetRootNode().Stroke);
	}

	public void SetEndColor(Color value)
	{
		GetRootNode().Stroke = value._color;
	}

	/// <summary>
	/// The clone has its own root node, so setting a colour on one brush does not change the other.
	/// </summary>
	public override Brush Clone()
	{
		GradientBrush5 clone = new GradientBrush5();
		GetRootNode().CopyTo(clone.GetRootNode());
		return clone;
	}
}
