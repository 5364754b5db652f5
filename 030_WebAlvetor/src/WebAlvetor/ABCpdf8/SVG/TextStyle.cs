/*
 * Resolves the SVG text properties into plain fields for drawing text: family, size, weight,
 * style, anchor, per-glyph rotation, stroke outline color and decoration. The Graphics constructor
 * reads them through ParseStyle. The other constructor only sets the three defaults and expects
 * ReparseStyle to fill the rest. ReparseStyle copies a property from a previous TextStyle when
 * RefindAttribute reports it was not found again. Keyword font sizes map to fixed point sizes
 * before conversion to pixels, and weights are clamped to the range 100 to 900.
 */
using WebAlvetor.ABCpdf8.SVG.Attributes;
using WebAlvetor.ABCpdf8.SVG.Elements;

namespace WebAlvetor.ABCpdf8.SVG
{
    // See http://www.w3.org/TR/SVG11/text.html

    internal sealed class TextStyle
    {
        /// <summary>
        /// An empty family is only a placeholder: a missing font-family is replaced with the
        /// document's DefaultFont option in both parse paths.
        /// </summary>
        private const string DefaultFontFamily = "";
        private const int DefaultFontWeight = 400;
        /// <summary>
        /// This size is already in pixels and is used as is; it is not passed through
        /// LengthAttribute.
        /// </summary>
        private const double DefaultFontSize = 10.0;

        public string FontFamily;
        public string FontStyle;
        public string FontVariant;
        public int FontWeight;
        public string TextAnchor;
        public double FontSize;
        public double[] Rotate;
        public bool Underline;
        public bool Strike;
        public string OutlineColor;

        public TextStyle(Graphics parent)
        {
            FontFamily = DefaultFontFamily;
            FontWeight = DefaultFontWeight;
            FontSize = DefaultFontSize;
            ParseStyle(parent);
        }

        /// <summary>
        /// The attributes argument is not read here. Every field other than the three defaults
        /// stays null, false or zero until ReparseStyle runs.
        /// </summary>
        public TextStyle(InheritableAttributes attributes)
        {
            FontFamily = DefaultFontFamily;
            FontWeight = DefaultFontWeight;
            FontSize = DefaultFontSize;
        }

        private static int ParseFontWeight(string fontWeight, Graphics parent, InheritedAttributes inherited)
        {
            int fontWeightNumber;
            if (fontWeight == "normal")
                fontWeightNumber = DefaultFontWeight;
            else if (fontWeight == "bold")
                fontWeightNumber = 700;
            else if (fontWeight == "lighter" || fontWeight == "bolder")
            {
                int numCreepSteps = 0;
                int startIndex = 0;
                // Each "lighter" or "bolder" moves the weight by 100, and the next font-weight is
                // looked up further up the chain, starting before startIndex. For example,
                // "bolder" over an ancestor's "bold" gives 700 + 100 = 800. "lighter" over
                // "lighter" over nothing gives 400 - 200 = 200.
                while (fontWeight == "lighter" || fontWeight == "bolder")
                {
                    if (fontWeight == "lighter")
                        --numCreepSteps;
                    else
                        ++numCreepSteps;
                    fontWeight = inherited == null ? parent.GetAttribute("font-weight", startIndex - 1, ref startIndex) : inherited.FindAttribute("font-weight", startIndex - 1, ref startIndex);
                }
                // By now fontWeight holds an absolute value or null (meaning the default), so this
                // recursion cannot loop again;
                // the step offset is added before clamping, so a result like 1000 becomes 900.
                fontWeightNumber = fontWeight == null ? DefaultFontWeight : ParseFontWeight(fontWeight, parent, inherited);
                fontWeightNumber += numCreepSteps * 100;
            }
            else
                fontWeightNumber = int.Parse(fontWeight, System.Globalization.NumberFormatInfo.InvariantInfo);

            // The clamp turns 50 into 100 and 950 into 900. Values in between are kept as they
            // are, so 450 stays 450.
            if (fontWeightNumber <= 100)
                return 100;
            return fontWeightNumber >= 900 ? 900 : fontWeightNumber;
        }

