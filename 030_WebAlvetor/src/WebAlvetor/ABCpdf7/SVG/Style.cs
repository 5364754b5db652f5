/*
 * Reads an SVG element's fill attributes into a Style and writes them to a PDF content stream as
 * non-stroke colour and alpha. Separately builds the text of a PDF shading pattern dictionary from
 * a gradient. The Style constructor pulls fill-rule, fill and fill-opacity from the element, and
 * SetFillStyle later emits the fill colour and opacity. AddShadingDict turns the gradient's
 * updated stops into one stitching function made of linear sub-functions, one per pair of adjacent
 * stops, with coordinates chosen by gradient kind.
 */
using System;
using System.Text;
using WebAlvetor.ABCpdf7.SVG.Elements;
using System.Drawing;
using System.Drawing.Drawing2D;
using WebAlvetor.ABCpdf7.SVG.Attributes;

namespace WebAlvetor.ABCpdf7.SVG
{
    internal class Style
    {
        protected string mFillRule = null;        
        protected ColorAttribute mFill = null;        
        public string FillRule { get { return mFillRule; } }      
        public ColorAttribute Fill { get { return mFill; } }     
        /// <summary>
        /// Defaults to fully opaque, so SetFillStyle still writes an alpha of 1.0 when the element
        /// has no fill-opacity attribute.
        /// </summary>
        protected double mFillOpacity = 1.0;
        public double FillOpacity { get { return mFillOpacity; } }
        public Style(Elements.Graphics parent)
        {
            mFillRule = parent.GetAttribute("fill-rule");
            string cur_fill = parent.GetAttribute("fill");
            if (cur_fill != null)
                mFill = new ColorAttribute(parent, cur_fill, "fill");           
            string cur_fillOpacity = parent.GetAttribute("fill-opacity");
            if (cur_fillOpacity != null)
                mFillOpacity = SVGUtils.ReadOpacityValue(cur_fillOpacity);           
        }
        /// <summary>
        /// The colour is set only when a fill attribute was read. The alpha is written whenever the
        /// opacity is non-negative, which includes the 1.0 default.
        /// </summary>
        public void SetFillStyle(PDFContent content)
        {
            if (mFill != null)
                content.SetRGBNonStrokeColor(mFill.Red, mFill.Green, mFill.Blue);
            if (mFillOpacity>=0)            
                content.SetNonStrokeAlpha(mFillOpacity);                         
        }
    }


    internal static class PDFContentUtils
    {
        /// <summary>
        /// Only returns the dictionary text. The content object is used here just to format
        /// numbers.
        /// </summary>
        public static string AddShadingDict(PDFContent content, Gradient gradient)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<< ");
            sb.Append("/Type /Pattern\n");
            sb.Append("/PatternType 2\n");
            sb.Append("/Matrix ").Append(WriteMatrix(content, gradient.TransformMatrix)).Append("\n");
            sb.Append("/Shading << ");
            sb.Append("/ColorSpace /DeviceRGB");
                        
            // The stop list drives the Bounds, Encode and Functions arrays below, so their lengths
            // stay consistent with each other.
            System.Collections.ArrayList stops=gradient.GetUpdatedStops();
            if (gradient is LinearGradient)
            {
                LinearGradient lgradient = gradient as LinearGradient;
                sb.Append("/ShadingType 2\n");
                sb.Append("/Coords [").Append(content.Double2String(lgradient.x1)).Append(" ").Append(content.Double2String(lgradient.y1)).Append(" ").Append(content.Double2String(lgradient.x2)).Append(" ").Append(content.Double2String(lgradient.y2)).Append("]\n");                
            }
            else if (gradient is RadialGradient)
            {
                RadialGradient rgradient = gradient as RadialGradient;
                sb.Append("/ShadingType 3\n");
                // Type 3 coordinates are x0 y0 r0 x1 y1 r1: a zero-radius starting circle at the
                // focal point, growing to a circle of radius r around the centre.
                sb.Append("/Coords [").Append(content.Double2String(rgradient.fx)).Append(" ").Append(content.Double2String(rgradient.fy)).Append(" ").Append(content.Double2String(0)).Append(" ").Append(content.Double2String(rgradient.cx)).Append(" ").Append(content.Double2String(rgradient.cy)).Append(" ").Append(content.Double2String(rgradient.r)).Append("]\n");            
            }
                       
            sb.Append("/Function << ");
            sb.Append("/Domain [0 1]\n");
            sb.Append("/FunctionType 3\n");
            
            // Only interior stop offsets become bounds, leaving out the first and last. For
            // example, stops at 0, 0.3 and 1 give Bounds [0.3], which splits the domain for two
            // sub-functions.
            sb.Append("/Bounds [");            
            for (int i = 1; i < stops.Count-1; i++)           
                sb.Append(content.Double2String((stops[i] as GradientStop).Offset)).Append(" ");                            
            sb.Append("]\n");
            
            // Writes one "0 1" pair per sub-function, so each sub-domain is mapped onto its
            // sub-function's full [0 1] input range.
            sb.Append("/Encode [");
            for (int i = 0; i < stops.Count - 1; i++)            
                sb.Append("0 1 ");
            sb.Append("]\n");

            sb.Append("/Functions [\n");
            // Sub-function i blends from the colour of stop i to the colour of stop i+1.
            for (int i = 0; i < stops.Count-1; i++)            
                sb.Append(WriteLinearFunction(content, (stops[i] as GradientStop).Color, (stops[i+1] as GradientStop).Color));
            sb.Append("]\n");
            sb.Append(">>\n");
            sb.Append(">>\n");

            return sb.ToString();
        }

        private static string WriteColor(PDFContent content, ColorAttribute color)
        {
            // Writes the three components in R G B order, matching the DeviceRGB colour space
            // declared in the shading.
            return content.Double2String(color.Red) + " " + content.Double2String(color.Green) + " " + content.Double2String(color.Blue);
        }

        private static string WriteMatrix(PDFContent content, Matrix matrix)
        {
            // A GDI+ Matrix exposes six elements (m11 m12 m21 m22 dx dy), which line up with the a
            // b c d e f order of a PDF matrix.
            float[] cur=matrix.Elements;
            StringBuilder sb = new StringBuilder();
            sb.Append("[ ");
            for (int i = 0; i < cur.Length; i++)            
                 sb.Append(content.Double2String(cur[i])).Append(" ");            
            sb.Append("] ");
            return sb.ToString();
        }        

        /// <summary>
        /// A type 2 function with exponent N 1 interpolates linearly, giving C0 at t=0, C1 at t=1
        /// and the midpoint colour at t=0.5.
        /// </summary>
        private static string WriteLinearFunction(PDFContent content,ColorAttribute color1,ColorAttribute color2)
        {
            StringBuilder sb=new StringBuilder();
            sb.Append("<<");
            sb.Append("/FunctionType 2\n");
            sb.Append("/Domain [0 1]\n");
            sb.Append("/N 1\n");
            sb.Append("/C0 [").Append(WriteColor(content, color1)).Append("]").Append("\n/C1 [").Append(WriteColor(content, color2)).Append("]");
            sb.Append(">>");
            return sb.ToString();
        }          
    }
}
