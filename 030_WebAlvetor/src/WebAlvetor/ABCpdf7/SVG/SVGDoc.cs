/*
 * Converts an SVG file into one PDF page. ToPDF opens an SVGXmlReader, and Parse walks to the
 * first element, collecting stylesheet processing instructions into the CSS classes, then builds
 * the SVGRoot. The reader is closed before drawing starts, so all reading must finish inside
 * Parse. ParseContent turns child nodes into SVGElement objects for a given parent. After parsing,
 * ToPDF sizes the page from DocRect, sets up a y-flipping matrix and lets the root element write
 * its content.
 */
using System;
using System.Collections;
using System.Xml;
using WebAlvetor.ABCpdf7.SVG.Elements;
using WebAlvetor.ABCpdf7.SVG.Attributes;

namespace WebAlvetor.ABCpdf7.SVG
{
	internal class SVGDoc
	{
		protected SVGOptions mSVGOptions = new SVGOptions();
		protected SVGXmlReader mReader;
		protected string mFileName = "";
		internal SVGXmlReader XmlReader { get { return mReader; } }
		public SVGOptions SVGOptions { get { return mSVGOptions; } }

		protected XRect mDocRect;
		public XRect DocRect { get { return mDocRect; } set { mDocRect = value; } }
		public string FileName { get { return mFileName; } }

		//links used/declared in this page
		public Hashtable ReferencedObjects = new Hashtable();

		//matrix to transform to/from SVG/PDF coordinates.
		protected System.Drawing.Drawing2D.Matrix mMatrix;
		public System.Drawing.Drawing2D.Matrix SVGMatrix {get { return mMatrix; }}

		/// <summary>
		/// Filled both from xml-stylesheet instructions before the root element and from style
		/// elements met in ParseContent.
		/// </summary>
		internal CSSClassCollection mCSSClasses = new CSSClassCollection();
		protected AttributesCollection mAttributes;
		public AttributesCollection Attributes {get { return mAttributes; }}
		protected SVGRoot mSVGRoot;

		public SVGDoc(string fileName) 
		{
			mAttributes = new AttributesCollection(this);
			mFileName = fileName;
		}

		protected void Parse()
		{
			// Reads first and then tests the node, so stylesheet instructions met on the way are
			// added before the root element is reached.
			while (mReader.NodeType != XmlNodeType.Element)
			{
				mReader.Read();

				if (mReader.NodeType == XmlNodeType.ProcessingInstruction && mReader.Name == "xml-stylesheet")
				{
					mCSSClasses.AddClasses(mReader, mFileName);
				}
			}

			// Only the local name is checked, so a root element from any namespace is accepted.
			if (mReader.LocalName != "svg" && mReader.LocalName != "svg:svg")
				throw new Exception("Invalid file format");

			// The SVGRoot is built while the reader sits on the root element.
			mSVGRoot = new SVGRoot(this);
		}

