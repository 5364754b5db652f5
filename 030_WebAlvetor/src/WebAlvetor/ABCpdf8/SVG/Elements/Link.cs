/*
 * Represents an SVG "a" element. It reads its xlink:href target and parses the nested content into
 * its own child list through the document. When drawn, it renders each child in order, with no
 * drawing of its own.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf8.SVG.Elements
{
    internal sealed class Link : SVGElement
    {
        private string mXLink;

        public string XLink
        {
            get { return mXLink; }
        }

        private List<SVGElement> mElements = new List<SVGElement>();

        public Link(SVGElement parent)
            : base(parent, new ReparsedStyles())
        {
            mElementType = "a";
            Read();
        }

        public override void Read()
        {
            mXLink = mReader.GetAttribute("xlink:href");
            mDoc.ParseContent("a", this, mElements);
        }

        public override sealed void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
        {
            // Styles are reparsed only when attributes are supplied, and undone only after all
            // children are drawn, so every child sees the same reparsed state.
            ReparsedStyles reparser = attributes == null ? null : ReparseStyle(attributes);

            for (int n = 0; n < mElements.Count; n++)
            {
                SVGElement element = mElements[n];
                element.ToPDF(content, p, attributes);
            }

            if (reparser != null)
                UndoReparseStyle(reparser);
        }
    }
}
