using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ImageGlue9;
namespace WebAlvetor.ImageGlue9 {
	/// <summary>
	/// Defines a selection of colours for an <see cref="ImageBitmap"/> with a limited number of possible colours.
	/// </summary>
	/// <remarks>
	/// A palette is made up of a list of one or more colours which define all the colours you can draw with the current palette.
	/// See <see cref="Image.AdvancedSave"/> for examples of creating and using a custom palette.
	/// </remarks>
	/// <seealso cref="Image.AdvancedSave"/>
	public sealed class ColorPalette:IEquatable<ColorPalette> {
		/// <summary>The colour space used for all entries in this palette.</summary>
		public readonly ColorSpace ColorSpace;
		/// <summary>The number of bits of colour depth indexed by this palette.</summary>
		public readonly int BitDepth;
		/// <summary>A collection of colours indexed by this palette. The number of entries will typically be 2^<see cref="BitDepth"/>.</summary>
		public readonly Color[] Entries;
		/// <summary>
		/// This constructor is used only inside the class. It leaves all the readonly fields at
		/// their defaults.
		/// </summary>
		private ColorPalette() { }
		/// <summary>Creates an optimal palette of the given type and depth.</summary>
		/// <param name="space">The desired colorspace type. Most palettes use <see cref="WebAlvetor.ImageGlue9.ColorSpace.Gray"/> or <see cref="WebAlvetor.ImageGlue9.ColorSpace.RGB"/>.</param>
		/// <param name="bitDepth">The number of bits required to index each colour.</param>
		public ColorPalette(ColorSpace space,int bitDepth) {
			// Depth is limited to 1 through 8 bits, so the table holds between 2 and 256 entries,
			// and the shift on the next line cannot overflow.
			if(bitDepth<=0||bitDepth>8) throw new ArgumentOutOfRangeException(nameof(bitDepth),bitDepth,"BitDepth must be between 1 and 8 bits.");
			ColorSpace=space;
			BitDepth=bitDepth;
			// For example, a depth of 4 gives 1<<4 = 16 entries, and a depth of 8 gives 256
			// entries.
			int count=1<<bitDepth;
			Entries=new Color[count];
			for(int n=0;n<count;n++) {
				// This spreads the entries evenly from 0 to 1 inclusive. For example, with 4
				// entries frac is 0, 1/3, 2/3 and 1. The count==1 test guards the division,
				// although the depth check above always gives at least 2 entries.
				double frac=count==1?0:(n / (double)(count-1));
				switch(space) {
					case ColorSpace.RGB:
						// In RGB the ramp runs from all components at 0 at index 0 to all
						// components at 1 at the last index.
						Entries[n]=Color.FromComponents(frac,frac,frac);
						break;
					case ColorSpace.CMYK:
						// In CMYK the C, M and Y components run the other way, from 1 down to 0,
						// and K stays at 0. This puts index 0 at the same end of the ramp as in
						// RGB.
						Entries[n]=Color.FromComponents(1-frac,1-frac,1-frac,0);
						break;
					case ColorSpace.Gray:
						// In Gray the component rises from 0 at index 0 to 1 at the last
						// index. Colour spaces not listed in this switch leave every entry at its
						// default value.
						Entries[n]=Color.FromComponents(frac);
						break;
				}
			}
		}
		/// <summary>Checks to see if this palette matches a different palette exactly.</summary>
		/// <param name="other">The other palette to compare against.</param>
		/// <returns><c>true</c> if this palette is exactly the same as <paramref name="other"/>.</returns>
		public bool Equals(ColorPalette other) {
			// Equality compares only the entries, in order. Two palettes with different ColorSpace
			// or BitDepth values are still equal when their entries match one for one.
			if(other==null) return false;
			// A length mismatch exits before the loop, so the loop never indexes past the end of
			// either array.
			if(Entries.Length!=other.Entries.Length) return false;
			for(int i=0;i<Entries.Length;i++) {
				if(Entries[i]!=other.Entries[i]) return false;
			}
			return true;
		}
		/// <summary>Checks to see if this palette matches a different palette exactly.</summary>
		/// <param name="obj">The other palette to compare against.</param>
		/// <returns><c>true</c> if this palette is exactly the same as <paramref name="obj"/>.</returns>
		public override bool Equals(object obj) { return Equals(obj as ColorPalette); }
		/// <summary>A hash of the palette that can be used to group multiple palettes.</summary>
		/// <returns>A hash of the palette colours.</returns>
		public override int GetHashCode() {
			// The hash is built only from the entries, in order, which keeps it consistent with
			// Equals. Palettes that Equals treats as the same therefore always hash alike.
			int code=0;
			for(int n=0;n<Entries.Length;n++) {
				HashCodeHelper.CombineHash(ref code,Entries[n].GetHashCode());
			}
			return code;
		}
		/// <summary>Checks if two palettes match exactly.</summary>
		/// <param name="left">The first palette to check.</param>
		/// <param name="right">The second palette to check.</param>
		/// <returns><c>true</c> if the two palettes match exactly.</returns>
		public static bool operator==(ColorPalette left,ColorPalette right) {
			// The operands are cast to object so that this null test does not call this operator
			// again and recurse. Two nulls are equal, and one null with one palette is unequal.
			if(((object)left==null)||((object)right==null)) return object.Equals(left,right);
			// From here on, neither operand is null, so calling the instance Equals cannot throw.
			return left.Equals(right);
		}
		/// <summary>Checks if two palettes do not match.</summary>
		/// <param name="left">The first palette to check.</param>
		/// <param name="right">The second palette to check.</param>
		/// <returns><c>true</c> if the two palettes do not match.</returns>
		public static bool operator!=(ColorPalette left,ColorPalette right) { return !(left==right); }
	}
	/// <summary>
	/// Describes choices available for ColorToPalette operations.
	/// </summary>
	/// <seealso cref="Image.ColorPaletteType"/>
	/// <seealso cref="Image.AdvancedSave(AdvancedSaveOptions,string,Stream)"/>
	/// <seealso cref="AdvancedSaveOptions.ColorPaletteType"/>
	public sealed class ColorPaletteType {
		/// <summary>Default constructor, equivalent to ColorPaletteType(ColorPaletteFamily.Adaptive, 256).</summary>
		public ColorPaletteType() { Definition=ColorPaletteFamily.Adaptive; }
		/// <summary>See <see cref="ColorPaletteType(ColorPaletteFamily,int)"/>.</summary>
		public ColorPaletteType(ColorPaletteFamily inDefinition) { Definition=inDefinition; }
		/// <summary>Constructor.</summary>
		/// <param name="inDefinition">The source for the palette.</param>
		/// <param name="inMaxSize">The maximum number of colours allowed in the palette.</param>
		/// <remarks>A palette definition is used to convert a full-colour image to one with a paletted colour model.
		/// When <see cref="FileName"/> is set it names the palette in place of <paramref name="inDefinition"/>.</remarks>
		public ColorPaletteType(ColorPaletteFamily inDefinition,int inMaxSize) {
			// This constructor takes MaxSize as given, with no range check. The other constructors
			// keep the default of 256.
			Definition=inDefinition;
			MaxSize=inMaxSize;
		}
		/// <summary>Specifies the source for this color palette.</summary>
		public ColorPaletteFamily Definition { get; set; }
		/// <summary>The name of a palette to use in place of <see cref="Definition"/>.</summary>
		public string FileName { get; set; }
		/// <summary>Specify binary data for <see cref="Definition"/> of <see cref="ColorPaletteFamily.FromData"/>.</summary>
		public byte[] Data { get; set; }
		/// <summary>Specify this list of colours be included in the palette, regardless of their frequency of use in the input image. The colours must be RGB.</summary>
		public List<Color> FixedColors { get; set; }
		/// <summary>The maximum number of colours allowed in the palette.</summary>
		public int MaxSize { get; set; } = 256;
		/// <summary>
		/// FileName takes priority over Definition. Only BlackAndWhite has a fixed encoded name;
		/// every other family is encoded by its enum name.
		/// </summary>
		internal string EncodeName() {
			if(FileName!=null) return FileName;
			if(Definition==ColorPaletteFamily.BlackAndWhite) return "[8 BW]";
			return Definition.ToString();
		}
		internal string EncodeSize() {
			// MaxSize is written as plain decimal text.
			return MaxSize.ToString();
		}
		internal IEnumerable<PdfColor> EncodeFixedColors() {
			// A null list and an empty list are treated the same way: neither passes any fixed
			// colours on.
			if(FixedColors==null||FixedColors.Count==0) return null;
			var list=new PdfColor[FixedColors.Count];
			for(int n=0;n<list.Length;n++) {
				var color=FixedColors[n];
				// The first non-RGB colour stops the whole encoding, so no partial list is
				// returned.
				if(color.ColorSpace!=ColorSpace.RGB) throw new ArgumentException("Colours included in palette must be specified as RGB.");
				// Each component is cast to int, which truncates any fractional part rather than
				// rounding it.
				list[n]=PdfColor.FromRgb(color.R, color.G, color.B);
			}
			return list;
		}
		internal string Encode() {
			// The name, size, fixed colours and Data are combined into one description. Data is
			// passed on whether or not Definition is FromData.
			return DescriptionBuilder.Describe(EncodeName(),EncodeSize(),EncodeFixedColors(),Data);
		}
	}
	/// <summary>Describes the complete color profile for an image.</summary>
	[DebuggerDisplay("{ColorSpace}")]
	public sealed class ColorProfile {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly ColorSpaceConverter _cs;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] _profile;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _loadProfile=true;
		private ColorProfile() { }
		internal ColorProfile(ColorSpaceConverter cs) {
			_cs=cs;
		}
		/// <summary>Returns the dominant interpretation of the source data.</summary>
		public ColorSpace ColorSpace { get { return ColorSpaceMapper.ResolveColorSpace(_cs,_cs.ResolveBaseType()); } }
		/// <summary>
		/// A copy of the ICC colour profile of the source image, or null if there is none. This property will only attempt to load the data once; it will return the same data reference as it previous returned if called multiple times.
		/// </summary>
		public byte[] IccData {
			get {
				// The profile is fetched at most once. The flag is cleared even when there is no
				// profile, so a missing profile is remembered as null and later reads return that
				// cached null.
				if(_loadProfile) {
					var profile=_cs.IccProfile;
					if(profile!=null)
					{
						// The first Read call passes no buffer, and its return value is used only
						// to size the buffer.
						var tmp=new byte[profile.Read(null,0,int.MaxValue)];
						// The second Read call fills the buffer sized by the first.
						profile.Read(tmp,0,tmp.Length);
						// The same array is returned on every later read, so any change a caller
						// makes to it is seen by all other callers.
						_profile=tmp;
					}
					_loadProfile=false;
				}
				return _profile;
			}
		}
	}
	/// <summary>
	/// Specifies all the available built-in colors.
	/// </summary>
	public static class Colors {
		/// <summary>Gets a Color that is an alice blue color.</summary>
		public static Color AliceBlue { get { return Color.FromKnownColor(System.Drawing.KnownColor.AliceBlue); } }
		/// <summary>Gets a Color that is an antique white color.</summary>
		public static Color AntiqueWhite { get { return Color.FromKnownColor(System.Drawing.KnownColor.AntiqueWhite); } }
		/// <summary>Gets a Color that is equivalent to the Application Workspace
		/// color of Microsoft Windows.</summary>
		public static Color AppWorkspace { get { return Color.FromKnownColor(System.Drawing.KnownColor.AppWorkspace); } }
		/// <summary>Gets a Color that is an aqua color.</summary>
		public static Color Aqua { get { return Color.FromKnownColor(System.Drawing.KnownColor.Aqua); } }
		/// <summary>Gets a Color that is an aquamarine color. </summary>
		public static Color Aquamarine { get { return Color.FromKnownColor(System.Drawing.KnownColor.Aquamarine); } }
		/// <summary>Gets a Color that is an Azure color. </summary>

		public static Color Azure { get { return Color.FromKnownColor(System.Drawing.KnownColor.Azure); } }
		/// <summary>Gets a Color that is a beige color.</summary>

		public static Color Beige { get { return Color.FromKnownColor(System.Drawing.KnownColor.Beige); } }
		/// <summary>Gets a Color that is a bisque color. </summary>

		public static Color Bisque { get { return Color.FromKnownColor(System.Drawing.KnownColor.Bisque); } }
		/// <summary>Gets a Color that is a black color.</summary>

		public static Color Black { get { return Color.FromKnownColor(System.Drawing.KnownColor.Black); } }
		/// <summary>Gets a Color that is a blanched almond color.</summary>
		public static Color BlanchedAlmond { get { return Color.FromKnownColor(System.Drawing.KnownColor.BlanchedAlmond); } }
		/// <summary>Gets a Color that is a blue color.</summary>
		public static Color Blue { get { return Color.FromKnownColor(System.Drawing.KnownColor.Blue); } }
		/// <summary>Gets a Color that is a blue violet color.</summary>
		public static Color BlueViolet { get { return Color.FromKnownColor(System.Drawing.KnownColor.BlueViolet); } }
		/// <summary>Gets a Color that is a brown color.</summary>
		public static Color Brown { get { return Color.FromKnownColor(System.Drawing.KnownColor.Brown); } }
		/// <summary>Gets a Color that is a burly wood color.</summary>
		public static Color BurlyWood { get { return Color.FromKnownColor(System.Drawing.KnownColor.BurlyWood); } }
		/// <summary>Gets a Color that is a cadet blue color.</summary>
		public static Color CadetBlue { get { return Color.FromKnownColor(System.Drawing.KnownColor.CadetBlue); } }
		/// <summary>Gets a Color that is a chartreuse color.</summary>
		public static Color Chartreuse { get { return Color.FromKnownColor(System.Drawing.KnownColor.Chartreuse); } }
		/// <summary>Gets a Color that is a chocolate color.</summary>
		public static Color Chocolate { get { return Color.FromKnownColor(System.Drawing.KnownColor.Chocolate); } }
		/// <summary>Gets a Color that is equivalent to the Control color of Microsoft Windows.</summary>
		public static Color Control { get { return Color.FromKnownColor(System.Drawing.KnownColor.Control); } }
		/// <summary>Gets a Color that is equivalent to the Control Dark color of Microsoft Windows.</summary>
		public static Color ControlDark { get { return Color.FromKnownColor(System.Drawing.KnownColor.ControlDark); } }
		/// <summary>Gets a Color that is equivalent to the Control Dark Dark color of Microsoft Windows.</summary>
		public static Color ControlDarkDark { get { return Color.FromKnownColor(System.Drawing.KnownColor.ControlDarkDark); } }
		/// <summary>Gets a Color that is equivalent to the Control Light color of Microsoft Windows.</summary>
		public static Color ControlLight { get { return Color.FromKnownColor(System.Drawing.KnownColor.ControlLight); } }
		/// <summary>Gets a Color that is equivalent to the Control Light Light color of Microsoft Windows.</summary>
		public static Color ControlLightLight { get { return Color.FromKnownColor(System.Drawing.KnownColor.ControlLightLight); } }
		/// <summary>Gets a Color that is equivalent to the Control Text color of Microsoft Windows.</summary>
		public static Color ControlText { get { return Color.FromKnownColor(System.Drawing.KnownColor.ControlText); } }
		/// <summary>Gets a Color that is a coral color.</summary>
		public static Color Coral { get { return Color.FromKnownColor(System.Drawing.KnownColor.Coral); } }
		/// <summary>Gets a Color that is a cornflower blue color.</summary>
		public static Color CornflowerBlue { get { return Color.FromKnownColor(System.Drawing.KnownColor.CornflowerBlue); } }
		/// <summary>Gets a Color that is a cornsilk color.</summary>
		public static Color Cornsilk { get { return Color.FromKnownColor(System.Drawing.KnownColor.Cornsilk); } }
		/// <summary>Gets a Color that is a crimson color.</summary>
		public static Color Crimson { get { return Color.FromKnownColor(System.Drawing.KnownColor.Crimson); } }
		/// <summary>Gets a Color that is a cyan color.</summary>
		public static Color Cyan { get { return Color.FromKnownColor(System.Drawing.KnownColor.Cyan); } }
		/// <summary>Gets a Color that is a dark blue color.</summary>
		public static Color DarkBlue { get { return Color.FromKnownColor(System.Drawing.KnownColor.DarkBlue); } }
		/// <summary>Gets a Color that is a dark cyan color.</summary>
		public static Color DarkCyan { get { return Color.FromKnownColor(System.Drawing.KnownColor.DarkCyan); } }
		/// <summary>Gets a Color that is a dark goldenrod color.</summary>
		public static Color DarkGoldenrod { get { return Color.FromKnownColor(System.Drawing.KnownColor.DarkGoldenrod); } }
		/// <summary>Gets a Color that is a dark gray color.</summary>
		public static Color DarkGray { get { return Color.FromKnownColor(System.Drawing.KnownColor.DarkGray); } }
		/// <summary>Gets a Color that is a dark green color.</summary>
		public static Color DarkGreen { get { return Color.FromKnownColor(System.Drawing.KnownColor.DarkGreen); } }
		/// <summary>Gets a Color that is a dark khaki color.</summary>
		public static Color DarkKhaki { get { return Color.FromKnownColor(System.Drawing.KnownColor.DarkKhaki); } }
		/// <summary>Gets a Color that is a dark magenta color.</summary>
		public static Color DarkMagenta { get { return Color.FromKnownColor(System.Drawing.KnownColor.DarkMagenta); } }
		/// <summary>Gets a Color that is a dark olive green color.</summary>
		public static Color DarkOliveGreen { get { return Color.FromKnownColor(System.Drawing.KnownColor.DarkOliveGreen); } }
		/// <summary>Gets a Color that is a dark orange color.</summary>
		public static Color DarkOrange { get { return Color.FromKnownColor(System.Drawing.KnownColor.DarkOrange); } }
		/// <summary>Gets a Color that is a dark orchid color.</summary>
		public static Color DarkOrchid { get { return Color.FromKnownColor(System.Drawing.KnownColor.DarkOrchid); } }
		/// <summary>Gets a Color that is a dark red color.</summary>
		public static Color DarkRed { get { return Color.FromKnownColor(System.Drawing.KnownColor.DarkRed); } }
		/// <summary>Gets a Color that is a dark salmon color.</summary>
		public static Color DarkSalmon { get { return Color.FromKnownColor(System.Drawing.KnownColor.DarkSalmon); } }
		/// <summary>Gets a Color that is a dark sea green color.</summary>
		public static Color DarkSeaGreen { get { return Color.FromKnownColor(System.Drawing.KnownColor.DarkSeaGreen); } }
		/// <summary>Gets a Color that is a dark slate blue color.</summary>
		public static Color DarkSlateBlue { get { return Color.FromKnownColor(System.Drawing.KnownColor.DarkSlateBlue); } }
		/// <summary>Gets a Color that is a dark slate gray color.</summary>
		public static Color DarkSlateGray { get { return Color.FromKnownColor(System.Drawing.KnownColor.DarkSlateGray); } }
		/// <summary>Gets a Color that is a dark turquoise color.</summary>
		public static Color DarkTurquoise { get { return Color.FromKnownColor(System.Drawing.KnownColor.DarkTurquoise); } }
		/// <summary>Gets a Color that is a dark violet color.</summary>
		public static Color DarkViolet { get { return Color.FromKnownColor(System.Drawing.KnownColor.DarkViolet); } }
		/// <summary>Gets a Color that is a deep pink color.</summary>
		public static Color DeepPink { get { return Color.FromKnownColor(System.Drawing.KnownColor.DeepPink); } }
		/// <summary>Gets a Color that is a deep sky blue color.</summary>
		public static Color DeepSkyBlue { get { return Color.FromKnownColor(System.Drawing.KnownColor.DeepSkyBlue); } }
		/// <summary>Gets a Color that is equivalent to the Desktop color of Microsoft Windows.</summary>
		public static Color Desktop { get { return Color.FromKnownColor(System.Drawing.KnownColor.Desktop); } }
		/// <summary>Gets a Color that is a dim gray color.</summary>
		public static Color DimGray { get { return Color.FromKnownColor(System.Drawing.KnownColor.DimGray); } }
		/// <summary>Gets a Color that is a dodger blue color.</summary>
		public static Color DodgerBlue { get { return Color.FromKnownColor(System.Drawing.KnownColor.DodgerBlue); } }
		/// <summary>Gets a Color that is a firebrick color.</summary>
		public static Color Firebrick { get { return Color.FromKnownColor(System.Drawing.KnownColor.Firebrick); } }
		/// <summary>Gets a Color that is a floral white color.</summary>
		public static Color FloralWhite { get { return Color.FromKnownColor(System.Drawing.KnownColor.FloralWhite); } }
		/// <summary>Gets a Color that is a forest green color.</summary>
		public static Color ForestGreen { get { return Color.FromKnownColor(System.Drawing.KnownColor.ForestGreen); } }
		/// <summary>Gets a Color that is a fuchsia color.</summary>
		public static Color Fuchsia { get { return Color.FromKnownColor(System.Drawing.KnownColor.Fuchsia); } }
		/// <summary>Gets a Color that is a gainsboro color.</summary>
		public static Color Gainsboro { get { return Color.FromKnownColor(System.Drawing.KnownColor.Gainsboro); } }
		/// <summary>Gets a Color that is a ghost white color.</summary>
		public static Color GhostWhite { get { return Color.FromKnownColor(System.Drawing.KnownColor.GhostWhite); } }
		/// <summary>Gets a Color that is a gold color.</summary>
		public static Color Gold { get { return Color.FromKnownColor(System.Drawing.KnownColor.Gold); } }
		/// <summary>Gets a Color that is a goldenrod color.</summary>
		public static Color Goldenrod { get { return Color.FromKnownColor(System.Drawing.KnownColor.Goldenrod); } }
		/// <summary>Gets a Color that is a gray color.</summary>
		public static Color Gray { get { return Color.FromKnownColor(System.Drawing.KnownColor.Gray); } }
		/// <summary>Gets a Color that is equivalent to the Gray Text color of Microsoft Windows.</summary>
		public static Color GrayText { get { return Color.FromKnownColor(System.Drawing.KnownColor.GrayText); } }
		/// <summary>Gets a Color that is a green color.</summary>
		public static Color Green { get { return Color.FromKnownColor(System.Drawing.KnownColor.Green); } }
		/// <summary>Gets a Color that is a green yellow color.</summary>
		public static Color GreenYellow { get { return Color.FromKnownColor(System.Drawing.KnownColor.GreenYellow); } }
		/// <summary>Gets a Color that is equivalent to the Highlight color of Microsoft Windows.</summary>
		public static Color Highlight { get { return Color.FromKnownColor(System.Drawing.KnownColor.Highlight); } }
		/// <summary>Gets a Color that is equivalent to the Highlight Text color of Microsoft Windows.</summary>
		public static Color HighlightText { get { return Color.FromKnownColor(System.Drawing.KnownColor.HighlightText); } }
		/// <summary>Gets a Color that is a honeydew color.</summary>
		public static Color Honeydew { get { return Color.FromKnownColor(System.Drawing.KnownColor.Honeydew); } }
		/// <summary>Gets a Color that is a hot pink color.</summary>
		public static Color HotPink { get { return Color.FromKnownColor(System.Drawing.KnownColor.HotPink); } }
		/// <summary>Gets a Color that is equivalent to the Hot Track color of Microsoft Windows.</summary>
		public static Color HotTrack { get { return Color.FromKnownColor(System.Drawing.KnownColor.HotTrack); } }
		/// <summary>Gets a Color that is equivalent to the Inactive Border color of Microsoft Windows.</summary>
		public static Color InactiveBorder { get { return Color.FromKnownColor(System.Drawing.KnownColor.InactiveBorder); } }
		/// <summary>Gets a Color that is equivalent to the Inactive Caption color of Microsoft Windows.</summary>
		public static Color InactiveCaption { get { return Color.FromKnownColor(System.Drawing.KnownColor.InactiveCaption); } }
		/// <summary>Gets a Color that is equivalent to the Inactive Caption Text color of Microsoft Windows.</summary>
		public static Color InactiveCaptionText { get { return Color.FromKnownColor(System.Drawing.KnownColor.InactiveCaptionText); } }
		/// <summary>Gets a Color that is an indian red color.</summary>
		public static Color IndianRed { get { return Color.FromKnownColor(System.Drawing.KnownColor.IndianRed); } }
		/// <summary>Gets a Color that is an indigo color.</summary>
		public static Color Indigo { get { return Color.FromKnownColor(System.Drawing.KnownColor.Indigo); } }
		/// <summary>Gets a Color that is equivalent to the Info color of Microsoft Windows.</summary>
		public static Color Info { get { return Color.FromKnownColor(System.Drawing.KnownColor.Info); } }
		/// <summary>Gets a Color that is equivalent to the Info Text color of Microsoft Windows.</summary>
		public static Color InfoText { get { return Color.FromKnownColor(System.Drawing.KnownColor.InfoText); } }
		/// <summary>Gets a Color that is an ivory color.</summary>
		public static Color Ivory { get { return Color.FromKnownColor(System.Drawing.KnownColor.Ivory); } }
		/// <summary>Gets a Color that is a khaki color.</summary>
		public static Color Khaki { get { return Color.FromKnownColor(System.Drawing.KnownColor.Khaki); } }
		/// <summary>Gets a Color that is a lavender color.</summary>
		public static Color Lavender { get { return Color.FromKnownColor(System.Drawing.KnownColor.Lavender); } }
		/// <summary>Gets a Color that is a lavender blush color.</summary>
		public static Color LavenderBlush { get { return Color.FromKnownColor(System.Drawing.KnownColor.LavenderBlush); } }
		/// <summary>Gets a Color that is a lawn green color.</summary>
		public static Color LawnGreen { get { return Color.FromKnownColor(System.Drawing.KnownColor.LawnGreen); } }
		/// <summary>Gets a Color that is a lemon chiffon color.</summary>
		public static Color LemonChiffon { get { return Color.FromKnownColor(System.Drawing.KnownColor.LemonChiffon); } }
		/// <summary>Gets a Color that is a light blue color.</summary>
		public static Color LightBlue { get { return Color.FromKnownColor(System.Drawing.KnownColor.LightBlue); } }
		/// <summary>Gets a Color that is a light coral color.</summary>
		public static Color LightCoral { get { return Color.FromKnownColor(System.Drawing.KnownColor.LightCoral); } }
		/// <summary>Gets a Color that is a light cyan color.</summary>
		public static Color LightCyan { get { return Color.FromKnownColor(System.Drawing.KnownColor.LightCyan); } }
		/// <summary>Gets a Color that is a light goldenrod yellow color.</summary>
		public static Color LightGoldenrodYellow { get { return Color.FromKnownColor(System.Drawing.KnownColor.LightGoldenrodYellow); } }
		/// <summary>Gets a Color that is a light gray color.</summary>
		public static Color LightGray { get { return Color.FromKnownColor(System.Drawing.KnownColor.LightGray); } }
		/// <summary>Gets a Color that is a light green color.</summary>
		public static Color LightGreen { get { return Color.FromKnownColor(System.Drawing.KnownColor.LightGreen); } }
		/// <summary>Gets a Color that is a light pink color.</summary>
		public static Color LightPink { get { return Color.FromKnownColor(System.Drawing.KnownColor.LightPink); } }
		/// <summary>Gets a Color that is a light salmon color.</summary>
		public static Color LightSalmon { get { return Color.FromKnownColor(System.Drawing.KnownColor.LightSalmon); } }
		/// <summary>Gets a Color that is a light sea green color.</summary>
		public static Color LightSeaGreen { get { return Color.FromKnownColor(System.Drawing.KnownColor.LightSeaGreen); } }
		/// <summary>Gets a Color that is a light sky blue color.</summary>
		public static Color LightSkyBlue { get { return Color.FromKnownColor(System.Drawing.KnownColor.LightSkyBlue); } }
		/// <summary>Gets a Color that is a light slate gray color.</summary>
		public static Color LightSlateGray { get { return Color.FromKnownColor(System.Drawing.KnownColor.LightSlateGray); } }
		/// <summary>Gets a Color that is a light steel blue color.</summary>
		public static Color LightSteelBlue { get { return Color.FromKnownColor(System.Drawing.KnownColor.LightSteelBlue); } }
		/// <summary>Gets a Color that is a light yellow color.</summary>
		public static Color LightYellow { get { return Color.FromKnownColor(System.Drawing.KnownColor.LightYellow); } }
		/// <summary>Gets a Color that is a lime color.</summary>
		public static Color Lime { get { return Color.FromKnownColor(System.Drawing.KnownColor.Lime); } }
		/// <summary>Gets a Color that is a lime green color.</summary>
		public static Color LimeGreen { get { return Color.FromKnownColor(System.Drawing.KnownColor.LimeGreen); } }
		/// <summary>Gets a Color that is a linen color.</summary>
		public static Color Linen { get { return Color.FromKnownColor(System.Drawing.KnownColor.Linen); } }
		/// <summary>Gets a Color that is a magenta color.</summary>
		public static Color Magenta { get { return Color.FromKnownColor(System.Drawing.KnownColor.Magenta); } }
		/// <summary>Gets a Color that is a maroon color.</summary>
		public static Color Maroon { get { return Color.FromKnownColor(System.Drawing.KnownColor.Maroon); } }
		/// <summary>Gets a Color that is a medium aquamarine color.</summary>
		public static Color MediumAquamarine { get { return Color.FromKnownColor(System.Drawing.KnownColor.MediumAquamarine); } }
		/// <summary>Gets a Color that is a medium blue color.</summary>
		public static Color MediumBlue { get { return Color.FromKnownColor(System.Drawing.KnownColor.MediumBlue); } }
		/// <summary>Gets a Color that is a medium orchid color.</summary>
		public static Color MediumOrchid { get { return Color.FromKnownColor(System.Drawing.KnownColor.MediumOrchid); } }
		/// <summary>Gets a Color that is a medium purple color.</summary>
		public static Color MediumPurple { get { return Color.FromKnownColor(System.Drawing.KnownColor.MediumPurple); } }
		/// <summary>Gets a Color that is a medium sea green color.</summary>
		public static Color MediumSeaGreen { get { return Color.FromKnownColor(System.Drawing.KnownColor.MediumSeaGreen); } }
		/// <summary>Gets a Color that is a medium slate blue color.</summary>
		public static Color MediumSlateBlue { get { return Color.FromKnownColor(System.Drawing.KnownColor.MediumSlateBlue); } }
		/// <summary>Gets a Color that is a medium spring green color.</summary>
		public static Color MediumSpringGreen { get { return Color.FromKnownColor(System.Drawing.KnownColor.MediumSpringGreen); } }
		/// <summary>Gets a Color that is a medium turquoise color.</summary>
		public static Color MediumTurquoise { get { return Color.FromKnownColor(System.Drawing.KnownColor.MediumTurquoise); } }
		/// <summary>Gets a Color that is a medium violet red color.</summary>
		public static Color MediumVioletRed { get { return Color.FromKnownColor(System.Drawing.KnownColor.MediumVioletRed); } }
		/// <summary>Gets a Color that is equivalent to the Menu color of Microsoft Windows.</summary>
		public static Color Menu { get { return Color.FromKnownColor(System.Drawing.KnownColor.Menu); } }
		/// <summary>Gets a Color that is equivalent to the Menu Text color of Microsoft Windows.</summary>
		public static Color MenuText { get { return Color.FromKnownColor(System.Drawing.KnownColor.MenuText); } }
		/// <summary>Gets a Color that is a midnight blue color.</summary>
		public static Color MidnightBlue { get { return Color.FromKnownColor(System.Drawing.KnownColor.MidnightBlue); } }
		/// <summary>Gets a Color that is a mint cream color.</summary>
		public static Color MintCream { get { return Color.FromKnownColor(System.Drawing.KnownColor.MintCream); } }
		/// <summary>Gets a Color that is a misty rose color.</summary>
		public static Color MistyRose { get { return Color.FromKnownColor(System.Drawing.KnownColor.MistyRose); } }
		/// <summary>Gets a Color that is a moccasin color.</summary>
		public static Color Moccasin { get { return Color.FromKnownColor(System.Drawing.KnownColor.Moccasin); } }
		/// <summary>Gets a Color that is a navajo white color.</summary>
		public static Color NavajoWhite { get { return Color.FromKnownColor(System.Drawing.KnownColor.NavajoWhite); } }
		/// <summary>Gets a Color that is a navy color.</summary>
		public static Color Navy { get { return Color.FromKnownColor(System.Drawing.KnownColor.Navy); } }
		/// <summary>Gets a Color that is an old lace color.</summary>
		public static Color OldLace { get { return Color.FromKnownColor(System.Drawing.KnownColor.OldLace); } }
		/// <summary>Gets a Color that is an olive color.</summary>
		public static Color Olive { get { return Color.FromKnownColor(System.Drawing.KnownColor.Olive); } }
		/// <summary>Gets a Color that is an olive drab color.</summary>
		public static Color OliveDrab { get { return Color.FromKnownColor(System.Drawing.KnownColor.OliveDrab); } }
		/// <summary>Gets a Color that is an orange color.</summary>
		public static Color Orange { get { return Color.FromKnownColor(System.Drawing.KnownColor.Orange); } }
		/// <summary>Gets a Color that is an orange red color.</summary>
		public static Color OrangeRed { get { return Color.FromKnownColor(System.Drawing.KnownColor.OrangeRed); } }
		/// <summary>Gets a Color that is an orchid color.</summary>
		public static Color Orchid { get { return Color.FromKnownColor(System.Drawing.KnownColor.Orchid); } }
		/// <summary>Gets a Color that is a pale goldenrod color.</summary>
		public static Color PaleGoldenrod { get { return Color.FromKnownColor(System.Drawing.KnownColor.PaleGoldenrod); } }
		/// <summary>Gets a Color that is a pale green color.</summary>
		public static Color PaleGreen { get { return Color.FromKnownColor(System.Drawing.KnownColor.PaleGreen); } }
		/// <summary>Gets a Color that is a pale turquoise color.</summary>
		public static Color PaleTurquoise { get { return Color.FromKnownColor(System.Drawing.KnownColor.PaleTurquoise); } }
		/// <summary>Gets a Color that is a pale violet red color.</summary>
		public static Color PaleVioletRed { get { return Color.FromKnownColor(System.Drawing.KnownColor.PaleVioletRed); } }
		/// <summary>Gets a Color that is a papaya whip color.</summary>
		public static Color PapayaWhip { get { return Color.FromKnownColor(System.Drawing.KnownColor.PapayaWhip); } }
		/// <summary>Gets a Color that is a peach puff color.</summary>
		public static Color PeachPuff { get { return Color.FromKnownColor(System.Drawing.KnownColor.PeachPuff); } }
		/// <summary>Gets a Color that is a peru color.</summary>
		public static Color Peru { get { return Color.FromKnownColor(System.Drawing.KnownColor.Peru); } }
		/// <summary>Gets a Color that is a pink color.</summary>
		public static Color Pink { get { return Color.FromKnownColor(System.Drawing.KnownColor.Pink); } }
		/// <summary>Gets a Color that is a plum color.</summary>
		public static Color Plum { get { return Color.FromKnownColor(System.Drawing.KnownColor.Plum); } }
		/// <summary>Gets a Color that is a powder blue color.</summary>
		public static Color PowderBlue { get { return Color.FromKnownColor(System.Drawing.KnownColor.PowderBlue); } }
		/// <summary>Gets a Color that is a purple color.</summary>
		public static Color Purple { get { return Color.FromKnownColor(System.Drawing.KnownColor.Purple); } }
		/// <summary>Gets a Color that is a red color.</summary>
		public static Color Red { get { return Color.FromKnownColor(System.Drawing.KnownColor.Red); } }
		/// <summary>Gets a Color that is a rosy brown color.</summary>
		public static Color RosyBrown { get { return Color.FromKnownColor(System.Drawing.KnownColor.RosyBrown); } }
		/// <summary>Gets a Color that is a royal blue color.</summary>
		public static Color RoyalBlue { get { return Color.FromKnownColor(System.Drawing.KnownColor.RoyalBlue); } }
		/// <summary>Gets a Color that is a saddle brown color.</summary>
		public static Color SaddleBrown { get { return Color.FromKnownColor(System.Drawing.KnownColor.SaddleBrown); } }
		/// <summary>Gets a Color that is a salmon color.</summary>
		public static Color Salmon { get { return Color.FromKnownColor(System.Drawing.KnownColor.Salmon); } }
		/// <summary>Gets a Color that is a sandy brown color.</summary>
		public static Color SandyBrown { get { return Color.FromKnownColor(System.Drawing.KnownColor.SandyBrown); } }
		/// <summary>Gets a Color that is equivalent to the Scroll Bar color of Microsoft Windows.</summary>
		public static Color ScrollBar { get { return Color.FromKnownColor(System.Drawing.KnownColor.ScrollBar); } }
		/// <summary>Gets a Color that is a sea green color.</summary>
		public static Color SeaGreen { get { return Color.FromKnownColor(System.Drawing.KnownColor.SeaGreen); } }
		/// <summary>Gets a Color that is a sea shell color.</summary>
		public static Color SeaShell { get { return Color.FromKnownColor(System.Drawing.KnownColor.SeaShell); } }
		/// <summary>Gets a Color that is a sienna color.</summary>
		public static Color Sienna { get { return Color.FromKnownColor(System.Drawing.KnownColor.Sienna); } }
		/// <summary>Gets a Color that is a silver color.</summary>
		public static Color Silver { get { return Color.FromKnownColor(System.Drawing.KnownColor.Silver); } }
		/// <summary>Gets a Color that is a sky blue color.</summary>
		public static Color SkyBlue { get { return Color.FromKnownColor(System.Drawing.KnownColor.SkyBlue); } }
		/// <summary>Gets a Color that is a slate blue color.</summary>
		public static Color SlateBlue { get { return Color.FromKnownColor(System.Drawing.KnownColor.SlateBlue); } }
		/// <summary>Gets a Color that is a slate gray color.</summary>
		public static Color SlateGray { get { return Color.FromKnownColor(System.Drawing.KnownColor.SlateGray); } }
		/// <summary>Gets a Color that is a snow color.</summary>
		public static Color Snow { get { return Color.FromKnownColor(System.Drawing.KnownColor.Snow); } }
		/// <summary>Gets a Color that is a spring green color.</summary>
		public static Color SpringGreen { get { return Color.FromKnownColor(System.Drawing.KnownColor.SpringGreen); } }
		/// <summary>Gets a Color that is a steel blue color.</summary>
		public static Color SteelBlue { get { return Color.FromKnownColor(System.Drawing.KnownColor.SteelBlue); } }
		/// <summary>Gets a Color that is a tan color.</summary>
		public static Color Tan { get { return Color.FromKnownColor(System.Drawing.KnownColor.Tan); } }
		/// <summary>Gets a Color that is a teal color.</summary>
		public static Color Teal { get { return Color.FromKnownColor(System.Drawing.KnownColor.Teal); } }
		/// <summary>Gets a Color that is a thistle color.</summary>
		public static Color Thistle { get { return Color.FromKnownColor(System.Drawing.KnownColor.Thistle); } }
		/// <summary>Gets a Color that is a tomato color.</summary>
		public static Color Tomato { get { return Color.FromKnownColor(System.Drawing.KnownColor.Tomato); } }
		/// <summary>Gets a Color that is a transparent color.</summary>
		public static Color Transparent { get { return Color.FromKnownColor(System.Drawing.KnownColor.Transparent); } }
		/// <summary>Gets a Color that is a turquoise color.</summary>
		public static Color Turquoise { get { return Color.FromKnownColor(System.Drawing.KnownColor.Turquoise); } }
		/// <summary>Gets a Color that is a violet color.</summary>
		public static Color Violet { get { return Color.FromKnownColor(System.Drawing.KnownColor.Violet); } }
		/// <summary>Gets a Color that is a wheat color.</summary>
		public static Color Wheat { get { return Color.FromKnownColor(System.Drawing.KnownColor.Wheat); } }
		/// <summary>Gets a Color that is a white color.</summary>
		public static Color White { get { return Color.FromKnownColor(System.Drawing.KnownColor.White); } }
		/// <summary>Gets a Color that is a white smoke color.</summary>
		public static Color WhiteSmoke { get { return Color.FromKnownColor(System.Drawing.KnownColor.WhiteSmoke); } }
		/// <summary>Gets a Color that is equivalent to the Window color of Microsoft Windows.</summary>
		public static Color Window { get { return Color.FromKnownColor(System.Drawing.KnownColor.Window); } }
		/// <summary>Gets a Color that is equivalent to the Window Frame color of Microsoft Windows.</summary>
		public static Color WindowFrame { get { return Color.FromKnownColor(System.Drawing.KnownColor.WindowFrame); } }
		/// <summary>Gets a Color that is equivalent to the Window Text color of Microsoft Windows.</summary>
		public static Color WindowText { get { return Color.FromKnownColor(System.Drawing.KnownColor.WindowText); } }
		/// <summary>Gets a Color that is a yellow color.</summary>
		public static Color Yellow { get { return Color.FromKnownColor(System.Drawing.KnownColor.Yellow); } }
		/// <summary>Gets a Color that is a yellow green color.</summary>
		public static Color YellowGreen { get { return Color.FromKnownColor(System.Drawing.KnownColor.YellowGreen); } }
	}
	/// <summary>
	/// Defines a custom line cap for a line.
	/// </summary>
	public sealed class CustomLineCap:IDisposable {
		/// <summary>
		/// The wrapper keeps the GraphicsPath objects it was given, and the underlying shape keeps
		/// their inner paths. The two views are held in step only by the constructor and the
		/// FillPath and StrokePath setters.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GraphicsPath _fill,_stroke;

		/// <summary>Creates a custom line cap from a fill path and a stroke path.</summary>
		public CustomLineCap(GraphicsPath fill, GraphicsPath stroke) : this(fill, stroke, LineCap.Flat, 0) {}
		/// <summary>Creates a custom line cap from a fill path, a stroke path and a base cap.</summary>
		public CustomLineCap(GraphicsPath fill, GraphicsPath stroke, LineCap cap) : this(fill, stroke, cap, 0) { }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ArrowShape _cap=new ArrowShape();
		/// <summary>
		/// Both public constructors end up here. A null fill or stroke path leaves the matching
		/// shape unset.
		/// </summary>
		private CustomLineCap(GraphicsPath fill,GraphicsPath stroke,LineCap cap,double inset) {
			_cap=new ArrowShape();
			_fill=fill;
			if(_fill!=null)
            {
				_cap.FillShape=_fill._path;
			}
			_stroke=stroke;
			if(_stroke!=null)
			{
				_cap.StrokeShape=_stroke._path;
			}
			// BaseCap is stored only on this object and is not passed to the underlying shape.
			BaseCap=cap;
			// The inset starts at 0 for both public constructors.
			_cap.SetInset(inset);
		}
		///	<summary>Does nothing.</summary>
		///	<remarks>Permits use with the C# using statement.</remarks>
		public void Dispose() { }
		///	<summary>Sets a value indicating how to align the start or end of the custom cap with the endpoint of a line.</summary>
		public LineCap BaseCap { get; set;}
		///	<summary>Specifies the GraphicsPath for the fill within the custom cap.</summary>
		public GraphicsPath FillPath {
			get { return _fill; }
			set {
				// The wrapper and the shape are updated together. Setting null clears both.
				_fill=value;
				_cap.FillShape=_fill==null?null:_fill._path;
			}
		}
		///	<summary>Specifies the GraphicsPath for the outline of the custom cap.</summary>
		public GraphicsPath StrokePath {
			get { return _stroke; }
			set {
				// Same rule as FillPath: the stroke wrapper and its shape change together, and
				// null clears both.
				_stroke=value;
				_cap.StrokeShape=_stroke==null?null:_stroke._path;
			}
		}
		///	<summary>Gets the amount to scale the end cap relative to the width of the line.
		///	A value of 1 will scale the cap so it's width matches the line width.</summary>
		public double WidthScale {
			// Width scale is stored as the shape's X scale.
			get { return _cap.GetScaleX(); }
			set { _cap.SetScaleX(value); }
		}
		///	<summary>Gets the height to width ratio of the end cap. A value of 1 will maintain the aspect ratio of the cap as specified by the Fill and Stroke paths.</summary>
		public double AspectRatio {
			// Aspect ratio is stored as the shape's Y scale.
			get { return _cap.GetScaleY(); }
			set { _cap.SetScaleY(value); }
		}
		///	<summary>Set the distance between the beginning of the custom end cap and the end of the line.</summary>
		public double BaseInset {
			get { return _cap.GetInset(); }
			set { _cap.SetInset(value); }
		}
		///	<summary>Indicates how to join outline used by the custom end cap.</summary>
		public LineJoin? StrokeJoin {
			// LineJoin and JoinStyle are converted by their underlying numeric value, so the two
			// enums must keep matching values. A null on either side stays null.
			get { return _cap.Placement.HasValue?((LineJoin)_cap.Placement.Value): null; }
			set { _cap.Placement=value.HasValue?((JoinStyle)value.Value): null; }
		}
		///	<summary>Gets or sets the miter limit of the custom line cap.</summary>
		public double? MiterLimit {
			// The value is stored on the shape's Rotation property, and null passes through
			// unchanged.
			get { return _cap.Rotation; }
			set { _cap.Rotation=value; }
		}
	}
}
