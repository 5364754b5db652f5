/*
 * Represents an SVG a element. It keeps the xlink:href value and collects its children through the
 * document's content parser; rendering draws each child in order with the same content and
 * parameters, and no link is emitted.
 */
namespace WebAlvetor.ABCpdf7.SVG.Elements
{
    class Link : SVGElement
    {
        protected string mXLink;

        public string XLink
        {
            get { return mXLink; }
        }

        protected System.Collections.ArrayList mElements = new System.Collections.ArrayList();
        public Link(object parent) : base(parent)
        {
            mElementType = "a";
            Read();
        }

        public override void Read()
        {
            mXLink = mReader.GetAttribute("xlink:href");
            mDoc.ParseContent("a", this, mElements);
        }

        public override void ToPDF(PDFContent content, SVGParams p)
        {
			for (int n=0;n<mElements.Count;n++)
			{
				SVGElement el = mElements[n] as SVGElement;
				el.ToPDF(content,p);
			}

        }
    }
}
