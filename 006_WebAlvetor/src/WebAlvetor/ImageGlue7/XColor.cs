/*
 * Wraps a PdfColor and exposes its components on a 0 to 255 scale, while the PdfColor holds them
 * divided by 255. A color can be built from components, a System.Drawing color or another XColor,
 * or parsed from text by ToColor, which the String setter also uses. The native color space
 * reported by ColorSpace decides which components the copy constructor reads. The wrapped PdfColor
 * belongs to the instance: the String setter disposes the one it replaces, and Dispose releases it
 * and clears the field.
 */
using System;
using WebAlvetor.ImageGlue.Internal;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;

namespace WebAlvetor.ImageGlue7{
	/// <summary>
	/// The color of an image pixel.
	/// </summary>
	[Category("Component")]
	[Description("The color of an image pixel.")]
	[DebuggerDisplay("{DebugString,nq}")]
	public sealed class XColor : IDisposable{

		/// <summary>
		/// Every instance starts with its own PdfColor; the internal PdfColor constructor replaces
		/// it by taking the caller's object itself, without copying it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal PdfColor mColor = new PdfColor();
		
		/// <summary>
		/// XColor Constructor.
		/// </summary>
		[Category("Operation")]
		[Description("XColor Constructor.")]
		public XColor(){
		}
		/// <summary>
		/// XColor Constructor.
		/// </summary>
		[Category("Operation")]
		[Description("XColor Constructor.")]
		public XColor(System.Drawing.Color inColor){
			Color = inColor;
		}
		/// <summary>
		/// XColor Constructor.
		/// </summary>
		[Category("Operation")]
		[Description("XColor Constructor.")]
		public XColor(XColor inColor){
			// Only gray, RGB and CMYK sources are accepted, and the branch below copies just the
			// components of the source's native space, followed by its alpha.
			if (inColor.ColorSpace != ColorSpaceType.DeviceGray && inColor.ColorSpace != ColorSpaceType.DeviceRGB && inColor.ColorSpace != ColorSpaceType.DeviceCMYK) {
				throw new ArgumentException(ManifestStrings.ResolveString(-42341157));
			}
			if(inColor.ColorSpace == ColorSpaceType.DeviceGray){
				Gray = inColor.Gray;
			} else if(inColor.ColorSpace == ColorSpaceType.DeviceRGB){
				Red = inColor.Red;
				Green = inColor.Green;
				Blue = inColor.Blue;
			} else if(inColor.ColorSpace == ColorSpaceType.DeviceCMYK){
				Cyan = inColor.Cyan;
				Magenta = inColor.Magenta;
				Yellow = inColor.Yellow;
				Black = inColor.Black;
			}
			Alpha = inColor.Alpha;
		}
		internal XColor(PdfColor inColor){
			mColor = inColor;
		}
		/// <summary>
		/// XColor Constructor.
		/// </summary>
		[Category("Operation")]
		[Description("XColor Constructor.")]
		public XColor(double red,double green,double blue){
			// The component constructors set alpha to 255, fully opaque on this scale, while the
			// parameterless constructor leaves alpha as a new PdfColor has it.
			Red = red;
			Green = green;
			Blue = blue;
			Alpha = 255;
		}
		/// <summary>
		/// XColor Constructor.
		/// </summary>
		[Category("Operation")]
		[Description("XColor Constructor.")]
		public XColor(double gray){
			Gray = gray;
			Alpha = 255;
		}
		/// <summary>
		/// XColor Constructor.
		/// </summary>
		[Category("Operation")]
		[Description("XColor Constructor.")]
		public XColor(double cyan,double magenta,double yellow,double black){
			Cyan = cyan;
			Magenta = magenta;
			Yellow = yellow;
			Black = black;
			Alpha = 255;
		}
		
		/// <summary>
		/// The color as a string.
		/// </summary>
		[Category("Settings")]
		[Description("The color as a string.")]
		public string String{
			set {
				// The parsed XColor's PdfColor is taken over, and the old one is disposed only
				// after the swap, so text that fails to parse throws before this color is touched.
				PdfColor toDelete = mColor;
				mColor = ToColor(value).mColor;
				toDelete.Dispose();
			}
		}

