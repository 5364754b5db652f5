/*
 * Reads an SVG rect element's position, size and corner radii, then writes it into PDF content as
 * a plain or rounded rectangle path. ToPDF resolves each length against the parent box from
 * SVGParams, stores the result in mBBox, applies the style, builds the path and then paints it.
 */
using WebAlvetor.ABCpdf7.SVG.Paint;
using WebAlvetor.ABCpdf7.SVG.Attributes;

namespace WebAlvetor.ABCpdf7.SVG.Elements {
	internal class Rect : Graphics {
		protected LengthAttribute mX = new LengthAttribute(0);
		protected LengthAttribute mY = new LengthAttribute(0);
		protected LengthAttribute mWidth = new LengthAttribute(0);
		protected LengthAttribute mHeight = new LengthAttribute(0);
		/// <summary>
		/// The radii stay null unless given: if both are null a plain rectangle is drawn, and if
		/// only one is set it is used for both.
		/// </summary>
		protected LengthAttribute mRx = null;
		protected LengthAttribute mRy = null;

		public Rect(object parent)
			: base(parent) {
			mElementType = "rect";

			Read();
		}

		public override void Read() {
			base.Read();

			if (mReader.HasAttributes) {
				string s = "";

				while (mReader.MoveToNextAttribute()) {
					s = mReader.Value;
					switch (mReader.Name) {
					case "x":
						mX = LengthAttribute.Parse(s);
						break;
					case "y":
						mY = LengthAttribute.Parse(s);
						break;
					case "width":
						mWidth = LengthAttribute.Parse(s);
						break;
					case "height":
						mHeight = LengthAttribute.Parse(s);
						break;
					case "rx":
						mRx = LengthAttribute.Parse(s);
						break;
					case "ry":
						mRy = LengthAttribute.Parse(s);
						break;
					}
				}

				// Moves the reader from the attribute list back to the element node.
				mReader.MoveToElement();
			}
		}

		public override void ToPDF(PDFContent content, SVGParams p) {
			content.SaveState();

			mBBox = new XRect();
			// Horizontal lengths are resolved with the parent box width and vertical ones with its
			// height.
			mBBox.Left = mX.ToPixels(p.BBox.Width);
			mBBox.Bottom = mY.ToPixels(p.BBox.Height);
			mBBox.Width = mWidth.ToPixels(p.BBox.Width);
			mBBox.Height = mHeight.ToPixels(p.BBox.Height);

			SetStyle(content);

			if (mRx == null && mRy == null) {
				content.Rect(mBBox.Left, mBBox.Bottom, mBBox.Width, mBBox.Height);
			} else {
				double x = mBBox.Left;
				double y = mBBox.Bottom;
				double width = mBBox.Width;
				double height = mBBox.Height;
				double rx = 0, ry = 0;

				if (mRx == null) {
					rx = ry = mRy.ToPixels(p.BBox.Height);
				} else if (mRy == null) {
					rx = ry = mRx.ToPixels(p.BBox.Width);
				} else {
					rx = mRx.ToPixels(p.BBox.Width);
					ry = mRy.ToPixels(p.BBox.Height);
				}
				// Each radius is capped at half its side, so width 10 with rx 8 gives rx 5.
				if (rx * 2 > width)
					rx = width / 2;
				if (ry * 2 > height)
					ry = height / 2;

				// The path starts on the right edge at y + ry, then runs through the bottom, left
				// and top edges and returns to its start.
				content.Move(x + width, y + ry);
				// Each corner is a cubic Bezier with control points 0.552 of the radius from its
				// end points, the usual quarter-ellipse approximation.
				content.Bezier(x + width, y + ry * (1 - 0.552), x + width - rx * (1 - 0.552), y, x + width - rx, y);
				content.Line(x + rx, y);
				content.Bezier(x + rx * (1 - 0.552), y, x, y + ry * (1 - 0.552), x, y + ry);
				content.Line(x, y + height - ry);
				content.Bezier(x, y + height - ry * (1 - 0.552), x + rx * (1 - 0.552), y + height, x + rx, y + height);
				content.Line(x + width - rx, y + height);
				content.Bezier(x + width - rx * (1 - 0.552), y + height, x + width, y + height - ry * (1 - 0.552), x + width, y + height - ry);
				content.Line(x + width, y + ry);
			}

			Paint(content);
		}
	}
}
