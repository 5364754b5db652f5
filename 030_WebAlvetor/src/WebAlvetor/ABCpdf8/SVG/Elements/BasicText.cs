/*
 * Turns SVG text chunks into PDF content by building HTML-like font markup for each chunk, adding
 * it to the document and copying out the resulting stream. FormatText sets the fill color and
 * size, then calls GetStyleString, which uses GetRenderingMode and EncodeMarkup. If that add
 * fails, FormatText retries with the default font, then widens mBBox through AdjustBBox and
 * detaches the added object. mLink wraps the markup in an anchor; FindLinkElement must fill it
 * before FormatText runs, or no anchor is written.
 */
using System;
using System.Text;
using WebAlvetor.ABCpdf8.SVG.Elements;
using WebAlvetor.ABCpdf8.SVG.Attributes;
using System.Text.RegularExpressions;
namespace WebAlvetor.ABCpdf8.SVG.Elements
{
    internal abstract class BasicText : Graphics
    {       
       
        protected int mAscender;
        protected string mLink;

        public BasicText(SVGElement parent, ReparsedStyles styles)
            : base(parent, styles)
        {
            
        }
        public BasicText(SVGDoc parent, ReparsedStyles styles)
            : base(parent, styles)
        { }

        /// <summary>
        /// Returns 0 for fill only, 1 for stroke only, 2 for both, and 3 for neither or when the
        /// element is hidden.
        /// </summary>
        protected int GetRenderingMode()
        {
            if (!Visible)
            {
                return 3;
            }
            else
            {
                ReparsedStyles rps = (ReparsedStyles)mRpStyles;
                //StrokeIsValid checks the validity of the final value
                bool fillIsValid = (rps.Fill != null);
                // A stroke counts only if set and its width is unset or positive; e.g. a fill plus
                // a stroke of width 0 gives mode 0.
                bool strokeIsValid = (rps.Stroke != null && (rps.StrokeWidth == null || rps.StrokeWidth.ToPixels() > 0));
               
                //choose rendering mode
                if (fillIsValid && !strokeIsValid)
                {
                    return 0;
                }
                else if (!fillIsValid && strokeIsValid)
                {
                    
                    return 1;
                }
                else if (fillIsValid && strokeIsValid)
                {
                   
                    return 2;
                }
                else if (!fillIsValid && !strokeIsValid)
                {
                    return 3;
                }
                else { return 0; }
            }
        }