		internal void ParseContent(string rootElement, object curObject, ArrayList elements)
		{
			// Returns the reader from any attribute to its element, so IsEmptyElement and Read
			// refer to the element itself.
			mReader.MoveToElement();

			if (mReader.IsEmptyElement)
				return;

			// Stops at the end tag named rootElement. End tags with other names are passed over,
			// and elements not listed create nothing, but reading continues into their children,
			// so those children are still handled at this level.
			while (mReader.Read() && !(mReader.LocalName == rootElement && mReader.NodeType == XmlNodeType.EndElement))
			{
				SVGElement svgElement = null;
				// Each new element is built with curObject as its parent and reads its own data
				// from the current reader position.
				if (mReader.NodeType != XmlNodeType.EndElement)
				{
					switch (mReader.LocalName)
					{
						case "a":     svgElement = new Link(curObject); break;
						case "circle":   svgElement = new Circle(curObject); break;
						case "defs":   svgElement = new Defs(curObject); break;
						case "ellipse": svgElement = new Ellipse(curObject); break;
						case "g":     svgElement = new Group(curObject); break;
						case "image": svgElement = new Image(curObject); break;
						case "line":    svgElement = new Line(curObject); break;
						case "linearGradient": svgElement = new LinearGradient(Gradient.GetParentId(mReader, this), curObject); break;
						case "path":    svgElement = new Path(curObject); break;
						case "pattern": svgElement = new Pattern(curObject); break;
						case "polygon": svgElement = new Polygon(curObject); break;
						case "polyline": svgElement = new Polyline(curObject); break;
						case "radialGradient": svgElement = new RadialGradient(Gradient.GetParentId(mReader, this), curObject); break;
						case "rect":    svgElement = new Rect(curObject); break;
						case "solidColor":    svgElement = new SolidColor(curObject); break;
						case "style":
							// Style blocks add CSS classes only and produce no element.
							mCSSClasses.AddClasses(mReader);
							break;
						case "svg":   svgElement = new SVGRoot(curObject); break;
						case "switch":   svgElement = new Switch(curObject); break;
						case "text":  svgElement = new Text(curObject); break;
						case "textArea": svgElement = new TextArea(curObject); break;
						case "use":     svgElement = new Use(curObject); break;

						case "clipPath":
							if (!mReader.IsEmptyElement)
							{
								// Skips the clip path's whole subtree by reading up to its end tag
								// at the same depth, so its children are never turned into
								// elements.
								int clipDepth = mReader.Depth;
								while (mReader.Read() && !(mReader.NodeType == XmlNodeType.EndElement && mReader.Depth == clipDepth)) { }
							}
							svgElement = null;
							break;

						default: break;
					}
					// Elements that are built but not displayed are left out of the list.
					if (svgElement != null && svgElement.Displayed)
					{
						elements.Add(svgElement);
					}
				}
			}
		}

		public System.Drawing.Drawing2D.Matrix GetCurentMatrix()
		{
			System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix(); //identity

			//all the transforms are applicable to the children of the current element
			int index = -1;
			string transform;
			// Each search starts just below the previous match's index, and each transform found
			// is appended. So a transform found later is applied after the ones found before it,
			// and the loop stops at the first null.
			do 
			{
				transform = Attributes.FindAttribute("transform", index - 1, ref index);
				if (transform != null)
				{
					TransformAttribute att = new TransformAttribute(transform);
					matrix.Multiply(att.Matrix, System.Drawing.Drawing2D.MatrixOrder.Append);
				}
			} while (transform != null);

			return matrix;
		}

		public WebAlvetor.ABCpdf7.Doc ToPDF(WebAlvetor.ABCpdf7.Doc doc)
		{
			try
			{
				// Parse must run while the reader is open; the finally block closes it whether or
				// not parsing succeeds.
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
				if (mReader != null)
				{
					mReader.Close();
				}
			}

			if (mSVGRoot != null)
			{
				// When no Doc is given, a new one is created and returned.
				if (doc == null)
					doc = new WebAlvetor.ABCpdf7.Doc();

				doc.MediaBox.Width = mDocRect.Width;
				doc.MediaBox.Height = mDocRect.Height;

				doc.Page = doc.AddPage();
				// Sets the drawing rectangle to a very large area in every direction.
				doc.Rect.String = "-10000000 10000000 10000000 -10000000";

				PDFContent content = new PDFContent(doc);
				// Flips the y axis and shifts by DocRect: (x, y) maps to (x + Left, Height - y).
				// With Left 0 and Height 500, (10, 20) becomes (10, 480).
				mMatrix = new System.Drawing.Drawing2D.Matrix(1, 0, 0, -1, (float)mDocRect.Left, (float)mDocRect.Height);

				content.Transform(mMatrix);

				SVGParams param = new SVGParams();
				// The root starts from the default document size in the options, not from DocRect.
				param.BBox.Width = SVGOptions.DefaultDocumentRect.Width;
				param.BBox.Height = SVGOptions.DefaultDocumentRect.Height;
				mSVGRoot.ToPDF(content, param);

				// The content is added to the Doc only after the whole tree has been written.
				content.AddToDoc();

				return doc;
			}
			else
				throw new Exception("Failed to convert to PDF. SVG root element was not found.");
		}
	}

	/// <summary>
	/// Carries the bounding box handed down while rendering, starting at the root element.
	/// </summary>
	internal class SVGParams
	{
		public XRect BBox = new XRect();
	}
}
