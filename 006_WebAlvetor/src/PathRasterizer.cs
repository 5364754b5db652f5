/*
 * Rasterizes a tree of page elements into a bitmap. The constructor makes an empty page canvas the
 * current node, so AddChild fills it. It then takes the bounds from the root canvas's destination
 * path or from the writer's content bounds and derives the pixel size and DPI. Render, in a
 * read-only context, turns the canvas into a luminance soft mask: it renders the canvas through
 * XAML on an STA thread and stores the result as a PNG part. CreateDrawing afterwards refers to
 * that stored image by URI, or otherwise to the root container itself.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;
using System.Xml;
using WebAlvetor.ImageGlue.Internal;

internal sealed class PathRasterizer : IDisposable
{
	private readonly XpsDocumentWriter pageWriter;
	private readonly CellOptions graphics;
	private readonly ElementGroup pageCanvas = new ElementGroup();
	private readonly NodeStack nodeStack = new NodeStack();
	/// <summary>
	/// Page-space rectangle being rasterized; its origin is subtracted when rendering and its size
	/// drives the pixel dimensions.
	/// </summary>
	private Rect area;
	private string uri;
	/// <summary>
	/// Pixel width, pixel height and DPI, set only by ComputeOutputSize and read through
	/// GetPixelWidth, GetPixelHeight and GetDpi.
	/// </summary>
	private int iw;
	private int ih;
	private int ir;

	public PathRasterizer(CellOptions graphics, XpsDocumentWriter pageWriter)
	{
		this.graphics = graphics;
		this.pageWriter = pageWriter;
		// After BeginScope and PushNode, pageCanvas is the current node, so AddChild appends to it
		// until another node is pushed.
		nodeStack.BeginScope();
		nodeStack.PushNode(this.pageCanvas);
		// Bounds must exist before sizing; InitializeBounds ends by calling ComputeOutputSize.
		InitializeBounds();
	}
	
	public void Dispose() { }

	private void InitializeBounds()
	{
		if (this.pageWriter.GetRootCanvas().CurrentNode() != null && this.pageWriter.GetRootCanvas().CurrentNode().GetDestination() != null)
		{
			string data = this.pageWriter.GetRootCanvas().CurrentNode().GetDestination();
			var pointArray = new List<Point>(4);
			Point point = default;
			bool num = false;
			var chArray = new char[1]
			{
				','
			};
			// Tokens are separated by single spaces. L, M, Z and z switch to absolute points, and
			// l and m switch to points relative to the previous one. For example, "M 0,0 l 10,0
			// 0,5 -10,0 z" yields (0,0), (10,0), (10,5), (0,5).
			foreach (string str1 in data.Split(' '))
			{
				if (str1.Length == 1)
					switch (str1[0])
					{
						case 'L':
						case 'M':
						case 'Z':
						case 'z':
							num = false;
							continue;
						case 'l':
						case 'm':
							num = true;
							continue;
					}
				int count = pointArray.Count;
				// The limit of 3 makes "1,2,3" split into three parts, so it is rejected instead
				// of being read as a pair.
				string[] strArray = str1.Split(chArray, 3);
				if (strArray.Length == 2)
				{
					NumberFormatInfo invariantInfo = NumberFormatInfo.InvariantInfo;
					if (double.TryParse(strArray[0], NumberStyles.Float, invariantInfo, out var result1) && double.TryParse(strArray[1], NumberStyles.Float, invariantInfo, out var result2))
					{
						point = !num ? new Point(result1, result2) : new Point(point.X + result1, point.Y + result2);
						pointArray.Add(point);
					}
				}

				// Each token that is not a command letter must add exactly one point, so a bad
				// number or a stray single character throws.
				if (pointArray.Count != count + 1)
					throw new InvalidOperationException("Invalid ImageResize bbox");
			}

			if (pointArray.Count != 4)
				throw new InvalidOperationException("Invalid ImageBounds format");
			// The rectangle spans opposite corners 0 and 2; for the example path that is (0,0) to
			// (10,5), giving width 10 and height 5.
			this.area = new Rect(pointArray[0], pointArray[2]);
			
			// A zero width or height from a degenerate outline is rejected.
			if (this.area.Width <= 0.0 || this.area.Height <= 0.0)
				throw new InvalidOperationException("Invalid ImageBounds rect specified.");
		}
		else
			area = this.pageWriter.GetContentBounds();
		ComputeOutputSize();
	}

	public void ComputeOutputSize()
	{
		// Bounds under 256 on both sides are rasterized at 96 DPI with ceiled sizes. Otherwise the
		// longer side is fixed at 256 pixels and the DPI is scaled down. For example, 1024×512
		// gives iw=256, ih=ceil(256/2)=128 and ir=ceil(96*256/1024)=24. Equal sides of 256 or more
		// take the height branch.
		if (GetBounds().Width < 256.0 && GetBounds().Height < 256.0)
		{
			this.iw = (int)Math.Ceiling(GetBounds().Width);
			this.ih = (int)Math.Ceiling(GetBounds().Height);
			this.ir = 96;
		}
		else
		{
			if (GetBounds().Width > GetBounds().Height)
			{
				this.iw = (int)Math.Ceiling(256.0);
				this.ih = (int)Math.Ceiling(this.iw / GetAspectRatio());
				this.ir = (int)Math.Ceiling(96.0 * this.iw / GetBounds().Width);
			}
			else
			{
				this.ih = (int)Math.Ceiling(256.0);
				this.iw = (int)Math.Ceiling(this.ih * GetAspectRatio());
				this.ir = (int)Math.Ceiling(96.0 * this.ih / GetBounds().Height);
			}
		}
	}

	public void AddChild(XmlElement2 element)
	{
		// Appends to whichever node is current on the stack, which is not necessarily pageCanvas.
		this.nodeStack.CurrentNode().GetChildren().Add(element);
	}

	public void Render(StrokeParameters parameters)
	{
		if (GetRenderContext().GetIsReadOnly())
			AddMask(parameters);
		else
			AnalyzeVectorGraphic(parameters);
	}
	
	public RectElementBase CreateDrawing(bool offset)
	{
		// The target always starts at the origin, and the bounds keep the page location only when
		// offset is true.
		var target = new Rect(0.0, 0.0, GetBounds().Width, GetBounds().Height);
		var bounds = new Rect(offset ? GetBounds().Location : default, GetBounds().Size);
		
		// uri is set only by AddMask, so after a mask render the drawing refers to the stored PNG
		// part.
		if (this.uri != null)
		{
			return new KeyedAttributeWriter(this.uri, target, bounds);
		}
		return new RegionElement(GetRootContainer(), target, bounds);
	}

	private void AnalyzeVectorGraphic(StrokeParameters parameters) { }

	/// <summary>
	/// Runs on the helper STA thread: slot 0 receives any exception and slot 1 the pixel buffer, so
	/// AddMask can rethrow on the caller's thread.
	/// </summary>
	private void CanvasRenderCallback(object o)
	{
		object[] objArray = (object[])o;
		try
		{
			objArray[1] = this.RenderCanvasToMemory();
		}
		catch (Exception ex)
		{
			objArray[0] = ex;
		}
	}
	
	[SecuritySafeCritical]
	private void AddMask(StrokeParameters parameters)
	{
		byte[] buffer;
		// WPF rendering needs an STA thread, so other callers render on a new STA thread and block
		// on Join until it finishes.
		if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
		{
			Thread thread = new (this.CanvasRenderCallback);
			object[] objArray = new object[2];
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start(objArray);
			thread.Join();
			if (objArray[0] is Exception ex)
				throw IGException.Create(ex.Message, ex);
			buffer = (byte[])objArray[1];
		}
		else
			buffer = this.RenderCanvasToMemory();
		ColorSpaceMap colorSpace = GetRenderContext().GetState().GetColorSpaceMap();
		// The mask is written as RGB pixels, so the color space is forced to DeviceRGB, and
		// setting it is checked to have taken effect.
		if (colorSpace.GetKind() != ColorSpaceKind.DeviceRGB)
		{
			colorSpace.SetKind(ColorSpaceKind.DeviceRGB);
			if (colorSpace.GetKind() != ColorSpaceKind.DeviceRGB)
			{
				throw new InvalidOperationException(
					"Unable to apply smask");
			}
		}
		// The pixels are converted in place so that alpha holds luminance before the PNG is
		// encoded.
		SeMask(buffer, parameters.GetScale(), GetRenderContext().GetState().GetComponents());
		// The stride is width*4 because Pbgra32 uses four bytes per pixel.
		BitmapSource bitmapSource = 
			BitmapSource.Create(GetPixelWidth(), GetPixelHeight(), GetDpi(), GetDpi(),
				PixelFormats.Pbgra32, null, buffer, GetPixelWidth() * 4);
		bitmapSource.Freeze();
		PngBitmapEncoder pngBitmapEncoder = new PngBitmapEncoder();
		pngBitmapEncoder.Frames.Add(BitmapFrame.Create(bitmapSource));
		// The part name is built from the render context's level.
		this.uri = "/" + GetRenderContext().GetLevel().ToString();
		this.pageWriter.GetPartWriter().AddBitmapImage(this.pageWriter.GetPageWriter(), this.uri, XpsImageType.PngImageType, pngBitmapEncoder);
	}

	public static byte[] ExtractPixels(BitmapSource bitmapSource, out PixelFormat pixelFormat, out int stride)
	{
		// Conversion to Pbgra32 guarantees the 4-byte layout that the stride and the luminance
		// pass rely on. With scale 1.0 the pixels keep their color and alpha is replaced by
		// luminance.
		if (bitmapSource.Format != PixelFormats.Pbgra32)
			bitmapSource = new FormatConvertedBitmap(bitmapSource, PixelFormats.Pbgra32, null, 0.0);
		pixelFormat = PixelFormats.Pbgra32;
		int num = bitmapSource.PixelWidth * 4;
		stride = num;
		byte[] pixels = new byte[num * bitmapSource.PixelHeight];
		bitmapSource.CopyPixels(pixels, num, 0);
		SeMask(pixels, 1.0, null);
		return pixels;
	}

	private Canvas CreateCanvas(ElementGroup canvasElement)
	{
		MemoryStream memoryStream = new ();
		try
		{
			// Disposing the XmlWriter flushes its output into the stream before the stream is
			// rewound and parsed.
			using (XmlWriter writer = XmlWriter.Create(memoryStream))
				canvasElement.WriteXmlWithOptions(this.pageWriter.GetPartWriter(), writer, this.pageWriter.GetImageStore());
			memoryStream.Seek(0L, SeekOrigin.Begin);
			ParserContext parserContext = new ();
			parserContext.XmlnsDictionary.Add(string.Empty, "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
			parserContext.XmlnsDictionary.Add("x", "http://schemas.microsoft.com/winfx/2006/xaml");
			// Relative URIs in the loaded XAML resolve against this base, which embeds the package
			// URI with its slashes replaced by commas.
			parserContext.BaseUri = 
				new Uri("http://storepath/" + 
				        this.pageWriter.GetPackageUri().AbsoluteUri.Replace('/', ',') + 
				        "/CanvasStartCanvasEnd.xaml");
			Canvas canvas = (Canvas)XamlReader.Load(memoryStream, parserContext);
			// Shifts the canvas so that the area's top-left corner lands on pixel (0,0).
			canvas.RenderTransform = new TranslateTransform(-this.area.X, -this.area.Y);
			return canvas;
		}
		finally
		{
			memoryStream.Dispose();
		}
	}

	private byte[] RenderCanvasToMemory()
	{
		string pathName;
		Canvas canvasElement = CreateCanvas(GetRootContainer());
		Uri uri = null;
		// Only top-level Glyphs whose FontUri contains "Microsoft" are redirected. The replacement
		// URI is computed once and reused. It is the Fonts folder plus arialuni.ttf; if that path
		// is missing or at most 9 characters, it is the Windows folder plus Fonts and
		// arialuni.ttf; if that is missing or too short, it is the fixed "C:\\Windows\\Fonts"
		// folder.
		foreach (object child in canvasElement.Children)
		{
			if (child is Glyphs glyphs && glyphs.FontUri.ToString().Contains("Microsoft"))
			{
				if (uri == null)
				{
					pathName = NativeInterop.GetSpecialFolderPath(Environment.SpecialFolder.Fonts);
					if (pathName != null)
						pathName = System.IO.Path.Combine(pathName, "arialuni.ttf");
					if (pathName == null || pathName.Length <= 9)
					{
						pathName = NativeInterop.GetSpecialFolderPath(Environment.SpecialFolder.Windows);
						if (pathName != null)
							pathName = System.IO.Path.Combine(pathName, "Fonts");
						if (pathName == null || pathName.Length <= 5)
							pathName = "C:\\Windows\\Fonts";
						else
							pathName = System.IO.Path.Combine(pathName, "arialuni.ttf");
					}
					uri = new Uri(pathName);
				}
				glyphs.FontUri = uri;
			}
		}
		// Layout has to run before RenderTargetBitmap.Render, or the canvas would be drawn without
		// measured sizes.
		canvasElement.Measure(GetBounds().Size);
		canvasElement.Arrange(new Rect(new Point(), GetBounds().Size));
		canvasElement.UpdateLayout();
		RenderTargetBitmap renderTargetBitmap = new (GetPixelWidth(), GetPixelHeight(), GetDpi(), GetDpi(), PixelFormats.Pbgra32);
		renderTargetBitmap.Render(canvasElement);
		renderTargetBitmap.Freeze();
		int num = GetPixelWidth() * 4;
		byte[] pixels = new byte[num * GetPixelHeight()];
		renderTargetBitmap.CopyPixels(pixels, num, 0);
		return pixels;
	}

	/// <summary>
	/// The bytes are in BGRA order: index is blue, +1 green, +2 red and +3 alpha. With scale 1,
	/// alpha becomes 0.3R+0.59G+0.11B rounded, so pure red (255,0,0) gives 77.
	/// </summary>
	private static void SeMask(byte[] buffer, double scale, double[] color)
	{
		if (scale == 1.0)
		{
			for (int index = 0; index < buffer.Length; index += 4)
			{
				byte num1 = (byte)((0.3 * buffer[index + 2]) + (0.59 * buffer[index + 1]) + 
				                   (0.11 * buffer[index]) + 0.5);
				buffer[index + 3] = num1;
			}
		}
		else
		{
			// Otherwise each channel is blended toward the color (components clamped to 0..1, with
			// color[0] applied to red) by 1-scale, and alpha is then taken as the luminance of the
			// blended values. For example, with scale 0.5 and no color, red 200 becomes 100.
			double num1 = 0.0;
			double num2 = 0.0;
			double num3 = 0.0;
			if (color != null)
			{
				double num4 = color[0];
				double num5 = num4 < 0.0 ? 0.0 : (num4 > 1.0 ? 1.0 : num4);
				double num6 = color[1];
				double num7 = num6 < 0.0 ? 0.0 : (num6 > 1.0 ? 1.0 : num6);
				double num8 = color[2];
				double num9 = num8 < 0.0 ? 0.0 : (num8 > 1.0 ? 1.0 : num8);
				num1 = num5;
				num2 = num7;
				num3 = num9;
			}
			double num10 = num1 * (1.0 - scale) * byte.MaxValue;
			double num11 = num2 * (1.0 - scale) * byte.MaxValue;
			double num12 = num3 * (1.0 - scale) * byte.MaxValue;
			for (int index = 0; index < buffer.Length; index += 4)
			{
				double num13 = buffer[index + 2] * scale + num10;
				double num14 = buffer[index + 1] * scale + num11;
				double num15 = buffer[index] * scale + num12;
				buffer[index] = (byte)(num15 + 0.5);
				buffer[index + 1] = (byte)(num14 + 0.5);
				buffer[index + 2] = (byte)(num13 + 0.5);
				byte num16 = (byte)((0.3 * num13) + (0.59 * num14) + (0.11 * num15) + 0.5);
				buffer[index + 3] = num16;
			}
		}
	}

	/// <summary>
	/// Descends while a group has exactly one child. It returns the final leaf if it is a
	/// LineStyle, and null when a level has zero or several children or the leaf has another type.
	/// </summary>
	public LineStyle FindSingleLeaf()
	{
		ElementGroup group = GetRootContainer();
		while (group.GetChildren().Count == 1)
		{
			XmlElement2 element = group.GetChildren()[0];
			group = element as ElementGroup;
			if (group == null)
				return element as LineStyle;
		}
		return null;
	}

	public ElementGroup GetRootContainer() => this.pageCanvas;

	public CellOptions GetRenderContext() => this.graphics;

	public NodeStack GetElementTree() => this.nodeStack;

	public Rect GetBounds() => this.area;

	public double GetAspectRatio() => GetBounds().Width / GetBounds().Height;

	public int GetPixelWidth() => this.iw;

	public int GetPixelHeight() => this.ih;

	public int GetDpi() => this.ir;
}
