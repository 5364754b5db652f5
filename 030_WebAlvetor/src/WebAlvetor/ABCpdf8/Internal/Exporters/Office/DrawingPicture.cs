/*
 * Places one picture in a Word document body. Hashing, image creation and decoding are delegated
 * to an ImageObject, which receives CreateEmbeddedImage so that cache misses become EmbeddedImage
 * objects. Serialize writes a textbox at Left and Top holding an inline DrawingML picture, which
 * points at the embedded image through its relationship id. Position and size come from the
 * ImageObject's rectangle, so DecodeInfo must have run before Serialize or those properties are
 * read.
 */
namespace WebAlvetor.ABCpdf8.Internal.Exporters.Office {

	using WebAlvetor.ABCpdf8.Internal.Render;
	using Xml = System.Xml;

	internal sealed class DrawingPicture : Drawing {

		public const string MainNamespace = "http://schemas.openxmlformats.org/drawingml/2006/main";
		public const string PictureNamespace = "http://schemas.openxmlformats.org/drawingml/2006/picture";

		ImageObject mImageObject;

		public DrawingPicture(WordExporter inExporter, Xml.XmlDocument inDocument, uint inId) {
			// The ImageObject shares the exporter's image cache and current page transform, and
			// mId takes the same id that was passed in.
			mImageObject = new ImageObject(inExporter.CurrentStyle, inExporter.WordPage.Transform, inId, inExporter.Images);
			mDocument = inDocument;
			mExporter = inExporter;
			mId = mImageObject.Id;
		}

		#region Dispose	

		/// <summary>
		/// Disposes the ImageObject only on an explicit dispose, then lets the base class clean up.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && mImageObject != null) {
				mImageObject.Dispose();
				mImageObject = null;
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Bitmaps

		public void CreateHash(PdfBitmap inBitmap) {
			mImageObject.CreateHash(inBitmap);
		}

		public void CreateHash(PdfRenderedBitmap inBitmap) {
			mImageObject.CreateHash(inBitmap);
		}

		/// <summary>
		/// Valid only after one of the CreateHash overloads has run.
		/// </summary>
		public override string Hash {
			get { return mImageObject.Hash; }
		}

		/// <summary>
		/// Cache-miss factory. The new EmbeddedImage belongs to this drawing and receives
		/// isTransparent, which ImageObject passes as its mask flag.
		/// </summary>
		IEmbeddedImage CreateEmbeddedImage(System.Windows.Media.Imaging.BitmapSource inBitmap, string inHash, Style inStyle, XTransform inMatrix, bool isTransparent) {
			return new EmbeddedImage(this, inMatrix, inStyle, inBitmap, isTransparent);
		}

		/// <summary>
		/// The ImageObject calls this delegate only when the hash is not already cached.
		/// </summary>
		public override string AddBitmap(PdfBitmap inBitmap) {
			return mImageObject.AddBitmap(inBitmap, new ImageCache.CreateMethod(CreateEmbeddedImage));
		}

		public override string AddBitmap(PdfRenderedBitmap inBitmap) {
			return mImageObject.AddBitmap(inBitmap, new ImageCache.CreateMethod(CreateEmbeddedImage));
		}

		#endregion

		#region Path

		/// <summary>
		/// Returns null if this drawing already holds an image.
		/// </summary>
		public override string AddPath(PdfPath inPath) {
			return mImageObject.AddPath(inPath, new ImageCache.CreateMethod(CreateEmbeddedImage));
		}

		#endregion

		#region Decode

		public override void DecodeInfo(string inObjectInfo) {
			mImageObject.DecodeInfo(inObjectInfo);
		}

		#endregion

		#region Serialize

