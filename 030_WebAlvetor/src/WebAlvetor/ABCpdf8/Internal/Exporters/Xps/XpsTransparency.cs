/*
 * Converts a PDF transparency group's soft mask into something XPS can use as an opacity brush.
 * The constructor opens a clip on a private top canvas, and callers then add markup elements to
 * it. The bounding box and output image size are fixed at construction, from the exporter's
 * current clip or from the page box. For luminosity masks, CreateSoftMask turns that canvas into
 * XAML and loads it as a WPF canvas on an STA thread. It then renders the canvas to a bitmap,
 * blends in the backdrop colour and stores the result as a PNG page resource. SoftMask returns an
 * image brush for that resource, or a visual brush over the canvas when no image name was set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;
using System.Xml;

using WebAlvetor.ABCpdf8.Internal.Render;
using WebAlvetor.ABCpdf8.Objects;
using mi = WebAlvetor.ABCpdf8.Internal;
using wm = System.Windows.Media;

namespace WebAlvetor.ABCpdf8.Internal.Exporters.Xps {
		#region XpsTransparency class

		/// <summary>
		/// Helper class for writing out PDF Soft Masks as XPS
		/// </summary>
		internal sealed class XpsTransparency: IDisposable {
			/// <summary>
			/// WPF and XPS use 96 device-independent units per inch; the image uses this DPI when
			/// the box is small enough to draw at full size.
			/// </summary>
			private const double _xpsDpi = 96;
			private XpsDocumentExporter _documentExporter;
			private PdfTransparencyGroup _pdfGroup;
			/// <summary>
			/// Largest image side in pixels; a box reaching this size on either side is drawn at a
			/// lower DPI so that its longer side fills exactly this many pixels.
			/// </summary>
			private const double _maxImageWidth  = 256;
			private const double _maxImageHeight = 256;
			private Markup.Canvas _topCanvas = new Markup.Canvas();
			private XpsGraphicsStack _graphicsStack = new XpsGraphicsStack();
			private PdfBlendInfo _blendInfo;
			/// <summary>
			/// Name of the PNG resource set by the luminosity path; while it is null, SoftMask uses
			/// a visual brush over the canvas instead.
			/// </summary>
			private string m_imageName ;
			private int	_imageWidth;
			private int _imageHeight;
			private int _imageDpi;

			#region XpsTransparency(inGroup, documentExporter)

			/// <summary>
			/// Constructs the soft mask.
			/// </summary>
			/// <param name="inGroup">The PDF transparency group.</param>
			public XpsTransparency(PdfTransparencyGroup inGroup, XpsDocumentExporter documentExporter) {
				// The group is owned from here on and is released in Dispose.
				_pdfGroup = inGroup;
				_documentExporter = documentExporter;
				// The save and the new clip must come before any Add, because Add appends to the
				// elements of this local stack's current clip, which starts out on the top canvas.
				_graphicsStack.Save();
				_graphicsStack.NewClip(_topCanvas);

				SetBoundingBox();
			}

			#endregion

			#region Dispose() method
			public void Dispose() {
				if (_pdfGroup != null) {
					_pdfGroup.Dispose();
				}
				if (_blendInfo != null) {
					_blendInfo.Dispose();
				}
			}
			#endregion

			#region private void SetBoundingBox()
			/// <summary>
			/// Reads the bounds from the abbreviated path of the exporter's current clip, a
			/// space-separated list of M, L and z tokens and x,y pairs. Any other token throws, and
			/// a pair that fails to parse is dropped, which then fails the four-point check.
			/// </summary>
			private void SetBoundingBox() {
				if (_documentExporter.GraphicsStack.Clip != null && _documentExporter.GraphicsStack.Clip.AbbreviatedClip != null) {
					string abbr = _documentExporter.GraphicsStack.Clip.AbbreviatedClip;

					// Extract the points
					List<System.Windows.Point> bbox_points = new List<System.Windows.Point>(4);
					foreach(string point_string in abbr.Split(' ')) {
						if (point_string == "L"   || // If there's some drawing operation we'll skip
							point_string == "M"   ||
							point_string == "z") {
						}
						else {
							string[] points = point_string.Split(',');
							if (points.Length == 2) {
								NumberFormatInfo invariantInfo = NumberFormatInfo.InvariantInfo;
								double x, y;
								// just skip the point if we can't parse it
								if (double.TryParse(points[0], NumberStyles.Float, invariantInfo, out x) && 
									double.TryParse(points[1], NumberStyles.Float, invariantInfo, out y)) {
									bbox_points.Add(new System.Windows.Point(x, y));
								}
							}
							else {
								throw new InvalidOperationException("Cannot extract bbox for transparency group (cannot parse)");
							}
						}
					}

					if (bbox_points.Count != 4) {
						throw new InvalidOperationException("Cannot extract bbox for transparency group (wrong # of pts)");
					}						

					// Points 0 and 2 are taken as opposite corners; for example M 10,20 L 110,20 L
					// 110,70 L 10,70 z gives a box at 10,20 sized 100 by 50.
					_bBox = new System.Windows.Rect(bbox_points[0], bbox_points[2]);

					if (_bBox.Width <= 0 || _bBox.Height <= 0) {
						throw new InvalidOperationException("Cannot extract bbox for transparency group (wrong size)");
					}
					
				}
				else {
					// With no abbreviated clip, the whole page box is the mask area.
					_bBox = _documentExporter.PageBox;
				}

				// The image size depends on the box, so it is recomputed whenever the box is set.
				CalculateImageSizeFromBBox();
			}
			#endregion

			#region public void CalculateImageSizeFromBBox()

			/// <summary>
			/// A box under 256 on both sides is drawn at one pixel per unit at 96 DPI, so 100 by 50
			/// gives a 100 by 50 image. Otherwise the longer side is clamped to 256 pixels and the
			/// DPI is lowered to match: 512 by 256 gives 256 by 128 at ceil(96*256/512) = 48 DPI. A
			/// square box such as 300 by 300 takes the last branch and gives 256 by 256 at 82 DPI.
			/// </summary>
			public void CalculateImageSizeFromBBox() {

				if (_bBox.Width < _maxImageWidth && _bBox.Height < _maxImageHeight) {
					_imageWidth  = (int) Math.Ceiling(_bBox.Width);
					_imageHeight = (int) Math.Ceiling(_bBox.Height);
					_imageDpi   = (int) _xpsDpi;
				}
				else if (_bBox.Width > _bBox.Height) {
					_imageWidth  = (int) Math.Ceiling(_maxImageWidth);
					_imageHeight = (int) Math.Ceiling(_imageWidth / this.AspectRatio);
					_imageDpi   = (int) Math.Ceiling(_xpsDpi * _imageWidth / _bBox.Width);
				}
				else {
					_imageHeight = (int) Math.Ceiling(_maxImageHeight);
					_imageWidth  = (int) Math.Ceiling(_imageHeight * this.AspectRatio);
					_imageDpi   = (int) Math.Ceiling(_xpsDpi * _imageHeight / _bBox.Height);
				}
			}

			#endregion

			#region public void Add(Markup.Element element)
			public void Add(Markup.Element element) {
				_graphicsStack.Clip.Elements.Add(element);
			}
			#endregion

			#region public void CreateSoftMask(PdfBlendInfo blendInfo)
			/// <summary>
			/// Takes ownership of the blend info and disposes any earlier one, because Dispose
			/// releases only the one held last. Only the luminosity path produces an image; the
			/// alpha path sets nothing, so SoftMask then falls back to the canvas.
			/// </summary>
			public void CreateSoftMask(PdfBlendInfo blendInfo) {
				if (_blendInfo != null) {
					_blendInfo.Dispose();
				}
				_blendInfo = blendInfo;

				if (PdfGroup.SMaskLuminosity) {
					CreateLuminositySoftMask();
				}
				else {
					CreateAlphaSoftMask();
				}
			}
			#endregion

			/// <summary>
			/// The view box is the box size anchored at 0,0, matching the image, whose content
			/// CreateCanvas shifts so that the box starts at the origin. The viewport sits at the
			/// box's location when useBBox is true, and at 0,0 otherwise.
			/// </summary>
			public Markup.Brush SoftMask(bool useBBox) {
				double sright = 0;
				double sbottom = 0;
				System.Windows.Rect vbrush = new System.Windows.Rect(sright, sbottom, this.BBox.Width, this.BBox.Height);

				System.Windows.Rect vport = new System.Windows.Rect(useBBox ? (BBox.Location) : new System.Windows.Point(), BBox.Size);
				if(this.m_imageName != null){
					return new Markup.ImageBrush(this.m_imageName, vbrush, vport);
				}
				else{
					return new Markup.VisualBrush(this.TopCanvas, vbrush, vport);
				}
			}

			#region private void CreateAlphaSoftMask())
			private void CreateAlphaSoftMask() {
			}
			#endregion

			#region private void CreateLuminositySoftMaskImpl()
			private void CreateLuminositySoftMaskImpl() {
				Canvas canvas = CreateCanvas(TopCanvas);

				// Appending the group's mask id keeps the resource names apart when a page holds
				// several masks.
				m_imageName = "LuminositySMask_ID_"+ (_pdfGroup.SMaskId).ToString();
				XpsImageType imageType;
				BitmapEncoder encoder = CreateLuminosityBitmap(canvas, out imageType);
				_documentExporter.Resources.AddImage(_documentExporter.FixedPageWriter, m_imageName, imageType, encoder);
			}
			#endregion

			#region private void CreateLuminositySoftMask()
			/// <summary>
			/// WPF visuals, XAML loading and rendering need a single-threaded apartment. From any
			/// other apartment the work runs on a new STA thread that the caller blocks on, and an
			/// exception thrown there is captured and rethrown on the calling thread.
			/// </summary>
			private void CreateLuminositySoftMask() {
				if (Thread.CurrentThread.GetApartmentState() != System.Threading.ApartmentState.STA) {
					Exception error = null;
					Thread thread = new Thread(delegate() {
						try {
							CreateLuminositySoftMaskImpl();
						}
						catch (Exception e) {
							error = e;
						}
					});
					thread.SetApartmentState(ApartmentState.STA);

					thread.Start();
					thread.Join();
					if (error != null) {
						throw error;
					}
				}
				else {
					CreateLuminositySoftMaskImpl();
				}
			}
			#endregion

			#region private Canvas CreateCanvas(Markup.Canvas inCanvas)
			/// <summary>
			/// Writes the markup canvas as XAML into memory, using the exporter's resources and
			/// page dictionary, then reads it back as a live WPF canvas. The stream has to be
			/// rewound before loading because the writer leaves it at the end.
			/// </summary>
			private Canvas CreateCanvas(Markup.Canvas inCanvas) {
				// Create the XAML
				using (MemoryStream stream = new MemoryStream()) {
					using (XmlWriter xmlWriter = XmlWriter.Create(stream)) {
						inCanvas.Add(_documentExporter.Resources, xmlWriter, _documentExporter.PageDictionary);
					}

					stream.Seek(0, SeekOrigin.Begin);

					// Create a parser context to allow default namespaces (without g: or x: prefixes)
					ParserContext context = new ParserContext();
					context.XmlnsDictionary.Add("", "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
					context.XmlnsDictionary.Add("x", "http://schemas.microsoft.com/winfx/2006/xaml");

					// Needed to load resource dictionaries
					context.BaseUri = new Uri("pack://" + _documentExporter.PackageUri.AbsoluteUri.Replace('/', ',') + "/");

					// Load the XAML
					Canvas canvas = (Canvas) XamlReader.Load(stream, context);

					// Move the entire image over so we only get the part from X:0,Y:0 to (X+Bounding Box Width),(Y+Bounding Box Height)
					canvas.RenderTransform = new TranslateTransform(-_bBox.X, -_bBox.Y);

					return canvas;
				}
			}
			#endregion

			#region Transparency object model properties

			/// <summary>
			/// Walks down through canvases that hold exactly one element and returns the first
			/// non-canvas element if it is a path. It returns null when a level has zero or several
			/// elements, or when the single element is neither a canvas nor a path.
			/// </summary>
			public Markup.Path TopPath {
				get {
					Markup.Canvas child = TopCanvas;
					while (child.Elements.Count == 1) {
						Markup.Element element = child.Elements[0];
						if (element as Markup.Canvas == null) {
							return element as Markup.Path;
						}
						child = (Markup.Canvas)element;
					}
					return null;
				}
			}

			public Markup.Canvas TopCanvas {
				get {
					return _topCanvas;
				}
			}

			public PdfTransparencyGroup PdfGroup {
				get {
					return _pdfGroup;
				}
			}

			public XpsGraphicsStack GraphicsStack {
				get {
					return _graphicsStack;
				}
			}

			public PdfBlendInfo BlendInfo {
				get {
					return _blendInfo;
				}
			}
			#endregion
			

			#region public System.Windows.Rect BBox
			private System.Windows.Rect _bBox = new  System.Windows.Rect();
			public System.Windows.Rect BBox {
				get { return _bBox; }
			}
			#endregion

			#region public double AspectRatio
			public double AspectRatio {
				get { 
						return _bBox.Width / _bBox.Height;
					}
			}
			#endregion

			#region public int ImageWidth
			public int ImageWidth{
					get { return _imageWidth; }
				}
			#endregion

			#region public int ImageHeight
			public int ImageHeight{
					get { return _imageHeight; }
				}
			#endregion			

			#region public int ImageDpi
			public int ImageDpi{
					get { return _imageDpi; }
				}
			#endregion				

			#region private byte[] CreateBitmapData (Canvas canvas)
			/// <summary>
			/// Lays the canvas out at the box size in device-independent units, then renders it at
			/// the image's pixel size and DPI, so a lowered DPI scales the drawing down to fit; a
			/// 512-unit width at 48 DPI fills 256 pixels. The pixels are copied as Pbgra32 rows
			/// with no padding.
			/// </summary>
			private byte[] CreateBitmapData (Canvas canvas) {
				canvas.Measure(BBox.Size);
				canvas.Arrange(new System.Windows.Rect(new System.Windows.Point(), BBox.Size));
				canvas.UpdateLayout();
				RenderTargetBitmap rtb = new RenderTargetBitmap(ImageWidth, ImageHeight, ImageDpi, ImageDpi, PixelFormats.Pbgra32);
				rtb.Render(canvas);
				rtb.Freeze();

				int stride = ImageWidth * 4; // 4 bytes per pixel
				int size = stride * ImageHeight;
				byte[] pixels = new byte[size];

				rtb.CopyPixels(pixels, stride, 0);

				return pixels;
			}
			#endregion


			#region private wic.BitmapEncoder CreateLuminosityBitmap(Canvas canvas, out XpsImageType outImageType)
			/// <summary>
			/// Blends each rendered pixel with the group's backdrop colour by the blend alpha, then
			/// stores the luminosity of the result in the alpha byte, which the opacity brush reads
			/// as opacity.
			/// </summary>
			private BitmapEncoder CreateLuminosityBitmap(Canvas canvas, out XpsImageType outImageType) {
				byte[] bitmapData = CreateBitmapData (canvas);

				// Make sure backdrop color is RGB
				if (PdfGroup.BackdropColor.ColorSpace.ColorSpaceType != ColorSpaceType.DeviceRGB) {
					PdfGroup.BackdropColor.ColorSpace.ColorSpaceType = ColorSpaceType.DeviceRGB;
				}
				if (PdfGroup.BackdropColor.ColorSpace.ColorSpaceType != ColorSpaceType.DeviceRGB) {
					throw new InvalidOperationException("Cannot convert mask backdrop color to RGB");
				}

				// Compute the backdrop contribution of each channel
				double[] channels = PdfGroup.BackdropColor.Channels;
				// Each backdrop channel, from 0 to 1, is weighted by 1 minus the blend alpha and
				// scaled to 0 to 255; at alpha 1 the backdrop drops out entirely.
				double red_ground   = channels[0] * (1 - BlendInfo.Alpha) * 255;
				double green_ground = channels[1] * (1 - BlendInfo.Alpha) * 255;
				double blue_ground  = channels[2] * (1 - BlendInfo.Alpha) * 255;

				byte[] pixels = new byte[bitmapData.Length];
				for (int x = 0; x < bitmapData.Length; x += 4) {
					double red = bitmapData[x+2] * BlendInfo.Alpha + red_ground;
					double green = bitmapData[x+1] * BlendInfo.Alpha + green_ground;
					double blue = bitmapData[x] * BlendInfo.Alpha + blue_ground;

					// Bgra image
					// Channels go in order: blue, green, red, <alpha>, second blue, second green, second red, <alpha2>,...
					pixels[x  ] = (byte)(blue	+ 0.5);
					pixels[x+1] = (byte)(green	+ 0.5);
					pixels[x+2] = (byte)(red	+ 0.5);
					// Luminosity weights red, green and blue by 0.30, 0.59 and 0.11, and the added
					// 0.5 rounds to the nearest byte; red 200, green 100 and blue 50 give 60 + 59
					// + 5.5 = 124.5, stored as 125.
					pixels[x+3] = (byte)(0.30 * red + 0.59 * green + 0.11 * blue + 0.5);
				}

				// The stride is four bytes per pixel with no row padding, the same layout as the
				// buffer from CreateBitmapData.
				BitmapSource bitmap = BitmapSource.Create(ImageWidth, ImageHeight, ImageDpi, ImageDpi, PixelFormats.Pbgra32 , null,	pixels, ImageWidth*4);
				bitmap.Freeze();

				// Create the soft mask image
				PngBitmapEncoder encoder = new PngBitmapEncoder();
				outImageType = XpsImageType.PngImageType;
				encoder.Frames.Add(BitmapFrame.Create(bitmap));
				return encoder;
			}
			#endregion
		}
		#endregion
}
