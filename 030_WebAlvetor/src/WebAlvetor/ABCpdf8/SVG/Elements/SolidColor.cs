/*
 * Represents an SVG solid-color element by reading its solid-color and solid-opacity attributes
 * into a ReparsedStyles instance that Color and Opacity read back. Read parses the attributes
 * during construction. ReparseStyleInternal recomputes them against inherited attributes and
 * copies the previous values for any attribute that RefindAttribute does not find.
 */
using WebAlvetor.ABCpdf8.SVG.Attributes;
using WebAlvetor.ABCpdf8.SVG.Effects;

namespace WebAlvetor.ABCpdf8.SVG.Elements
{
	internal sealed class SolidColor : SVGElement
	{		
		public ColorAttribute Color
		{
			get { return ((ReparsedStyles)mRpStyles).Color; }
		}

		public double Opacity
		{
			get { return ((ReparsedStyles)mRpStyles).Opacity; }
		}


		public SolidColor(SVGElement parent) : base(parent, new ReparsedStyles())
		{
			Read();
		}

		public override void Read()
		{
			base.Read();
			ReparsedStyles rp = (ReparsedStyles)mRpStyles;

			string clr = GetAttribute("solid-color", InheritableAttributes.SolidColor);

            // A missing solid-color falls back to black. A missing solid-opacity leaves Opacity at
            // -1, the value set by the ReparsedStyles constructor.
            if (clr == null) clr = "black";


            rp.Color = new ColorAttribute(this, null, clr, "solid-color");

			string opacity = GetAttribute("solid-opacity", InheritableAttributes.SolidOpacity);
			if (opacity != null)
			{
				rp.Opacity = SVGUtils.ReadOpacityValue(opacity);
			}
		}

		protected override void ReparseStyleInternal(InheritedAttributes inherited, SVGElement.ReparsedStyles oldStyles)
		{
			base.ReparseStyleInternal(inherited, oldStyles);

			ReparsedStyles rp = (ReparsedStyles)mRpStyles;
			ReparsedStyles old = (ReparsedStyles)oldStyles;

			string value;

			// A false result keeps the old value. A true result with a null value resets to the
			// defaults Read uses: black for the color and -1 for the opacity.
			if (!inherited.RefindAttribute("solid-color", InheritableAttributes.SolidColor, out value))
			{
				rp.Color = old.Color;
			}
			else
			{
				rp.Color = new ColorAttribute(this, inherited, value ?? "black", "solid-color");
			}


			if (!inherited.RefindAttribute("solid-opacity", InheritableAttributes.SolidOpacity, out value))
			{
				rp.Opacity = old.Opacity;
			}
			else
			{
                if (value == null) rp.Opacity = -1;
				else rp.Opacity = SVGUtils.ReadOpacityValue(value);
			}
		}

		public override sealed void ToPDF(PDFContent content, SVGParams parameters, AttributesCollection attributes)
		{

		}

		public sealed class ReparsedStyles : SVGElement.ReparsedStyles
		{
			public ColorAttribute Color;
			public double Opacity;

			/// <summary>
			/// -1 marks an opacity that was never given.
			/// </summary>
			public ReparsedStyles()
			{
				Opacity = -1;
			}

			public override SVGElement.ReparsedStyles Create()
			{
				return new ReparsedStyles();
			}
		}
	}
}
