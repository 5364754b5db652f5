/*
 * Converts an SVG file into a single PDF page. ToPDF opens an XML reader, Parse walks to the root
 * svg element while collecting stylesheet instructions, and element constructors such as Defs call
 * ParseContent to build the element tree while that reader is still open. After the reader closes,
 * ToPDF sizes the page from DocRect, flips the y axis with a matrix and renders the root into a
 * PDFContent that is added to the doc. ParseContent and the element constructors share one reader
 * cursor, so each element must leave the reader where the loop expects it.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Xml;
using WebAlvetor.ABCpdf8.SVG;
using WebAlvetor.ABCpdf8.SVG.Elements;

namespace WebAlvetor.ABCpdf8.SVG
{
    internal class SVGDoc
    {
        protected SVGOptions mSVGOptions = new SVGOptions();
        protected string mFileName = "";

        protected SVGXmlReader mReader = null;
        protected XRect mDocRect;
        protected AttributesCollection mAttributes;

        protected SVGRoot mSVGRoot;
        protected Matrix mMatrix;

        /// <summary>
        /// Filled from xml-stylesheet processing instructions in Parse and from style elements in
        /// ParseContent.
        /// </summary>
        internal CSSClassCollection mCSSClasses = new CSSClassCollection();

        public Dictionary<string, SVGElement> ReferencedObjects = new Dictionary<string, SVGElement>();
        
        /// <summary>
        /// The reader is closed once ToPDF finishes parsing, so it is usable only during parsing.
        /// </summary>
        internal SVGXmlReader XmlReader { get { return mReader; } }
        public SVGOptions SVGOptions { get { return mSVGOptions; } }
        public XRect DocRect { get { return mDocRect; } set { mDocRect = value; } }
        public string FileName { get { return mFileName; } }
        public Matrix SVGMatrix { get { return mMatrix; } }
        public AttributesCollection Attributes { get { return mAttributes; } }

        public SVGDoc(string fileName)
        {
            mAttributes = new AttributesCollection(this);
            mFileName = fileName;

        }

        protected void Parse()
        {
            //parse xml declaration
            while (mReader.NodeType != XmlNodeType.Element)
            {
                mReader.Read();
                if (mReader.NodeType == XmlNodeType.ProcessingInstruction && mReader.Name == "xml-stylesheet")
                    mCSSClasses.AddClasses(mReader, mFileName);
            }

            // Prefixed and unprefixed root names are both accepted; any other first element raises
            // an exception.
            if (mReader.LocalName != "svg" && mReader.LocalName != "svg:svg")
                throw new Exception("Invalid file format");

            mSVGRoot = new SVGRoot(this);


        }

        internal void ParseContent(string rootElement, SVGElement curObject, List<SVGElement> elements)
        {
            // MoveToElement returns from any attribute the constructor read back to the element
            // itself, so IsEmptyElement refers to it; an empty element or the end of input leaves
            // elements unchanged.
            mReader.MoveToElement();
            if (mReader.IsEmptyElement || !mReader.Read())
            {
                return;
            }

            while (true)
            {
                if (mReader.NodeType == XmlNodeType.EndElement)
                {
                    // An end tag of another name, such as that of an unknown element entered by
                    // the default case, is read past; the end tag named rootElement, or the end of
                    // input, stops the loop. For <defs><rect/></defs>, the loop reads to rect and
                    // builds it; if the Rect constructor leaves the reader on rect, one more Read
                    // reaches </defs> and the loop stops.
                    if (mReader.LocalName != rootElement && mReader.Read())
                        continue;
                    break;
                }

                SVGElement element = null;

                switch (mReader.LocalName)
                {
                    case "a":
                        element = new Link(curObject);
                        break;
                    case "circle":
                        element = new Circle(curObject);
                        break;
                    case "defs":
                        element = new Defs(curObject);
                        break;
                    case "ellipse":
                        element = new Ellipse(curObject);
                        break;
                    case "g":
                        element = new Group(curObject);
                        break;
                    case "image":
                        element = new Image(curObject);
                        break;
                    case "line":
                        element = new Line(curObject);
                        break;
                    case "linearGradient":
                        element = new LinearGradient(Gradient.GetParentId(mReader, this), curObject);
                        break;
                    case "path":
                        element = new Path(curObject);
                        break;
                    case "pattern":
                        element = new Pattern(curObject);
                        break;
                    case "polygon":
                        element = new Polygon(curObject);
                        break;
                    case "polyline":
                        element = new Polyline(curObject);
                        break;
                    case "radialGradient":
                        element = new RadialGradient(Gradient.GetParentId(mReader, this), curObject);
                        break;
                    case "rect":
                        element = new Rect(curObject);
                        break;
                    case "solidColor":
                        element = new SolidColor(curObject);
                        break;
                    case "style":
                        mCSSClasses.AddClasses(mReader);
                        // No element is made here, so this Read is the only advance past the style
                        // node; the end of input returns at once.
                        if (!mReader.Read()) return;
                        break;
                    case "svg":
                        element = new SVGRoot(curObject);
                        break;
                    case "switch":
                        element = new Switch(curObject);
                        break;
                    case "text":
                        element = Text.New(curObject);
                        break;
                    case "textArea":
                        element = new TextArea(curObject);
                        break;
                    case "use":
                        element = new Use(curObject);
                        break;
                    //no need to process these blocks
                    case "clipPath":
                    case "marker":
                    case "mask":
                    case "symbol":
                        // Skip moves past the whole subtree, including its children, so no Read
                        // follows here. Marker, mask and symbol content is drawn only by reference.
                        mReader.Skip();
                        break;
                    default:
                        // Text, whitespace and unknown elements are stepped into rather than
                        // skipped, so the children of an unknown element are parsed into this same
                        // container.
                        if (!mReader.Read()) return;
                        break;
                }

                if (element != null)
                {
                    // Elements that are not displayed are still built, which consumes their nodes,
                    // but they are left out of the list.
                    if (element.Displayed)
                        elements.Add(element);

                    // This Read moves past the node where the element's constructor left the
                    // reader; the end of input ends the loop.
                    if (!mReader.Read()) break;
                }
            }
        }

        public void ToPDF(Doc doc)
        {
            try
            {
                mReader = SVGXmlReader.Open(mFileName, SVGOptions.XmlNamespaces);
                if (SVGOptions.SkipDTDs)
                {
                    mReader.ValidationType = ValidationType.None;
                    mReader.XmlResolver = new SimpleUrlResolver();
                }

                Parse();
            }
            finally
            {
                // The reader is closed even when parsing throws, so the root check below runs only
                // after a parse that did not throw.
                if (mReader != null)
                    mReader.Close();
            }

            if (mSVGRoot == null)
                throw new Exception("Failed to convert to PDF. SVG root element was not found.");

            // The page takes whatever size DocRect holds after parsing.
            doc.MediaBox.Width = mDocRect.Width;
            doc.MediaBox.Height = mDocRect.Height;
            doc.Page = doc.AddPage();
            doc.Rect.String = "-10000000 10000000 10000000 -10000000";

            var content = new PDFContent(doc);

            // Flips the y axis: a point (x, y) maps to (x + Left, Height - y). With Left 0 and
            // Height 500, the SVG origin lands at (0, 500), the top of the page, and (0, 500)
            // lands at (0, 0).
            mMatrix = new Matrix(1, 0, 0, -1, (float)mDocRect.Left, (float)mDocRect.Height);
            content.Transform(mMatrix);

            SVGParams p = new SVGParams();
            // The bounding box starts from the options' default document rect, not from DocRect.
            p.BBox.Width = SVGOptions.DefaultDocumentRect.Width;
            p.BBox.Height = SVGOptions.DefaultDocumentRect.Height;
            mSVGRoot.ToPDF(content, p, null);
            content.AddToDoc();
        }
    }

    /// <summary>
    /// Helper class for wrapping all SVG related params into a single call.
    /// </summary>
    internal sealed class SVGParams
    {
        /// <summary>
        /// Each SVGParams instance gets its own new XRect.
        /// </summary>
        public XRect BBox = new XRect();
    }
}