        /// <summary>
        /// Writes the optional anchor, the Font tag with its attributes, then the escaped text, and
        /// closes the tags in reverse order.
        /// </summary>
        protected string GetStyleString(TextStyle textStyle, string text)
        {

           StringBuilder sb = new StringBuilder() ;
            if (null != mLink)
            {
                sb.Append("<a href=\"").Append(EncodeMarkup(mLink)).Append("\"> ");
            }

            sb.Append("<Font face =\"").Append(EncodeMarkup(textStyle.FontFamily)).Append("\" ");

            // Any character at U+00FF or above in the family or the text turns on embedding; e.g.
            // "é" (U+00E9) does not, "ÿ" (U+00FF) does.
            if (Regex.IsMatch(textStyle.FontFamily, @"[\u00FF-\uFFFF]") || Regex.IsMatch(text, @"[\u00FF-\uFFFF]"))
            {
                sb.Append("embed=\"true\" language=\"Unicode\" ");
            }

            // Any non-negative mAscender writes ascender=0; a negative one leaves the attribute
            // out.
            if (mAscender >= 0)
            {
                sb.Append("ascender=0 ");
            }

            // Math.Round rounds halves to even, so 12.6 gives 13 and 12.5 gives 12.
            sb.Append("fontsize=").Append((((int)Math.Round(textStyle.FontSize)).ToString())).Append("");

            if (textStyle.FontStyle != null && textStyle.FontStyle != "normal")
            {
                sb.Append(" font-style=\"").Append(EncodeMarkup(textStyle.FontStyle)).Append("\"");
            }
            sb.Append(" rendering-mode=").Append(GetRenderingMode()).Append("");
            // Weight 400 is the default and is left out.
            if (textStyle.FontWeight != 400)
            {
                sb.Append(" font-weight=\"").Append(textStyle.FontWeight).Append("\"");
            }
            sb.Append(" color-stroke='none' color-fill='none'");
            if (textStyle.Underline)
            {
                sb.Append(" underline='true'");
            }
            if (textStyle.Strike)
            {
                sb.Append(" strike='true'");
            }
            sb.Append(">");


            if (textStyle.Rotate == null)
            {
                // Escaping runs first so the ampersand of each added &nbsp; is not escaped again,
                // and runs of spaces are kept.
                sb.Append(EncodeMarkup(text).Replace(" ", "&nbsp;"));
            }
            else
            {
                string output = "";
                double rotate = 0;
                // A new NumberFormatInfo is culture-invariant, so angles always use '.' as the
                // decimal point.
                System.Globalization.NumberFormatInfo nf = new System.Globalization.NumberFormatInfo();
                nf.NumberDecimalDigits = 3;
                // Each character gets its own StyleRun with the angle negated. When the list is
                // shorter than the text, the last angle repeats: "abc" with [10] gives -10 three
                // times, and an empty list gives 0.
                for (int i=0;i<text.Length;i++)
                {
                    if (i < textStyle.Rotate.Length)
                    {
                        rotate = textStyle.Rotate[i];
                    }
                    string ch = EncodeMarkup(text.Substring(i, 1));
                    ch = ch.Replace(" ", "&nbsp;");
                    output = output+"<StyleRun rotate=\"" + (-rotate).ToString(nf) + "\">"+ch+"</StyleRun>";
                }
                sb.Append(output);
            }

            sb.Append("</Font>");
            if (null != mLink)
            { 
                sb.Append("</a>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Ampersands are replaced first so the entities added after them are not escaped twice.
        /// Null passes through, and StringBuilder.Append then adds nothing.
        /// </summary>
        private static string EncodeMarkup(string value)
        {
            if (value == null)
            {
                return null;
            }
            return value.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        }

        /// <summary>
        /// Unions the new rectangle with the current box; a null string leaves the box as it is.
        /// E.g. 0,0,10,10 joined with 5,5,20,20 gives 0,0,20,20.
        /// </summary>
        protected void AdjustBBox(string rectString)
        {
            if (rectString != null)
            {
                XRect rect = new XRect();
                rect.String = rectString;
                if (mBBox != null)
                {
                    if (rect.Left > mBBox.Left)
                    {
                        rect.Left = mBBox.Left;
                    }

                    if (rect.Right < mBBox.Right)
                    {
                        rect.Right = mBBox.Right;
                    }

                    if (rect.Bottom > mBBox.Bottom)
                    {
                        rect.Bottom = mBBox.Bottom;
                    }

                    if (rect.Top < mBBox.Top)
                    {
                        rect.Top = mBBox.Top;
                    }
                }
                mBBox = rect;
            }
        }

        /// <summary>
        /// The color must be set before AddHtml so the text takes it. If both attempts return 0,
        /// nothing is added and the box is unchanged.
        /// </summary>
        protected void FormatText(PDFContent content, TextChunk chunk)
        {
            Doc doc = content.Doc;

            ReparsedStyles rpStyles = (ReparsedStyles)(mRpStyles);
            if (rpStyles.Fill != null)
            {
                doc.Color.Color = rpStyles.Fill.Color;
            }
            else
            {
                doc.Color.String = "black";
            }

            TextStyle tstyle = chunk.TextStyle;
            doc.TextStyle.Size = tstyle.FontSize;



            string html = GetStyleString(tstyle, chunk.Text);

            int theID = doc.AddHtml(html);

            if (theID == 0)
            {
                tstyle.FontFamily = mDoc.SVGOptions.DefaultFont;

                html = GetStyleString(tstyle, chunk.Text);

                theID = doc.AddHtml(html);
            }
            
            
            if (theID > 0)
            {

                string rectA = doc.GetInfo(theID, "Rect");

                AdjustBBox(rectA);

                // The stream is copied into this element's content, then the object is detached
                // from the page.
                string str = doc.GetInfo(theID, "Stream");
                content.AddContent(str);
                doc.SetInfo(doc.Page, "Detach", theID);
            }


        }

        /// <summary>
        /// Walks up the ancestors and keeps the nearest Link's XLink; if none is found, mLink keeps
        /// its previous value.
        /// </summary>
        protected void FindLinkElement()
        {
            for (SVGElement e=Parent;e != null;e = e.Parent)
            {
                if (e is Link)
                {
                    mLink = (e as Link).XLink;
                    break;
                }
            }            
        }



    }
}
