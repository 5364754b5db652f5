/*
 * Defines the numeric enums and constant sets shared by the imaging code: color models, fitting,
 * fonts, lines and caps, rotation, interpolation, palettes, compression, paths, pens and units.
 * The ImageGlue8 namespace repeats the ImageGlue9 set member for member with identical values, so
 * a cast by value between the two always lands on the same-named member. ImageGlue7 adds
 * ColorSpaceType, whose device members reuse the numbers of ColorSpace. Because callers may
 * persist or cast these values as integers, the explicit numbers, not the order in which members
 * are written, are the contract.
 */
using System;
using System.ComponentModel;
namespace WebAlvetor.ImageGlue9 {
	/// <summary>
	/// RGB is 3, Gray 1 and CMYK 4, the same numbers as DeviceRGB, DeviceGray and DeviceCMYK in
	/// ImageGlue7.ColorSpaceType, so casting between the two enums keeps the meaning.
	/// </summary>
	public enum ColorSpace { 
		None = 0, 
		RGB = 3, 
		Gray = 1,
		CMYK = 4, 
	}
    /// <summary>
    /// These are const doubles on a struct rather than enum members, so they can be mixed with
    /// other double values wherever a double is taken. Center is the midpoint 0.5 between Near 0
    /// and Far 1.
    /// </summary>
    public struct StringAlignment{
		public const double Near			= 0;
		public const double Center		= 0.5;
		public const double Far			= 1;
	}
	/// <summary>
	/// Flags enum: Width 1, Height 2 and NoEnlargement 4 can be combined with bitwise OR.
	/// </summary>
	[Flags()]
    public enum FitType{
		None						= 0,
		Width						= 1,
		Height						= 2,
		NoEnlargement				= 4,
		/// <summary>
		/// WidthAndHeight is 1+2 = 3, and the member below is 3+4 = 7. Testing (fit &amp;
		/// FitType.NoEnlargement) != 0 picks out only the 7 case among these named values.
		/// </summary>
		WidthAndHeight				= Width+Height,
		WidthAndHeightNoEnlargement	= Width+Height+NoEnlargement,
	}
	public enum GenericFontFamilies{
		Serif,
		SansSerif,
		Monospace
	}
	/// <summary>
	/// Flags enum with Regular as 0, so Bold | Italic is 3 and a test for Regular must compare the
	/// whole value with 0, not use HasFlag.
	/// </summary>
	[Flags()]
	public enum FontStyle{
		Regular		= 0,
		Bold		= 1,
		Italic		= 2,
		Underline	= 4,
		Strikeout	= 8,
	}
	/// <summary>
	/// The members are written out of numeric order: Bevel is 1 and Round is 2.
	/// </summary>
	public enum LineJoin{
		Miter			= 0,
		Round			= 2,
		Bevel			= 1,
		MiterClipped	= 3,
	};
	public enum SpotFunction {
		SimpleDot,
		InvertedSimpleDot,
		DoubleDot,
		InvertedDoubleDot,
		CosineDot,
		Double,
		InvertedDouble,
		Line,
		LineX,
		LineY,
		Round,
		Ellipse,
		EllipseA,
		InvertedEllipseA,
		EllipseB,
		EllipseC,
		InvertedEllipseC,
		Square,
		Cross,
		Rhomboid,
		Diamond
	};
	public enum WrapMode{
		Tile					= 0,
		TileFlipX				= 1,
		TileFlipY				= 2,
		TileFlipXY				= 3,
		Clamp					= 4
	}
	public enum ColorChannel{
		Alpha			= 0,
		Red			= 1,
		Green			= 2,
		Blue			= 3,
		Cyan			= 4,
		Magenta		= 5,
		Yellow		= 6,
		Black			= 7,
		Gray			= 8,
		Padding		= 9
	}
	public enum FrameDimension{
		Page									= 0,
		Resolution								= 1,
		Time									= 2
	}
	public enum DashStyle{
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot,
		Custom
	};
	public enum DashCap{
		Flat			= 0,
		Round			= 2,
		Triangle		= 3
	};
	public enum FillMode{
		Alternate,
		Winding,
	};
	/// <summary>
	/// Plain caps are 0 to 3, and anchor caps have bit 0x10 set (0x10 to 0x1D).
	/// </summary>
	public enum LineCap{
		Flat				=0,
		Square				=1,
		Round				=2,
		Triangle			=3,
		NoAnchor			=0x10,
		SquareAnchor		=0x11,
		RoundAnchor			=0x12,
		DiamondAnchor		=0x13,
		ArrowAnchor			=0x14,
		/// <summary>
		/// AnchorMask keeps only the high nibble. For example, ArrowAnchor 0x14 &amp; 0xf0 is 0x10
		/// (an anchor), while Round 2 &amp; 0xf0 is 0, and Custom 0xff &amp; 0xf0 is 0xf0.
		/// </summary>
		AnchorMask			=0xf0,
		Custom				=0xff,
		OpenArrowAnchor		=0x15,
		ClosedArrowAnchor	=0x16,
		ButtAnchor			=0x18,
		BigButtAnchor		=0x19,
		ReverseOpenArrowAnchor	=0x1A,
		ReverseClosedArrowAnchor=0x1C,
		SlashAnchor				=0x1D,
	}
	/// <summary>
	/// Only eight numbers exist for sixteen names, because each Y or XY flip equals some other
	/// rotation plus an X flip. For example, a vertical flip equals a 180-degree turn plus a
	/// horizontal flip, so RotateNoneFlipY shares 6 with Rotate180FlipX. Enum.ToString on a
	/// duplicated value may return either name.
	/// </summary>
	public enum RotateFlipType {
		RotateNoneFlipNone=0,
		Rotate90FlipNone=1,
		Rotate180FlipNone=2,
		Rotate270FlipNone=3,
		RotateNoneFlipX=4,
		Rotate90FlipX=5,
		Rotate180FlipX=6,
		Rotate270FlipX=7,
		/// <summary>
		/// From here each member is an alias: Rotate180FlipXY is 0, exactly the identity
		/// RotateNoneFlipNone.
		/// </summary>
		RotateNoneFlipY=6,
		Rotate90FlipY=7,
		Rotate180FlipY=4,
		Rotate270FlipY=5,
		RotateNoneFlipXY=2,
		Rotate90FlipXY=3,
		Rotate180FlipXY=0,
		Rotate270FlipXY=1,
	};
	public enum MatrixOrder {
		Prepend=0,
		Append=1,
	};
	public enum HalftoneType {
		Spot=0,
		ErrorDiffusion=1,
		OrderedDither=2,
		Threshold=3,
	}
	public enum RenderingIntent {
		Perceptual = 0,
		RelativeColorimetric = 1,
		Saturation = 2,
		AbsoluteColorimetric = 3,
	};
	/// <summary>
	/// Invalid is -1, so it cannot collide with Default 0 or with any real mode from 1 to 9.
	/// </summary>
	public enum InterpolationMode {
		Default = 0,
		Invalid = -1,
		Low = 1,
		High = 2,
		Bilinear = 3,
		Bicubic = 4,
		NearestNeighbor = 5,
		HighQualityBilinear = 6,
		HighQualityBicubic = 7,
		Super = 8,
		Lanczos = 0x00000009,
	};
	public enum ColorPaletteFamily {
		Adaptive				= 0,
		WebSafe					= 1,
		Windows					= 2,
		Macintosh				= 3,
		Uniform					= 4,
		Grayscale				= 5,
		BlackAndWhite			= 6,
		Exact					= 7
	};
	public enum CompressionType {
		None=0,
		CcittRle=1,
		CcittFax3=2,
		CcittT4=3,
		CcittFax4=4,
		CcittT6=5,
		Lzw=6,
		PackBits=7,
		Deflate=8,
		AdobeDeflate=9,
		Jpeg=10,
		Next=11,
		Thunderscan=12,
		It8CtPad=13,
		It8Lw=14,
		It8Mp=15,
        It8Bl=16
	};
	public enum ImageLockMode{
		ReadOnly								= 0,
		ReadWrite								= 1,
		WriteOnly								= 2
	}
	public enum CombineMode{
		Replace	= 0,
		Intersect		= 1,
		Union			= 2,
		Xor				= 3,
		Exclude			= 4,
		Complement		= 5
	}
	/// <summary>
	/// The low three bits hold the point type and the higher bits are independent markers, so a
	/// point value mixes both.
	/// </summary>
	[Flags()]
	public enum PathPointType
	{
		Start		= 0,
		Line		= 1,
		Bezier		= 3,
		/// <summary>
		/// Masking with 0x07 recovers the type. For example, 0x83 &amp; 0x07 is 3 (Bezier), while
		/// 0x83 &amp; 0x80 shows that the subpath closes at that point.
		/// </summary>
		PathTypeMask= 0x07,
		DashMode	= 0x10,
		PathMarker	= 0x20,
		CloseSubPath= 0x80
	}
	public enum PenType {
		SolidColor					= 0,
		HatchFill					= 1,
		TextureFill					= 2,
		PathGradient				= 3,
		LinearGradient				= 4
	}
	public enum GraphicsUnit {
		World=0,
		Display=1,
		Pixel=2,
		Point=3,
		Inch=4,
		Document=5,
		Millimeter=6
	}
    public enum LinearGradientMode {
		Horizontal					= 0,
		Vertical					= 1,
		ForwardDiagonal				= 2,
		BackwardDiagonal			= 3,
	}
}
namespace WebAlvetor.ImageGlue8 {
	/// <summary>
	/// Same members and values as the ImageGlue9 enums, kept under their own namespace so code in
	/// either namespace binds to its own types.
	/// </summary>
	public enum ColorSpace { 
		None = 0, 
		RGB = 3, 
		Gray = 1,
		CMYK = 4, 
	}
    public struct StringAlignment{
		public const double Near			= 0;
		public const double Center		= 0.5;
		public const double Far			= 1;
	}
	[Flags()]
    public enum FitType{
		None						= 0,
		Width						= 1,
		Height						= 2,
		NoEnlargement				= 4,
		WidthAndHeight				= Width+Height,
		WidthAndHeightNoEnlargement	= Width+Height+NoEnlargement,
	}
	public enum GenericFontFamilies{
		Serif,
		SansSerif,
		Monospace
	}
	[Flags()]
	public enum FontStyle{
		Regular		= 0,
		Bold		= 1,
		Italic		= 2,
		Underline	= 4,
		Strikeout	= 8,
	}
	public enum LineJoin{
		Miter			= 0,
		Round			= 2,
		Bevel			= 1,
		MiterClipped	= 3,
	};
	public enum SpotFunction {
		SimpleDot,
		InvertedSimpleDot,
		DoubleDot,
		InvertedDoubleDot,
		CosineDot,
		Double,
		InvertedDouble,
		Line,
		LineX,
		LineY,
		Round,
		Ellipse,
		EllipseA,
		InvertedEllipseA,
		EllipseB,
		EllipseC,
		InvertedEllipseC,
		Square,
		Cross,
		Rhomboid,
		Diamond
	};
	public enum WrapMode{
		Tile					= 0,
		TileFlipX				= 1,
		TileFlipY				= 2,
		TileFlipXY				= 3,
		Clamp					= 4
	}
	public enum ColorChannel{
		Alpha			= 0,
		Red			= 1,
		Green			= 2,
		Blue			= 3,
		Cyan			= 4,
		Magenta		= 5,
		Yellow		= 6,
		Black			= 7,
		Gray			= 8,
		Padding		= 9
	}
	public enum FrameDimension{
		Page									= 0,
		Resolution								= 1,
		Time									= 2
	}
	public enum DashStyle{
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot,
		Custom
	};
	public enum DashCap{
		Flat			= 0,
		Round			= 2,
		Triangle		= 3
	};
	public enum FillMode{
		Alternate,
		Winding,
	};
	public enum LineCap{
		Flat				=0,
		Square				=1,
		Round				=2,
		Triangle			=3,
		NoAnchor			=0x10,
		SquareAnchor		=0x11,
		RoundAnchor			=0x12,
		DiamondAnchor		=0x13,
		ArrowAnchor			=0x14,
		AnchorMask			=0xf0,
		Custom				=0xff,
		OpenArrowAnchor		=0x15,
		ClosedArrowAnchor	=0x16,
		ButtAnchor			=0x18,
		BigButtAnchor		=0x19,
		ReverseOpenArrowAnchor	=0x1A,
		ReverseClosedArrowAnchor=0x1C,
		SlashAnchor				=0x1D,
	}
	public enum RotateFlipType {
		RotateNoneFlipNone=0,
		Rotate90FlipNone=1,
		Rotate180FlipNone=2,
		Rotate270FlipNone=3,
		RotateNoneFlipX=4,
		Rotate90FlipX=5,
		Rotate180FlipX=6,
		Rotate270FlipX=7,
		RotateNoneFlipY=6,
		Rotate90FlipY=7,
		Rotate180FlipY=4,
		Rotate270FlipY=5,
		RotateNoneFlipXY=2,
		Rotate90FlipXY=3,
		Rotate180FlipXY=0,
		Rotate270FlipXY=1,
	};
	public enum MatrixOrder {
		Prepend=0,
		Append=1,
	};
	public enum HalftoneType {
		Spot=0,
		ErrorDiffusion=1,
		OrderedDither=2,
		Threshold=3,
	}
	public enum RenderingIntent {
		Perceptual = 0,
		RelativeColorimetric = 1,
		Saturation = 2,
		AbsoluteColorimetric = 3,
	};
	public enum InterpolationMode {
		Default = 0,
		Invalid = -1,
		Low = 1,
		High = 2,
		Bilinear = 3,
		Bicubic = 4,
		NearestNeighbor = 5,
		HighQualityBilinear = 6,
		HighQualityBicubic = 7,
		Super = 8,
		Lanczos = 0x00000009,
	};
	public enum ColorPaletteFamily {
		Adaptive				= 0,
		WebSafe					= 1,
		Windows					= 2,
		Macintosh				= 3,
		Uniform					= 4,
		Grayscale				= 5,
		BlackAndWhite			= 6,
		Exact					= 7
	};
	public enum CompressionType {
		None=0,
		CcittRle=1,
		CcittFax3=2,
		CcittT4=3,
		CcittFax4=4,
		CcittT6=5,
		Lzw=6,
		PackBits=7,
		Deflate=8,
		AdobeDeflate=9,
		Jpeg=10,
		Next=11,
		Thunderscan=12,
		It8CtPad=13,
		It8Lw=14,
		It8Mp=15,
        It8Bl=16
	};
	public enum ImageLockMode{
		ReadOnly								= 0,
		ReadWrite								= 1,
		WriteOnly								= 2
	}
	public enum CombineMode{
		Replace	= 0,
		Intersect		= 1,
		Union			= 2,
		Xor				= 3,
		Exclude			= 4,
		Complement		= 5
	}
	[Flags()]
	public enum PathPointType
	{
		Start		= 0,
		Line		= 1,
		Bezier		= 3,
		PathTypeMask= 0x07,
		DashMode	= 0x10,
		PathMarker	= 0x20,
		CloseSubPath= 0x80
	}
	public enum PenType {
		SolidColor					= 0,
		HatchFill					= 1,
		TextureFill					= 2,
		PathGradient				= 3,
		LinearGradient				= 4
	}
	public enum GraphicsUnit {
		World=0,
		Display=1,
		Pixel=2,
		Point=3,
		Inch=4,
		Document=5,
		Millimeter=6
	}
    public enum LinearGradientMode {
		Horizontal					= 0,
		Vertical					= 1,
		ForwardDiagonal				= 2,
		BackwardDiagonal			= 3,
	}
}
namespace WebAlvetor.ImageGlue7 {
	/// <summary>
	/// DeviceGray, DeviceRGB and DeviceCMYK reuse 1, 3 and 4 from ColorSpace, and the remaining
	/// models continue from 5.
	/// </summary>
	[Category("Settings")]
	[Description("The possible color spaces.")]
	public enum ColorSpaceType { 
		None = 0, 
		DeviceGray = 1,
		DeviceRGB = 3, 
		DeviceCMYK = 4, 
		CalGray = 5, 
		CalRGB = 6,
		ICCBased = 7,
		Lab = 8,
		// The depth-qualified names callers use: 8-bit models are the device ones; 16-bit ones stand apart.
		Gray8 = DeviceGray,
		RGB8 = DeviceRGB,
		CMYK8 = DeviceCMYK,
		/// <summary>
		/// The 16-bit members take 9 and 10 after Lab 8 so they do not alias any device value.
		/// There is no 16-bit CMYK member.
		/// </summary>
		Gray16 = 9,
		RGB16 = 10
	}
}