        private void ParseStyle(Graphics parent)
        {
            string fontFamily = parent.GetAttribute("font-family", InheritableAttributes.FontFamily);
            if (fontFamily != null)
                FontFamily = fontFamily;
            else
                FontFamily = parent.SVGDoc.SVGOptions.DefaultFont;

            string fontSize = parent.GetAttribute("font-size", InheritableAttributes.FontSize);
            if (fontSize != null)
            {
                LengthAttribute sourceLengthValue;
                // The keywords step by a factor of 1.2 around 12pt for medium: large is 12 * 1.2
                // and small is 12 / 1.2. Any other text, such as "16px", is parsed as a length.
                switch (fontSize)
                {
                    case "medium":
                        sourceLengthValue = new LengthAttribute(12.0, SvgUnitType.Point);
                        break;
                    case "large":
                        sourceLengthValue = new LengthAttribute(14.4, SvgUnitType.Point);
                        break;
                    case "small":
                        sourceLengthValue = new LengthAttribute(10.0, SvgUnitType.Point);
                        break;
                    case "x-large":
                        sourceLengthValue = new LengthAttribute(17.28, SvgUnitType.Point);
                        break;
                    case "x-small":
                        sourceLengthValue = new LengthAttribute(8.333333333333334, SvgUnitType.Point);
                        break;
                    case "xx-large":
                        sourceLengthValue = new LengthAttribute(20.736, SvgUnitType.Point);
                        break;
                    case "xx-small":
                        sourceLengthValue = new LengthAttribute(6.944444444444445, SvgUnitType.Point);
                        break;
                    default:
                        sourceLengthValue = new LengthAttribute(fontSize);
                        break;
                }
                // If there is no font-size at all, FontSize keeps the 10-pixel default set by the
                // constructor.
                FontSize = sourceLengthValue.ToPixels();
            }

            TextAnchor = parent.GetAttribute("text-anchor", InheritableAttributes.TextAnchor);

            string fontWeight = parent.GetAttribute("font-weight", InheritableAttributes.FontWeight);
            if (fontWeight != null)
                FontWeight = ParseFontWeight(fontWeight, parent, null);

            FontStyle = parent.GetAttribute("font-style", InheritableAttributes.FontStyle);

            string rotate = parent.GetAttribute("rotate", InheritableAttributes.Rotate);
            if (rotate != null)
                Rotate = SVGUtils.ReadDoubleArray(rotate);

            // A stroke that is absent or "none" leaves OutlineColor null, which means the text
            // gets no outline.
            string stroke = parent.GetAttribute("stroke", InheritableAttributes.Stroke);
            if (stroke != null && stroke != "none")
            {
                ColorAttribute colorAttrib = new ColorAttribute(parent, null, stroke, "stroke");
                OutlineColor = colorAttrib.HexString;
            }

            // Only the exact values match, so a combined value such as "underline line-through"
            // sets neither flag.
            string textDecoration = parent.GetAttribute("text-decoration", InheritableAttributes.TextDecoration);
            if (textDecoration == "underline")
                Underline = true;
            if (textDecoration == "line-through")
                Strike = true;
        }

