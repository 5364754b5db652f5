/*
 * Builds WordprocessingML and VML elements for placing absolutely positioned text boxes on a Word
 * page, and computes the style string and stacking value that go with them. Each builder takes an
 * OpenXmlFactory, appends its new elements under the given parent, and returns the element that
 * callers write into next. CreateTextBoxWithTopAlignHack chains CreateTextBox and
 * CreateParagraphTopAlignHack. StandardShapeStyle and StandardZIndex produce the style attribute
 * that CreateTextBox expects.
 */
using System;
using System.Xml;
using System.Globalization;

namespace WebAlvetor.ABCpdf8.Internal.Exporters.Office
{
    static class WordElementBuilder
    {
        /// <summary>
        /// The five placeholders are left, top, width, height and z-index. Positions are measured
        /// in points from the page edges, because both axes are set relative to the page.
        /// </summary>
        const string kStandardShapeStyle = "position:absolute;margin-left:0pt;margin-top:0pt;left:{0}pt;top:{1}pt;width:{2}pt;height:{3}pt;z-index:{4};mso-position-horizontal:absolute;mso-position-horizontal-relative:page;mso-position-vertical:absolute;mso-position-vertical-relative:page";
        /// <summary>
        /// Combined with ZOrderingInterval, this gives each object id its own z-index, spaced 1024
        /// apart.
        /// </summary>
        const int ZOrderingBase = 25160000;
        const int ZOrderingInterval = 1024;
        const string WordNamespace = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        const string VmlNamespace = "urn:schemas-microsoft-com:vml";

        /// <summary>
        /// Nests w:pict, then v:shape with no fill and no stroke, then v:textbox with zero inset,
        /// then w:txbxContent. It returns the innermost w:txbxContent so that callers can append
        /// paragraphs directly.
        /// </summary>
        public static XmlElement CreateTextBox( OpenXmlFactory factory, XmlDocument doc, XmlElement parent, String styleAttr )
        {
            XmlElement w_pict = factory.NewElement(doc, parent, factory.NewParam("w:pict", null, WordNamespace));
            XmlElement v_shape = factory.NewElementWithAttributes(doc, w_pict, factory.NewParam("v:shape", null, VmlNamespace),
                new OpenXmlFactory.XmlParam[]{factory.NewParam( "filled", "f" ),
                                              factory.NewParam( "stroked", "f" ),
                                              factory.NewParam( "style", styleAttr ) });
            XmlElement v_textbox = factory.NewElementWithAttributes(doc, v_shape, factory.NewParam("v:textbox", null, VmlNamespace),
                new OpenXmlFactory.XmlParam[] { factory.NewParam("inset", "0,0,0,0") });
            XmlElement w_textboxContent = factory.NewElement(doc, v_textbox, factory.NewParam("w:txbxContent", null, WordNamespace));

            return w_textboxContent;
        }

        /// <summary>
        /// Unlike CreateTextBox, this returns the first paragraph rather than the content element.
        /// Text added to it follows the one-point spacer run.
        /// </summary>
        public static XmlElement CreateTextBoxWithTopAlignHack(OpenXmlFactory factory, XmlDocument doc, XmlElement parent, String styleAttr)
        {
            XmlElement textBoxContent = CreateTextBox(factory, doc, parent, styleAttr);

            XmlElement w_p = factory.NewElement(doc, textBoxContent, factory.NewParam("w:p", null, WordNamespace));
            CreateParagraphTopAlignHack(factory, doc, w_p);

            return w_p;
        }

        /// <summary>
        /// If proof is false, the run gets w:noProof in its run properties. If proof is true, the
        /// run is left bare.
        /// </summary>
        public static XmlElement CreateTextRun(OpenXmlFactory factory, XmlDocument doc, XmlElement parent, bool proof)
        {
            XmlElement w_r = factory.NewElement(doc, parent, factory.NewParam("w:r", null, WordNamespace));
            if( !proof )
            {
                XmlElement w_rPr = factory.NewElement(doc, w_r, factory.NewParam("w:rPr", null, WordNamespace));
                factory.NewElement(doc, w_rPr, factory.NewParam("w:noProof", null, WordNamespace));
            }
            return w_r;
        }

        /// <summary>
        /// Invariant formatting keeps the decimal separator a dot in every culture. For example,
        /// 12.5 gives "left:12.5pt", never "left:12,5pt".
        /// </summary>
        public static String StandardShapeStyle( double left, double top, double width, double height, int zindex )
        {
            return String.Format( NumberFormatInfo.InvariantInfo, kStandardShapeStyle, left, top, width, height, zindex );
        }

        /// <summary>
        /// Example: id 3 gives -25160000 + 3072 = -25156928. Higher ids stack higher. Ids up to
        /// 24570 give negative values, and id 24571 gives 704.
        /// </summary>
        public static int StandardZIndex( UInt32 objectId )
        {
            return -ZOrderingBase + ((int)objectId * ZOrderingInterval);
        }

        public static XmlElement CreateParagraphTopAlignHack(OpenXmlFactory factory, XmlDocument doc, XmlElement parent)
        {
            #region we need to add the following
            //<w:r>
            //    <w:rPr>
            //        <w:sz w:val="2" />
            //        <w:szCs w:val="2" />
            //    </w:rPr>
            //    <w:t xml:space="preserve"> </w:t>
            //</w:r>
            #endregion

            XmlElement w_r = factory.NewElement(doc, parent, factory.NewParam("w:r", null, WordNamespace));
            XmlElement w_rPr = factory.NewElement(doc, w_r, factory.NewParam("w:rPr", null, WordNamespace));
            // w:sz is measured in half-points, so a value of 2 makes the spacer run one point
            // high. w:szCs applies the same size to complex-script text.
            XmlElement w_sz = factory.NewElementWithAttributes(doc, w_rPr, factory.NewParam("w:sz", null, WordNamespace),
                new OpenXmlFactory.XmlParam[] { factory.NewParam("w:val", "2", WordNamespace) });
            XmlElement w_szCs = factory.NewElementWithAttributes(doc, w_rPr, factory.NewParam("w:szCs", null, WordNamespace),
                new OpenXmlFactory.XmlParam[] { factory.NewParam("w:val", "2", WordNamespace) });
            // Without xml:space="preserve", the single-space text could be dropped as whitespace.
            XmlElement w_t = factory.NewElementWithAttributes(doc, w_r, factory.NewParam("w:t", null, WordNamespace),
                new OpenXmlFactory.XmlParam[] { factory.NewParam("xml:space", "preserve") });
            w_t.InnerText = " ";

            return w_r;
        }
    }
}
