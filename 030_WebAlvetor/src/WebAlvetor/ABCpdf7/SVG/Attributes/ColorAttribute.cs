/*
 * Turns an SVG paint or color attribute string into either a referenced gradient, a referenced
 * solid color, or red, green and blue components scaled to the range 0 to 1. The constructor
 * parses the string at once, and that parse needs the owning element's document to resolve url
 * references and inherited values. A url reference that does not resolve to a gradient or solid
 * color falls through to the text after it, which is then parsed as a plain color. Callers check
 * IsGradient and IsSolidColor first and use the numeric components otherwise, and ChangeBrightness
 * can later lighten those components in place.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;

using WebAlvetor.ABCpdf7.SVG.Elements;

namespace WebAlvetor.ABCpdf7.SVG.Attributes
{
	internal class ColorAttribute
	{
		/// <summary>
		/// Components stay at zero until a parse succeeds, so text that matches no form reads as
		/// black.
		/// </summary>
		protected double	mRed = 0;
		protected double	mGreen = 0;
		protected double	mBlue = 0;

		protected Gradient		mGradient;
		protected SolidColor	mSolidColor;
		protected SVGElement	mParent;
		private string			mAttributeName;

		public Gradient Gradient {get {return mGradient;}}
		public bool IsGradient {get {return mGradient != null;}}
		
		public SolidColor SolidColor {get {return mSolidColor;}}
		public bool IsSolidColor {get {return mSolidColor != null;}}

		public double Red {get {return mRed;}}
		public double Green {get {return mGreen;}}
		public double Blue {get {return mBlue;}}

		/// <summary>
		/// Each 0 to 1 component is scaled by 255 and truncated, so 0.5 gives 127.
		/// </summary>
		public Color Color {get {return Color.FromArgb((int) (Red * 255), (int) (Green * 255), (int) (Blue * 255));}}
		public string HexString {get {return String.Format("#{0:X2}{1:X2}{2:X2}", (int) (mRed * 255), (int) (mGreen * 255), (int) (mBlue * 255));}}
		
		public ColorAttribute(SVGElement parent, string s, string attributeName)
		{
			mParent = parent;
			mAttributeName = attributeName;
			Parse(s);
		}

		/// <summary>
		/// Clamps to the closed range 0 to 1, so 1.2 becomes 1 and -0.3 becomes 0.
		/// </summary>
		public double Normalize(double d)
		{
			if (d > 1) return 1;
			else if (d < 0) return 0;

			return d;
		}

		public void Parse(string s)
		{
			s = s.Trim();

			if (s.StartsWith("url(#"))
			{
				int		index = s.IndexOf(")");

				// An index below 5 means no closing parenthesis follows the url( prefix, and the
				// method returns with nothing set.
				if (index < 5) 
					return;
				
				// For "url(#g1) red" this takes "g1", the text between the prefix and the first
				// closing parenthesis.
				string	refName = s.Substring(5, index - 5);
				
				if (mParent != null)
				{
					object	e = mParent.SVGDoc.ReferencedObjects[refName];

					if (e is Gradient)
					{
						mGradient = e as Gradient;
						return;
					}

					if (e is SolidColor)
					{
						mSolidColor = e as SolidColor;
						return;
					}
				}
				
				/* not special - just strip off the url() */
				s = s.Substring(index + 1);
				// Whatever followed the reference, "red" in the example above, becomes the value
				// parsed below.
				s = s.Trim();
			}
			
			if (mParent != null && (s == "currentColor" || s == "inherit"))
			{
				string	inherited = null;
				int		last = 0;
				
				if (s == "currentColor")
				{
					inherited = mParent.GetAttribute("color");
					// The element's color is itself "inherit", so the lookup goes to the
					// document's attribute levels, with last carried through the ref argument.
					while (inherited == "inherit")
						inherited = mParent.SVGDoc.Attributes.FindAttribute("color", last - 1, ref last);
				}
				else if (s == "inherit")
					inherited = mParent.SVGDoc.Attributes.FindAttribute(mAttributeName, last - 1, ref last);
				
				// With no inherited value the components keep whatever they held before.
				if (inherited != null)
					s = inherited;
				else
					return;
			}
			
			if (s.StartsWith("#"))
			{
				/* hex encoded color */

				string		hex = s.Remove(0, 1);

				hex = hex.Trim();

				if (hex.Length == 3)
				{
					/* could be true hex encode (0-F) */
					try
					{
						// Single digits are divided by 15, so "#F80" gives 1, 8/15 and 0.
						mRed = ((double) Int32.Parse("" + hex[0], NumberStyles.HexNumber)) / 15;
						mGreen = ((double) Int32.Parse("" + hex[1], NumberStyles.HexNumber)) / 15;
						mBlue = ((double) Int32.Parse("" + hex[2], NumberStyles.HexNumber)) / 15;
					}
					catch
					{
						throw new Exception("Invalid color attribute value");
					}
				}
				else if (hex.Length == 6)
				{
					try
					{
						mRed = ((double) Int32.Parse("" + hex[0] + hex[1], NumberStyles.HexNumber)) / 255;
						mGreen = ((double) Int32.Parse("" + hex[2] + hex[3], NumberStyles.HexNumber)) / 255;
						mBlue = ((double) Int32.Parse("" + hex[4] + hex[5], NumberStyles.HexNumber)) / 255;
					}
					catch
					{
						return;
					}
				}
			}
			else if (s.StartsWith("rgb("))
			{
				string	rgb = s.Remove(0, 4);

				// A missing closing parenthesis, or a count other than three below, raises an
				// exception instead of leaving black.
				if (rgb[rgb.Length - 1] == ')')
					rgb = rgb.Remove(rgb.Length - 1, 1);
				else
					throw new Exception("Invalid color attribute value");

				String[]	components = rgb.Split(',');

				if (components.Length != 3)
					throw new Exception("Invalid color attribute value");

				double[]	values = new double[3];

				for (int i = 0; i < 3; i++)
				{
					components[i] = components[i].Trim();

					NumberFormatInfo	info = NumberFormatInfo.InvariantInfo;
					int					index = components[i].IndexOf('%');

					if (index != -1)
					{
						components[i] = components[i].Remove(index, 1);
						// Percentages are divided by 100 and plain numbers by 255, then clamped,
						// so "rgb(50%, 0, 300)" gives 0.5, 0 and 1.
						values[i] = Normalize(((double) Double.Parse(components[i], info)) / 100);
					}
					else
					{
						values[i] = Normalize(((double) Double.Parse(components[i], info)) / 255);
					}
				}

				mRed = values[0];
				mGreen = values[1];
				mBlue = values[2];
			}
			else
			{
				s = s.ToLower();

				switch (s)
				{
					case "aqua": {mRed = 0; mGreen = 255; mBlue = 255; break;}
					case "black": {mRed = 0; mGreen = 0; mBlue = 0; break;}
					case "blue": {mRed = 0; mGreen = 0; mBlue = 255; break;}
					case "fuchsia": {mRed = 255; mGreen = 0; mBlue = 255; break;}
					case "gray": {mRed = 128; mGreen = 128; mBlue = 128; break;}
					case "green": {mRed = 0; mGreen = 128; mBlue = 0; break;}
					case "lime": {mRed = 0; mGreen = 255; mBlue = 0; break;}
					case "maroon": {mRed = 128; mGreen = 0; mBlue = 0; break;}
					case "navy": {mRed = 0; mGreen = 0; mBlue = 128; break;}
					case "olive": {mRed = 128; mGreen = 128; mBlue = 0; break;}
					case "purple": {mRed = 128; mGreen = 0; mBlue = 128; break;}
					case "red": {mRed = 255; mGreen = 0; mBlue = 0; break;}
					case "silver": {mRed = 192; mGreen = 192; mBlue = 192; break;}
					case "teal": {mRed = 0; mGreen = 128; mBlue = 128; break;}
					case "white": {mRed = 255; mGreen = 255; mBlue = 255; break;}
					case "yellow": {mRed = 255; mGreen = 255; mBlue = 0; break;}
					default: return; // Assume it's "none"
				}

				// The keyword table holds 0 to 255 values, and this scales them to the 0 to 1
				// range used everywhere else.
				mRed = mRed / 255;
				mGreen = mGreen / 255;
				mBlue = mBlue / 255;
			}
		}


		/// <summary>
		/// Moves each component toward white: scale 1 keeps it, scale 0 gives white, and scale 0.5
		/// turns 0 into 0.5.
		/// </summary>
		public void ChangeBrightness(double scale)
		{
			mRed = Normalize(1 - scale + scale*mRed);
			mGreen = Normalize(1 - scale + scale*mGreen);
			mBlue = Normalize(1 - scale + scale*mBlue);
		}
	}
}