		/// <summary>
		/// Returns false if any step throws, rather than propagating the exception.
		/// </summary>
		public override bool Serialize(Xml.XmlElement inRun, Style inStyle) {
			try {
				// The textbox is one unit wider than the picture and takes its z-index from the
				// image id. The picture sits inline in a run inside it.
				OpenXmlFactory factory = new OpenXmlFactory(null);

				// Create a big invisible textbox to ensure no spurious paragraph marks are introduced and we have full control over layout
				Xml.XmlElement textBox = WordElementBuilder.CreateTextBoxWithTopAlignHack(factory, mDocument, inRun, WordElementBuilder.StandardShapeStyle(Left, Top, Width + 1.0, Height, WordElementBuilder.StandardZIndex(mImageObject.Id)));

				// Contains invisible paragraph with variable line height
				Xml.XmlElement textRun = WordElementBuilder.CreateTextRun(factory, mDocument, textBox, false);

				// The actual image is inline to stop any text wrapping around it
				Xml.XmlElement drawing = factory.NewElement(mDocument, textRun, factory.NewParam("w:drawing", null, "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
				Xml.XmlElement inline = null;
				// All distances around the inline picture are zero.
				inline = factory.NewElementWithAttributes(mDocument, drawing, factory.NewParam("wp:inline", null, "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing"), factory.NewParam("distT", "0"), factory.NewParam("distB", "0"), factory.NewParam("distL", "0"), factory.NewParam("distR", "0"));
				// The extent is the picture size in EMUs. The same values reappear in a:ext below,
				// so the two must change together.
				factory.NewElementWithAttributes(mDocument, inline, factory.NewParam("wp:extent", null, "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing"), factory.NewParam("cx", TextUtils.MakeString(WordCoords.ToEMUs(Width))), factory.NewParam("cy", TextUtils.MakeString(WordCoords.ToEMUs(Height))));
				factory.NewElementWithAttributes(mDocument, inline, factory.NewParam("wp:effectExtent", null, "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing"), factory.NewParam("l", "0"), factory.NewParam("t", "0"), factory.NewParam("r", "0"), factory.NewParam("b", "0"));
				// docPr and cNvPr both use the embedded image's id and the drawing name.
				factory.NewElementWithAttributes(mDocument, inline, factory.NewParam("wp:docPr", null, "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing"), factory.NewParam("id", TextUtils.MakeString(EmbeddedId), null), factory.NewParam("name", Name, null), factory.NewParam("descr", Name, null));
				Xml.XmlElement cNvGraphicFramePr = factory.NewElement(mDocument, inline, factory.NewParam("wp:cNvGraphicFramePr", null, "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing"));
				// A noChangeAspect value of 0 leaves aspect locking off.
				factory.NewElementWithAttributes(mDocument, cNvGraphicFramePr, factory.NewParam("a:graphicFrameLocks", null, MainNamespace), factory.NewParam("noChangeAspect", "0"));
				Xml.XmlElement graphic = factory.NewElement(mDocument, inline, factory.NewParam("a:graphic", null, MainNamespace));
				Xml.XmlElement graphicData = factory.NewElementWithAttributes(mDocument, graphic, factory.NewParam("a:graphicData", null, MainNamespace), factory.NewParam("uri", PictureNamespace));
				Xml.XmlElement pic = factory.NewElement(mDocument, graphicData, factory.NewParam("pic:pic", null, PictureNamespace));
				Xml.XmlElement nvPicPr = factory.NewElement(mDocument, pic, factory.NewParam("pic:nvPicPr", null, PictureNamespace));
				factory.NewElementWithAttributes(mDocument, nvPicPr, factory.NewParam("pic:cNvPr", null, PictureNamespace), factory.NewParam("id", TextUtils.MakeString(EmbeddedId)), factory.NewParam("name", Name));
				factory.NewElement(mDocument, nvPicPr, factory.NewParam("pic:cNvPicPr", null, PictureNamespace));
				Xml.XmlElement blipFill = factory.NewElement(mDocument, pic, factory.NewParam("pic:blipFill", null, PictureNamespace));
				// r:embed links the picture to the image part through RelationshipId.
				Xml.XmlElement blip = factory.NewElementWithAttributes(mDocument, blipFill, factory.NewParam("a:blip", null, DrawingPicture.MainNamespace), factory.NewParam("r:embed", RelationshipId, "http://schemas.openxmlformats.org/officeDocument/2006/relationships"), factory.NewParam("cstate", "print"));
				// DrawingML opacity is in thousandths of a percent. Alpha 0.5 gives 50000, and
				// 0.333333 rounds to 33333.3, which the cast truncates to 33333.
				if (Alpha != 1.0) {
					factory.NewElementWithAttributes(mDocument, blip, factory.NewParam("a:alphaModFix", null, MainNamespace), factory.NewParam("amt", TextUtils.MakeString((int)System.Math.Round(Alpha * 100000.0, 1))));
				}
				// stretch with fillRect scales the image to fill the extent, whatever its pixel
				// size.
				Xml.XmlElement stretch = factory.NewElement(mDocument, blipFill, factory.NewParam("a:stretch", null, MainNamespace));
				factory.NewElement(mDocument, stretch, factory.NewParam("a:fillRect", null, MainNamespace));
				Xml.XmlElement spPr = factory.NewElement(mDocument, pic, factory.NewParam("pic:spPr", null, DrawingPicture.PictureNamespace));
				Xml.XmlElement xfrm = factory.NewElementWithAttributes(mDocument, spPr, factory.NewParam("a:xfrm", null, DrawingPicture.MainNamespace));
				// The offset is zero because the textbox already places the picture.
				factory.NewElementWithAttributes(mDocument, xfrm, factory.NewParam("a:off", null, MainNamespace), factory.NewParam("x", TextUtils.MakeString(WordCoords.ToEMUs(0.0))), factory.NewParam("y", TextUtils.MakeString(WordCoords.ToEMUs(0.0))));
				factory.NewElementWithAttributes(mDocument, xfrm, factory.NewParam("a:ext", null, MainNamespace), factory.NewParam("cx", TextUtils.MakeString(WordCoords.ToEMUs(Width))), factory.NewParam("cy", TextUtils.MakeString(WordCoords.ToEMUs(Height))));
				Xml.XmlElement prstGeom = factory.NewElementWithAttributes(mDocument, spPr, factory.NewParam("a:prstGeom", null, MainNamespace), factory.NewParam("prst", "rect"));
				factory.NewElement(mDocument, prstGeom, factory.NewParam("a:avLst", null, MainNamespace));
			} catch (System.Exception) {
				return false;
			}
			return true;
		}

		#endregion

		#region Properties

		public override IEmbeddedImage Image {
			get {
				return mImageObject.Image;
			}
		}

		XRect Rect {
			get {
				return mImageObject.Rect;
			}
		}

		/// <summary>
		/// Left, Width and Height read the decoded rectangle directly, so they fail before
		/// DecodeInfo has set it.
		/// </summary>
		public override double Left {
			get {
				return Rect.Left;
			}
		}

		public override double Top {
			get {
				// Measures from the page top by subtracting Rect.Top from the page height. For
				// example, a page height of 792 and a Rect.Top of 700 give 92.
				return Page.Height - Rect.Top;
			}
		}

		public override double Width {
			get {
				return Rect.Width;
			}
		}

		public override double Height {
			get {
				return Rect.Height;
			}
		}

		public override bool UseFixedPar {
			get {
				return false;
			}
		}

		string Name {
			get {
				return mImageObject.Name;
			}
		}

		double Alpha {
			get {
				return mImageObject.Alpha;
			}
		}

		/// <summary>
		/// Both ids are read through an 'as' cast to EmbeddedImage, so Image must be one, as
		/// CreateEmbeddedImage makes.
		/// </summary>
		int EmbeddedId {
			get {
				return (mImageObject.Image as EmbeddedImage).EmbeddedId;
			}
		}

		string RelationshipId {
			get {
				return (mImageObject.Image as EmbeddedImage).RelationshipId;
			}
		}

		#endregion
	}
}
