/*
 * Tags what an operation works on. The kinds run from whole documents and pages, through
 * single-frame, mask and multi-frame images, down to streams, paths, text, form XObjects, shadings
 * and fonts inside a PDF.
 */
using System.ComponentModel;

[Category("Settings")]
[Description("The source type of operations.")]
internal enum SourceKind : int
{
	/// <summary>
	/// Unknown is zero, so a default-initialized value reads as no information set.
	/// </summary>
	[Category("Settings")]
	[Description("No information was set.")]
	Unknown = 0,

	[Category("Settings")]
	[Description("A document.")]
	Document = 1,

	[Category("Settings")]
	[Description("A document page.")]
	Page = 2,

	[Category("Settings")]
	[Description("A page content.")]
	PageContent = 3,

	[Category("Settings")]
	[Description("A standard image (single-frame).")]
	Image = 4,

	[Category("Settings")]
	[Description("An image used as a mask.")]
	ImageMask = 5,

	[Category("Settings")]
	[Description("A multi-frame image.")]
	MultiFrameImage = 6,

	[Category("Settings")]
	[Description("A frame in a multi-frame image.")]
	ImageFrame = 7,

	/// <summary>
	/// From Stream on, the values describe parts inside a PDF rather than pages or images.
	/// </summary>
	[Category("Settings")]
	[Description("A stream in a PDF document.")]
	Stream = 8,

	[Category("Settings")]
	[Description("A path element in a PDF stream.")]
	Path = 9,

	[Category("Settings")]
	[Description("A text element in a PDF stream.")]
	Text = 10,

	[Category("Settings")]
	[Description("A form XObject in a PDF stream.")]
	FormXObject = 11,

	[Category("Settings")]
	[Description("A shading operator in a PDF stream.")]
	Shading = 12,

	[Category("Settings")]
	[Description("A font in a PDF.")]
	Font = 13,
}