		/// <summary>
		/// These setters assign through the component properties, so their values use the same 0 to
		/// 255 scale; the overloads without alpha keep the current alpha.
		/// </summary>
		public void SetGray(double inGray){
			Gray = inGray;
		}
		public void SetGray(double inGray,double inAlpha){
			Gray = inGray;
			Alpha = inAlpha;
		}
		public void SetRGB(double inRed,double inGreen,double inBlue){
			Red = inRed;
			Green = inGreen;
			Blue = inBlue;
		}
		public void SetRGB(double inRed,double inGreen,double inBlue,double inAlpha){
			Red = inRed;
			Green = inGreen;
			Blue = inBlue;
			Alpha = inAlpha;
		}
		public void SetCMYK(double inCyan,double inMagenta,double inYellow,double inBlack){
			Cyan = inCyan;
			Magenta = inMagenta;
			Yellow = inYellow;
			Black = inBlack;
		}
		public void SetCMYK(double inCyan,double inMagenta,double inYellow,double inBlack,double inAlpha){
			Cyan = inCyan;
			Magenta = inMagenta;
			Yellow = inYellow;
			Black = inBlack;
			Alpha = inAlpha;
		}		

		/// <summary>
		/// The color red component.
		/// </summary>
		[Category("Settings")]
		[Description("The color red component.")]	
		public double Red{
			// Each component passes through a factor of 255 in both directions; for example
			// setting Red to 128 stores about 0.502, and reading it back gives 128 up to
			// floating-point rounding.
			get {
				return mColor.GetRgbComponent0() * 255F;
			}
			set {
				mColor.SetRgbComponent0(value / 255F);
			}
		}

		/// <summary>
		/// The color green component.
		/// </summary>
		[Category("Settings")]
		[Description("The color green component.")]	
		public double Green{
			get {
				return mColor.GetRgbComponent1() * 255F;
			}
			set {
				mColor.SetRgbComponent1(value / 255F);
			}
		}

		/// <summary>
		/// The color blue component.
		/// </summary>
		[Category("Settings")]
		[Description("The color blue component.")]
		public double Blue{
			get {
				return mColor.GetRgbComponent2() * 255F;
			}
			set {
				mColor.SetRgbComponent2(value / 255F);
			}
		}

		/// <summary>
		/// The gray intensity of the color.
		/// </summary>
		[Category("Settings")]
		[Description("The gray intensity of the color.")]
		public double Gray{
			get {
				return mColor.GetGrayComponent() * 255F;
			}
			set {
				mColor.SetGrayComponent(value / 255F);
			}
		}

		/// <summary>
		/// The cyan intensity of the color.
		/// </summary>
		[Category("Settings")]
		[Description("The cyan intensity of the color.")]
		public double Cyan{
			get {
				return mColor.GetCmykComponent0() * 255F;
			}
			set {
				mColor.SetCmykComponent0(value / 255F);
			}
		}

		/// <summary>
		/// The magenta intensity of the color.
		/// </summary>
		[Category("Settings")]
		[Description("The magenta intensity of the color.")]
		public double Magenta{
			get {
				return mColor.GetCmykComponent1() * 255F;
			}
			set {
				mColor.SetCmykComponent1(value / 255F);
			}
		}

		/// <summary>
		/// The yellow intensity of the color.
		/// </summary>
		[Category("Settings")]
		[Description("The yellow intensity of the color.")]
		public double Yellow{
			get {
				return mColor.GetCmykComponent2() * 255F;
			}
			set {
				mColor.SetCmykComponent2(value / 255F);
			}
		}

		/// <summary>
		/// The black intensity of the color.
		/// </summary>
		[Category("Settings")]
		[Description("The black intensity of the color.")]
		public double Black{
			get {
				return mColor.GetCmykComponent3() * 255F;
			}
			set {
				mColor.SetCmykComponent3(value / 255F);
			}
		}

		/// <summary>
		/// The alpha opacity.
		/// </summary>
		[Category("Settings")]
		[Description("The alpha opacity.")]
		public double Alpha{
			get {
				return mColor.GetAlphaValue() * 255F;
			}
			set {
				mColor.SetAlphaValue(value / 255F);
			}
		}

