#pragma warning disable CS0108 // XX hides inherited member YY.
using System;
using System.ComponentModel;
#nullable disable
/// <summary>
/// Measurements are read-only; every property has only a getter, so values come from the base
/// construction.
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
		get;
	}

	/// <summary>
	/// The content height of the image.
	/// </summary>
	[Category("Settings")]
	[Description("The content height of the image.")]
	public int ContentHeight
	{
		get;
	}

	/// <summary>
	/// The scroll width of the image.
	/// </summary>
	[Category("Settings")]
	[Description("The scroll width of the image.")]
	public int ScrollWidth
	{
		get;
	}

	/// <summary>
	/// The scroll height of the image.
	/// </summary>
	[Category("Settings")]
	[Description("The scroll height of the image.")]
	public int ScrollHeight
	{
		get;
	}

	/// <summary>
	/// The offset to the top of the current page.
	/// </summary>
	[Category("Settings")]
	[Description("The offset to the top of the current page.")]
	public int PageOffsetTop
	{
		get;
	}

	/// <summary>
	/// The width of the content on the current page.
	/// </summary>
	[Category("Settings")]
	[Description("The width of the content on the current page.")]
	public int PageContentWidth
	{
		get;
	}

	/// <summary>
	/// The height of the content on the current page.
	/// </summary>
	[Category("Settings")]
	[Description("The height of the content on the current page.")]
	public int PageContentHeight
	{
		get;
	}

	/// <summary>
	/// Whether the image is truncated.
	/// </summary>
	[Category("Settings")]
	[Description("Whether the image is truncated.")]
	public bool IsTruncated
	{
		// Read-only flag with no setter, so it keeps its default false unless the base sets it.
		get;
	}
}
