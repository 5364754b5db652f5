using System;
using System.ComponentModel;

[Category("Component")]
internal class PageLayer : ContentStream, IEquatable<PageLayer>
{
	/// <summary>
	/// Built only inside the library, from a context key and a resolver.
	/// </summary>
	internal PageLayer(ElementContextKey key, AtomResolver2 resolver) : base(key, resolver) { }

	/// <summary>
	/// Test whether the two Pages are the same.
	/// </summary>
	[Category("Settings")]
	[Description("Test whether the two Pages are the same.")]
	public bool Equals(PageLayer other) => base.Equals(other);

	/// <summary>
	/// The Page on which the Layer is located
	/// </summary>
	[Category("Settings")]
	[Description("The Page on which the Layer is located")]
	public Page2 Page { get; }

	/// <summary>
	/// The transform which has been applied to the visible content.
	/// </summary>
	[Category("Settings")]
	[Description("The transform which has been applied to the visible content.")]
	public AffineMatrix Transform { get; }

	/// <summary>
	/// The transformed rect defining the bounds of the visible content on the page.
	/// </summary>
	[Category("Settings")]
	[Description("The transformed rect defining the bounds of the visible content on the page.")]
	public Rectangle2 TransformedBounds {get{return Rectangle2.vlz(Transform.__n45482e8e34ff0013f938d65a(UntransformedBounds.__n497c0144cd37b07cac7a6863()));} }

	/// <summary>
	/// The untransformed rect defining the bounds of the visible content on the page.
	/// </summary>
	[Category("Settings")]
	[Description("The untransformed rect defining the bounds of the visible content on the page.")]
	public Rectangle2 UntransformedBounds {set
	{
		// Null throws NullReferenceException rather than ArgumentNullException.
		if (value == null) throw new NullReferenceException();
		ApplyBounds(value.amzl, value.amzm, value.amzo, value.amzp);
	}
	}

	internal void ApplyBounds(double x1, double y1, double x2, double y2)
	{
		// The four coordinates are passed in the order amzl, amzm, amzo, amzp.
		LayerRenderer.hbd(nwj, x1, y1, x2, y2);
		// Keeps this layer reachable until the call that uses nwj has returned.
		GC.KeepAlive(this);
	}
}