		/// <summary>
		/// The native color space for the color.
		/// </summary>
		[Category("Settings")]
		[Description("The native color space for the color.")]
		public ColorSpaceType ColorSpace{
			// Any space other than gray or CMYK is reported as DeviceRGB, and the setter maps any
			// other requested value to DeviceRGB in the same way.
			get {
				if(mColor.ColorSpace == PdfColor.Space.DeviceGray){
					return ColorSpaceType.DeviceGray;
				}
				if(mColor.ColorSpace == PdfColor.Space.DeviceCMYK){
					return ColorSpaceType.DeviceCMYK;
				}
				return ColorSpaceType.DeviceRGB;
			}
			set {
				mColor.ColorSpace = value == ColorSpaceType.DeviceCMYK ? PdfColor.Space.DeviceCMYK : (value == ColorSpaceType.DeviceGray ? PdfColor.Space.DeviceGray : PdfColor.Space.DeviceRGB);
			}
		}
		
		/// <summary>
		/// The standard RGB color representation, 0x00RRGGBB.
		/// </summary>
		[Category("Settings")]
		[Description("The standard RGB color representation, 0x00RRGGBB.")]
		public int RGB{
			// The packed layout is 0x00RRGGBB; for example setting 0x336699 gives red 0x33 (51),
			// green 0x66 (102) and blue 0x99 (153), and the masks drop any bits above the low 24.
			get{
				return mColor.Red << 16 | mColor.Green << 8 | mColor.Blue;
			}
			set{
				mColor.Red = (value & 0xff0000) >> 16;
				mColor.Green = (value & 0xff00) >> 8;
				mColor.Blue = value & 0xff;
			}
		}

		/// <summary>
		/// The System.Drawing Color.
		/// </summary>
		[Category("Settings")]
		[Description("The System.Drawing Color.")]
		public Color Color{
			get{
				return mColor.SystemColor;
			}
			set{
				mColor.SystemColor = value;
			}
		}

		/// <summary>
		/// Recycles the XColor object.
		/// </summary>
		[Category("Operation")]
		[Description("Recycles the XColor object.")]
		public void Dispose() {
			// After Dispose the field is null, so a second call does nothing, but any other member
			// that reaches mColor would then fail.
			if(mColor != null){
				mColor.Dispose();
				mColor = null;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal PdfColor RealColor{
			get {return mColor;}
		}

		internal static XColor ToColor(string inText){
			return ToColor(inText,ValueParser2.Separators);
		}

		internal static XColor ToColor(string inText,params char[] sep){
			// A known color name is tried first; an unknown name yields a color whose ToArgb is 0,
			// so the text is then parsed as a list of numbers.
			System.Drawing.Color t = System.Drawing.Color.FromName(inText);
			if(t.ToArgb() != 0){
				return new XColor(t);
			}
			double[] color = ValueParser2.ParseDoubles(inText,sep);
			// The count of values picks the layout: 2 is gray and alpha, 3 is opaque RGB, 4 is RGB
			// with alpha and 5 is CMYK with alpha, and any other count throws; for example the
			// values 255, 0 and 0 give red 255, green 0, blue 0 and alpha 255.
			if(color.Length < 2 || color.Length > 5){
				throw IGException.Create(string.Format(ManifestStrings.ResolveString(-42340946),inText));
			}
			XColor ret = new XColor();
			if(color.Length == 2){
				ret.Gray = color[0];
				ret.Alpha = color[1];
			} else if(color.Length == 3){
				ret.Red = color[0];
				ret.Green = color[1];	
				ret.Blue = color[2];
				ret.Alpha = 255F;
			} else if(color.Length == 4){
				ret.Red = color[0];
				ret.Green = color[1];
				ret.Blue = color[2];
				ret.Alpha = color[3];
			} else if(color.Length == 5){
				ret.Cyan = color[0];
				ret.Magenta = color[1];
				ret.Yellow = color[2];
				ret.Black = color[3];
				ret.Alpha = color[4];
			}
			return ret;
		}
			
	}
}
