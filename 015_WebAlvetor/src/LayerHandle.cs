using System;
using System.ComponentModel;

[Category("Component")]
internal sealed class LayerHandle : PageLayer, IEquatable<LayerHandle> {
	internal LayerHandle(ElementContextKey key, AtomResolver2 resolver) : base(key, resolver) {}
	/// <summary>
	/// Test whether the two GraphicLayers are the same.
	/// </summary>
	[Category("Settings")]
	[Description("Test whether the two GraphicLayers are the same.")]
	public bool Equals(LayerHandle other)
	{
		// Equality is left wholly to the base layer; this type adds no state of its own to
		// compare.
		return base.Equals(other);
	}
}