        /// <summary>
        /// For each property, RefindAttribute returns false when the property should be copied from
        /// oldStyles. It returns true when the found value applies, where null means the default.
        /// The inherited argument is always dereferenced. oldStyles is only read for properties
        /// that are not found again.
        /// </summary>
        public void ReparseStyle(Graphics parent, InheritedAttributes inherited, TextStyle oldStyles)
        {
            // font-family
            string fontFamily;
            if (!inherited.RefindAttribute("font-family", InheritableAttributes.FontFamily, out fontFamily))
                FontFamily = oldStyles.FontFamily;
            else
            {
                if (fontFamily != null)
                    FontFamily = fontFamily;
                else
                    FontFamily = parent.SVGDoc.SVGOptions.DefaultFont;
            }

            // font-size
            string fontSize;
            if (!inherited.RefindAttribute("font-size", InheritableAttributes.FontSize, out fontSize))
                FontSize = oldStyles.FontSize;
            else
            {
                // Unlike ParseStyle, a found-but-null size resets to the 10-pixel default rather
                // than keeping a previous value.
                if (fontSize == null)
                    FontSize = DefaultFontSize;
                else
                {
                    LengthAttribute sourceLengthValue;
                    switch (fontSize)
                    {
                        case "medium":
                            sourceLengthValue = new LengthAttribute(12.0, SvgUnitType.Point);
                            break;
                        case "large":
                            sourceLengthValue = new LengthAttribute(14.4, SvgUnitType.Point);
                            break;
                        case "small":
                            sourceLengthValue = new LengthAttribute(10.0, SvgUnitType.Point);
                            break;
                        case "x-large":
                            sourceLengthValue = new LengthAttribute(17.28, SvgUnitType.Point);
                            break;
                        case "x-small":
                            sourceLengthValue = new LengthAttribute(8.333333333333334, SvgUnitType.Point);
                            break;
                        case "xx-large":
                            sourceLengthValue = new LengthAttribute(20.736, SvgUnitType.Point);
                            break;
                        case "xx-small":
                            sourceLengthValue = new LengthAttribute(6.944444444444445, SvgUnitType.Point);
                            break;
                        default:
                            sourceLengthValue = new LengthAttribute(fontSize);
                            break;
                    }
                    FontSize = sourceLengthValue.ToPixels();
                }
            }

            // text-anchor
            string textAnchor;
            if (!inherited.RefindAttribute("text-anchor", InheritableAttributes.TextAnchor, out textAnchor))
                TextAnchor = oldStyles.TextAnchor;
            else
                TextAnchor = textAnchor;

            // font-weight
            string fontWeight;
            if (!inherited.RefindAttribute("font-weight", InheritableAttributes.FontWeight, out fontWeight))
                FontWeight = oldStyles.FontWeight;
            else
            {
                if (fontWeight == null)
                    FontWeight = DefaultFontWeight;
                else
                    FontWeight = ParseFontWeight(fontWeight, parent, inherited);
            }

            // font-style
            string fontStyle;
            if (!inherited.RefindAttribute("font-style", InheritableAttributes.FontStyle, out fontStyle))
                FontStyle = oldStyles.FontStyle;
            else
                FontStyle = fontStyle;

            // rotate
            string rotate;
            if (!inherited.RefindAttribute("rotate", InheritableAttributes.Rotate, out rotate))
                Rotate = oldStyles.Rotate;
            else
            {
                if (rotate == null)
                    Rotate = null;
                else
                    Rotate = SVGUtils.ReadDoubleArray(rotate);
            }

            // stroke (needed for text outlines)
            string stroke;
            if (!inherited.RefindAttribute("stroke", InheritableAttributes.Stroke, out stroke))
            {
                OutlineColor = oldStyles.OutlineColor;
            }
            else if (stroke == null || stroke == "none")
                OutlineColor = null;
            else
            {
                ColorAttribute colorAttrib = new ColorAttribute(parent, inherited, stroke, "stroke");
                OutlineColor = colorAttrib.HexString;
            }

            // text-decoration
            string textDecoration;
            if (!inherited.RefindAttribute("text-decoration", InheritableAttributes.TextDecoration, out textDecoration))
            {
                Underline = oldStyles.Underline;
                Strike = oldStyles.Strike;
            }
            else
            {
                // Both flags are always assigned here, so a value found again, such as "none",
                // clears any decoration set before.
                Underline = textDecoration == "underline";
                Strike = textDecoration == "line-through";
            }
        }
    }
}
