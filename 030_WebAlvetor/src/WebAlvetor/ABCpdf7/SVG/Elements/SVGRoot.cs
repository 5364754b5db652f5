/*
 * Reads the attributes of an SVG root element and parses its children, then renders them into PDF
 * content inside a clipped viewport. Read opens an attribute level, reads viewBox,
 * preserveAspectRatio, width, height and the viewport fill, and sets the document rectangle only
 * if none exists yet. It then parses child elements and closes the level, so the attributes stay
 * visible to descendants while they are read. ToPDF sizes the viewport from width and height
 * against the viewBox, paints the optional fill, clips, maps the viewBox into the viewport and
 * draws each child.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using WebAlvetor.ABCpdf7.SVG.Attributes;

namespace WebAlvetor.ABCpdf7.SVG.Elements
{
	internal class SVGRoot : Container
	{
		protected PreserveAspectRatioAttribute	mPreserveRatio = new PreserveAspectRatioAttribute();
		protected LengthAttribute		mWidth;
		protected LengthAttribute		mHeight;
		protected XRect					mViewBox;
		protected XRect					mDocRect = new XRect();
		protected ColorAttribute		mViewPortFill;
		/// <summary>
		/// A value of -1 means no opacity was given, and ToPDF then leaves the alpha unchanged.
		/// </summary>
		protected double				mViewPortFillOpacity = -1;

		public LengthAttribute Width {get {return mWidth;}}
		public LengthAttribute Height {get {return mHeight;}}
		public XRect ViewBox {get {return mViewBox;}}

		public SVGRoot(object parent) : base(parent)
		{
			Read();
		}

		protected void ReadRootAttributes()
		{
			bool		bViewBox = false;

			string		s = mReader.GetAttribute("viewBox");

			if (s != null)
			{
				LengthAttribute[]	values = SVGUtils.ReadLengthArray(s);

				mViewBox = new XRect();

				// The four viewBox numbers map to Left, Bottom, Width and Height. Any other count
				// leaves bViewBox false, so the default below replaces the rectangle.
				if (values.Length == 4)
				{
					mViewBox.Left = values[0].ToPixels();
					mViewBox.Bottom = values[1].ToPixels();
					mViewBox.Width = values[2].ToPixels();
					mViewBox.Height = values[3].ToPixels();

					bViewBox = true;
				}
			}

			string		sRatio = mReader.GetAttribute("preserveAspectRatio");
			if (sRatio != null)
				mPreserveRatio.ParseValue(sRatio);
			
			string sWidth = mReader.GetAttribute("width");
			if (sWidth != null) mWidth = LengthAttribute.Parse(sWidth);

			string sHeight = mReader.GetAttribute("height");
			if (sHeight != null) mHeight = LengthAttribute.Parse(sHeight);


			if (!bViewBox)
			{
				mViewBox = new XRect();

				mViewBox.Left = mViewBox.Bottom = 0;
				// Without a viewBox the rectangle starts at the origin and takes width and height,
				// or 612 by 792 when they are absent.
				mViewBox.Width = (sWidth != null)? mWidth.ToPixels() : 612;
				mViewBox.Height = (sHeight != null)? mHeight.ToPixels() : 792;
			}

			{
				string		s1 = mReader.GetAttribute("viewport-fill");
				if (s1 != null)
				{
					mViewPortFill = new ColorAttribute(this, s1, "viewport-fill");
				}

				string		s2 = mReader.GetAttribute("viewport-fill-opacity");
				if (s2 != null)
				{
					mViewPortFillOpacity = SVGUtils.ReadOpacityValue(s2);
				}
			}
		}

		public override void Read()
		{
			// The level opened here must be released only after the children are parsed, because
			// their inherited values are looked up through it.
			mDoc.Attributes.ReadLevel(mReader);

			ReadRootAttributes();

			if (mDoc.DocRect == null)
			{
				XRect	rect = new XRect();

				if (ViewBox == null)
				{
					rect.Width = (Width == null)? mDoc.SVGOptions.DefaultDocumentRect.Width : Width.ToPixels(mDoc.SVGOptions.DefaultDocumentRect.Width);
					rect.Height = (Height == null)? mDoc.SVGOptions.DefaultDocumentRect.Height : Height.ToPixels(mDoc.SVGOptions.DefaultDocumentRect.Height);
				}
				else
				{
					// Width and height are resolved against the viewBox size, and the option
					// defaults are used when they are absent.
					rect.Width = (Width == null)? mDoc.SVGOptions.DefaultDocumentRect.Width : Width.ToPixels(ViewBox.Width);
					rect.Height = (Height == null)? mDoc.SVGOptions.DefaultDocumentRect.Height : Height.ToPixels(ViewBox.Height);
				}

				mDoc.DocRect = rect;
			}
		
			mDoc.ParseContent("svg", this, mElements);

			mDoc.Attributes.ReleaseLevel();
		}

		public override void ToPDF(PDFContent content, SVGParams p)
		{
			SVGParams		newP = new SVGParams();

			// Missing width and height take the parent's box size, and the stored values are kept
			// for later calls.
			if (mWidth == null) mWidth = new LengthAttribute(p.BBox.Width);
			if (mHeight == null) mHeight = new LengthAttribute(p.BBox.Height);

			if (mViewBox == null)
			{
				newP.BBox.Width = mWidth.ToPixels(p.BBox.Width);
				newP.BBox.Height = mHeight.ToPixels(p.BBox.Height);
			}
			else
			{
				newP.BBox.Width = mWidth.ToPixels(mViewBox.Width);
				newP.BBox.Height = mHeight.ToPixels(mViewBox.Height);
			}
			
			if (mViewPortFill != null)
			{
				// The fill is wrapped in its own save and restore so its color and alpha do not
				// carry over to the children.
				content.SaveState();

				content.SetRGBNonStrokeColor(mViewPortFill.Red, mViewPortFill.Green, mViewPortFill.Blue);
				if (mViewPortFillOpacity >= 0) content.SetNonStrokeAlpha(mViewPortFillOpacity);

				content.Rect(0, 0, newP.BBox.Width, newP.BBox.Height);
				content.Fill();

				content.RestoreState();
			}

			content.SaveState();
			content.Rect(0, 0, newP.BBox.Width, newP.BBox.Height);
			// The clip and the viewBox transform are both undone by the final RestoreState, so
			// nothing outside this element is affected.
			content.Clip();

			if (mViewBox != null)
			{
				Matrix		m = mPreserveRatio.GetTransform(newP.BBox, mViewBox);

				content.Transform(m);
			}

			for (int i = 0; i < mElements.Count; i++)
			{
				SVGElement	e = mElements[i] as SVGElement;

				// Invisible children are skipped only when they are Graphics, and every other
				// element is always drawn.
				if (e is Graphics && !e.Visible)
					continue;

				e.ToPDF(content, newP);
			}

			content.RestoreState();
		}
	}
}
