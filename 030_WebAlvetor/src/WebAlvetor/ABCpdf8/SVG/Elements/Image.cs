/*
 * Reads an SVG image element's position, size, link and opacity from the XML reader, then draws
 * that image into PDF content. Read folds any opacity attribute into the fill opacity of the
 * reparsed styles. ToPDF loads the picture from inline base64 data or from a file path, trying the
 * path next to the SVG document when it is not found directly. It then sets the document rectangle
 * to the image box, adds the image, and restores the rectangle and graphics state.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

#endregion

namespace WebAlvetor.ABCpdf8.SVG.Elements
{
	///<summary>Element that represents image</summary>
	internal sealed class Image:Graphics
	{
		private Attributes.LengthAttribute mX = new Attributes.LengthAttribute(0);
		private Attributes.LengthAttribute mY = new Attributes.LengthAttribute(0);
		private Attributes.LengthAttribute mWidth;
		private Attributes.LengthAttribute mHeight;
		private string mXLink;


		//------------------------------------------------------------------
		// Methods
		//------------------------------------------------------------------
		///<summary>Constructor</summary>
		public Image(SVGElement parent)
			:base(parent, new ReparsedStyles())
		{
			mElementType = "image";

			// Attributes are read during construction, so every field is filled as soon as the
			// element exists.
			Read();
		}

		
		//------------------------------------------------------------------
		///<summary>Reads information about element, representing image, from underlying XML data</summary>
		public override void Read()
		{
			base.Read();

			mX = SVGUtils.ReadLength(mReader.GetAttribute("x"));
			mY = SVGUtils.ReadLength(mReader.GetAttribute("y"));
			mWidth = SVGUtils.ReadLength(mReader.GetAttribute("width"));
			mHeight = SVGUtils.ReadLength(mReader.GetAttribute("height"));

			mXLink = mReader.GetAttribute("xlink:href");

			string s_opacity = mReader.GetAttribute("opacity");
			// Minus one means no opacity was given, and the merge below is skipped.
			double opacity = (s_opacity == null) ? -1 : SVGUtils.ReadOpacityValue(s_opacity);

			if (opacity >= 0)
			{
				ReparsedStyles rs = (ReparsedStyles)mRpStyles;

				// A set fill opacity is multiplied, so 0.5 with opacity 0.4 gives 0.2; a negative
				// value means none was set, so opacity is used as it is.
				if (rs.FillOpacity >= 0)
					rs.FillOpacity *= opacity;
				else
					rs.FillOpacity = opacity;
			}
		}


		//------------------------------------------------------------------
		///<summary>Writes information about element, represented image, into PDF</summary>
		public sealed override void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
		{
			if (mXLink == null)
				return;

			XImage xi = null;

			if (mXLink.StartsWith("data", StringComparison.Ordinal))
			{
				int idx = mXLink.IndexOf("base64,", StringComparison.Ordinal);

				if (idx != -1)
				{
					// Seven is the length of "base64,", which moves idx to the first payload
					// character.
					idx += 7;
					
					string data = mXLink.Substring(idx);
					byte[] buf = Convert.FromBase64String(data);

					xi = new XImage();
					xi.SetData(buf);
				}
			}
			else
			{
				xi = new XImage();

				if (SVGUtils.FileExists(mXLink))
				{
					xi.SetFile(mXLink);
				}
				else
				{
					FileInfo fi = new FileInfo(mDoc.FileName);
					// Relative links are resolved against the directory of the SVG file.
					string path = fi.DirectoryName + "\\" + mXLink;

					if (SVGUtils.FileExists(path))
						xi.SetFile(path);
				}
			}

			// A data link without "base64," leaves xi null, and nothing is drawn.
			if (xi != null && xi.FrameCount > 0)
			{
				SVGElement.ReparsedStyles rstyles = (attributes == null) ? null : ReparseStyle(attributes);

				Doc doc = content.Doc;

				content.SaveState();

				mBBox = new XRect();

				// The rectangle is saved so it can be restored after drawing.
				string rectSrt = doc.Rect.String;

				doc.Rect.Left = mX.ToPixels(p.BBox.Width);
				// SVG y grows downward, so the top is measured from the media box height: with
				// height 800 and y 100, the top is 700.
				doc.Rect.Top = doc.MediaBox.Height - mY.ToPixels(p.BBox.Height);
				doc.Rect.Pin = XRect.Corner.TopLeft;

				doc.Rect.Width = mWidth.ToPixels(p.BBox.Width);
				doc.Rect.Height = mHeight.ToPixels(p.BBox.Height);
				mBBox.String = doc.Rect.String;

				PaintOperation po = SetStyle(content, PaintOperation.Fill, PaintOperation.None);

				if (po != PaintOperation.None)
				{
					content.Transform(1, 0, 0, -1, p.BBox.Left, p.BBox.Height);

					int theID = content.Doc.AddImage(xi);
					string imgStr = doc.GetInfo(theID, "Stream");
					content.AddContent(imgStr);

					doc.SetInfo(content.Doc.Page, "Detach", theID);
				}

				content.RestoreState();

				doc.Rect.String = rectSrt;

				if (rstyles != null)
					UndoReparseStyle(rstyles);
			}
		}
	}
}
