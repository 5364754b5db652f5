#pragma warning disable CS0108 // XX hides inherited member YY.
using System;
using System.ComponentModel;
#nullable disable
/// <summary>
/// Measurements are read-only; every property has only a getter, and each value is read from the
/// native layer, whose reader this build lacks.
/// </summary>
[Category("Component")]
internal sealed class ImageMetrics : LayerInfo2, IEquatable<ImageMetrics>
{
	/// <summary>
	/// Establishes a new instance of this type.
	/// </summary>
	internal ImageMetrics(NativeThingHandle a, ObjectCollection b) : base(a, b)
	{
	}

	/// <summary>
	/// Test whether the two ViewLayers are the same.
	/// </summary>
	[Category("Settings")]
	[Description("Test whether the two ViewLayers are the same.")]
	public bool Equals(ImageMetrics a) => base.Equals(a);

	/// <summary>
	/// The content width of the image.
	/// </summary>
	[Category("Settings")]
	[Description("The content width of the image.")]
	public int ContentWidth
	{
		get => throw new NotSupportedException("The native view-layer reader (ImageMetrics.ContentWidth) is not declared in this build.");
	}

	/// <summary>
	/// The content height of the image.
	/// </summary>
	[Category("Settings")]
	[Description("The content height of the image.")]
	public int ContentHeight
	{
		get => throw new NotSupportedException("The native view-layer reader (ImageMetrics.ContentHeight) is not declared in this build.");
	}

	/// <summary>
	/// The scroll width of the image.
	/// </summary>
	[Category("Settings")]
	[Description("The scroll width of the image.")]
	public int ScrollWidth
	{
		get => throw new NotSupportedException("The native view-layer reader (ImageMetrics.ScrollWidth) is not declared in this build.");
	}

	/// <summary>
	/// The scroll height of the image.
	/// </summary>
	[Category("Settings")]
	[Description("The scroll height of the image.")]
	public int ScrollHeight
	{
		get => throw new NotSupportedException("The native view-layer reader (ImageMetrics.ScrollHeight) is not declared in this build.");
	}

	/// <summary>
	/// The offset to the top of the current page.
	/// </summary>
	[Category("Settings")]
	[Description("The offset to the top of the current page.")]
	public int PageOffsetTop
	{
		get => throw new NotSupportedException("The native view-layer reader (ImageMetrics.PageOffsetTop) is not declared in this build.");
	}

	/// <summary>
	/// The width of the content on the current page.
	/// </summary>
	[Category("Settings")]
	[Description("The width of the content on the current page.")]
	public int PageContentWidth
	{
		get => throw new NotSupportedException("The native view-layer reader (ImageMetrics.PageContentWidth) is not declared in this build.");
	}

	/// <summary>
	/// The height of the content on the current page.
	/// </summary>
	[Category("Settings")]
	[Description("The height of the content on the current page.")]
	public int PageContentHeight
	{
		get => throw new NotSupportedException("The native view-layer reader (ImageMetrics.PageContentHeight) is not declared in this build.");
	}

	/// <summary>
	/// Whether the image is truncated.
	/// </summary>
	[Category("Settings")]
	[Description("Whether the image is truncated.")]
	public bool IsTruncated
	{
		get => throw new NotSupportedException("The native view-layer reader (ImageMetrics.IsTruncated) is not declared in this build.");
	}
}
