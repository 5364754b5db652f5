/*
 * Handles an SVG textArea element. Read takes its line-increment, display-align, width and height
 * attributes before the inherited text reading. ToPDF lays the text out in a box built from those
 * values, then restores the document's rect and line spacing.
 */
using System;

using WebAlvetor.ABCpdf7.SVG.Attributes;

namespace WebAlvetor.ABCpdf7.SVG.Elements
{
	internal class TextArea : Text
	{
		protected string mDisplayAlign;
		protected double mLineIncrement = -1;
		/// <summary>
		/// Width and height stay zero when the attribute is absent.
		/// </summary>
		protected LengthAttribute mWidth = new LengthAttribute(0);
		protected LengthAttribute mHeight = new LengthAttribute(0);

		public TextArea(object parent)
			: base(parent)
		{
			mElementType = "textArea";
		}

		public override void Read()
		{
			mAscender = -1;
			string tmp = mReader.GetAttribute("line-increment");
			if (tmp != null)
			{
				mLineIncrement = SVGUtils.ReadDouble(tmp);
			}
			mDisplayAlign = mReader.GetAttribute("display-align");
			tmp = mReader.GetAttribute("width");
			if (tmp != null)
			{
				mWidth = LengthAttribute.Parse(tmp);
			}
			tmp = mReader.GetAttribute("height");
			if (tmp != null)
			{
				mHeight = LengthAttribute.Parse(tmp);
			}
			base.Read();
		}

		public override void ToPDF(PDFContent content, SVGParams p)
		{
			// The current rect is saved as a string so it can be put back once the text is drawn.
			string oldRect = content.Doc.Rect.String;
			XRect r = new XRect();
			r.Left = mX.ToPixels(p.BBox.Width);
			// The y value sets the rectangle's bottom edge; all four values are resolved against
			// the bounding box passed in SVGParams.
			r.Bottom = mY.ToPixels(p.BBox.Height);
			r.Width = mWidth.ToPixels(p.BBox.Width);
			r.Height = mHeight.ToPixels(p.BBox.Height);
			content.Doc.Rect.String = r.String;

			// Only positive increments apply. The default of -1 and any zero or negative value
			// leave spacing untouched, and the spacing is restored with the rect afterwards.
			double oldLineSpacing = content.Doc.TextStyle.LineSpacing;
			if (mLineIncrement > 0)
				content.Doc.TextStyle.LineSpacing = mLineIncrement;
			base.ToPDF(content, p);
			content.Doc.Rect.String = oldRect;
			content.Doc.TextStyle.LineSpacing = oldLineSpacing;
		}
	}
}
