/*
 * Defines enumerations for font styles, destination fit modes, markup kinds, read modules and
 * blend modes, each with an explicit underlying type and explicit values.
 */
using System;
using System.ComponentModel;

/// <summary>
/// The values are distinct powers of two, so styles combine bitwise: Bold | Italic is 3 and Bold |
/// Underline | Strikeout is 13; Regular, which is 0, means no flag is set.
/// </summary>
[Flags]
enum FontStyles : int {
	Regular = 0,
	Bold = 1,
	Italic = 2,
	Underline = 4,
	Strikeout = 8,
}

/// <summary>
/// Value 2 has no member, so casting 2 gives an unnamed value; Fit starts at 3.
/// </summary>
enum DestinationFit : int {
	None = 0,
	XYZ = 1,
	Fit = 3,
	FitH = 4,
	FitV = 5,
	FitR = 6,
	FitB = 7,
	FitBH = 8,
	FitBV = 9,
}

enum MarkupKind : int {
	Underline = 0,
	Highlight = 1,
	StrikeOut = 2,
	Squiggly = 3,
}

/// <summary>
/// The Category and Description attributes on the enum and on each member are metadata only. Values
/// run from 0 to 25 in steps of one, then jump to 30 for FlashNative, so 26 to 29 are unnamed.
/// </summary>
[Category("Settings")][Description("The module used for read operations.")]
enum ReadModule : int {
	[Category("Settings")][Description("A default set of modules.")]
	Default = 0,
	[Category("Settings")][Description("The SWF vector module.")]
	SwfVector = 1,
	[Category("Settings")][Description("The XPS module.")]
	Xps = 2,
	[Category("Settings")][Description("The XPS module with the XPS printer driver.")]
	XpsAny = 3,
	[Category("Settings")][Description("The OpenOffice.org PDF conversion.")]
	OpenOffice = 4,
	[Category("Settings")][Description("The PDF read module.")]
	Pdf = 5,
	[Category("Settings")][Description("The SVG vector import module.")]
	Svg = 6,
	[Category("Settings")][Description("The EPS vector import module.")]
	Eps = 7,
	[Category("Settings")][Description("The base raster image import module.")]
	BasicImage = 8,
	[Category("Settings")][Description("The tiff import module.")]
	Tiff = 9,
	[Category("Settings")][Description("The quicktime graphics import module.")]
	QuickTimeGraphics = 10,
	[Category("Settings")][Description("The GDI import module.")]
	Gdi = 11,
	[Category("Settings")][Description("The JBIG2 import module.")]
	Jbig2 = 12,
	[Category("Settings")][Description("The Photoshop import module.")]
	Photoshop = 13,
	[Category("Settings")][Description("The adobe digital native import module.")]
	DigitalNative = 14,
	[Category("Settings")][Description("The image magic import module.")]
	ImageMagick = 15,
	[Category("Settings")][Description("The quick time movie import module.")]
	QuickTimeMovie = 16,
	[Category("Settings")][Description("The basic text import module.")]
	Text = 17,
	[Category("Settings")][Description("The windows imaging component.")]
	Wic = 18,
	[Category("Settings")][Description("FlashPIX import module.")]
	FlashPix = 19,
	[Category("Settings")][Description("Microsoft Office import module.")]
	MSOffice = 20,
	[Category("Settings")][Description("WordGlue import module.")]
	WordGlue = 21,
	[Category("Settings")][Description("Rich Text Format (RTF) import module.")]
	RichTextFormat = 22,
	[Category("Settings")][Description("JPEG 2000 (JP2 / JPX) import module.")]
	Jpeg2000 = 23,
	[Category("Settings")][Description("EMF and WMF vector import module.")]
	EmfVector = 24,
	[Category("Settings")][Description("Google WebP import module.")]
	WebP = 25,
	[Category("Settings")][Description("The native Flash module for SWF data. You should prefer the SwfVector module over this one.")]
	FlashNative = 30,
}

/// <summary>
/// Stored in a byte; the modes take 0 to 15 in order, and Max is 16, one past Luminosity.
/// </summary>
enum BlendMode : byte {
	Normal = 0,
	Multiply = 1,
	Screen = 2,
	Overlay = 3,
	Darken = 4,
	Lighten = 5,
	ColorDodge = 6,
	ColorBurn = 7,
	HardLight = 8,
	SoftLight = 9,
	Difference = 10,
	Exclusion = 11,
	Hue = 12,
	Saturation = 13,
	Color = 14,
	Luminosity = 15,
	Max = 16,
}
