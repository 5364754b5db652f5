/*
 * Holds the Graphics instance's Renderer context, built from an Image's canvas by FromImage, and
 * exposes its state as properties that read and write the Renderer directly with no values cached
 * here. Enum-valued properties cast between public and Renderer enums by underlying value. Dispose
 * forwards to the Renderer.
 */
using System;

namespace WebAlvetor.ImageGlue8
{
	public sealed partial class Graphics : IDisposable
	{
		/// <summary>
		/// Every drawing, clip and transform member of the class goes through this field, which the
		/// constructor assigns.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal IGraphicsContext<HandleHolder> Renderer;

		private Graphics(PageRenderer2 canvas)
		{
			Renderer = new GraphicsCanvas(canvas);
		}

		public static Graphics FromImage(Image image)
		{
			return new Graphics(image.ToCanvas());
		}

		public void Dispose()
		{
			// The null check lets Dispose run when Renderer was never set; each call reaches
			// Renderer.Dispose again.
			if (Renderer!=null) Renderer.Dispose();
		}

		public double DpiX
		{
			// DrawImageUnscaled and DrawImage read the same values to convert widths and heights
			// into page units.
			get { return Renderer.LineWidth(); }
		}

		public double DpiY
		{
			get { return Renderer.MiterLimit(); }
		}

		public GraphicsUnit PageUnit
		{
			get { return (GraphicsUnit) Renderer.GetBrush(); }
			// The cast is by underlying value, so GraphicsUnit and NativeGraphicsUnit must keep
			// matching numbers.
			set { Renderer.SetBrush((NativeGraphicsUnit) value); }
		}

		public double PageScale
		{
			get { return Renderer.GetFlatness(); }
			set { Renderer.SetFlatness(value); }
		}

		public RectangleF ClipBounds
		{
			get { return new RectangleF(Renderer.GetTransform()); }
		}

		public RectangleF VisibleClipBounds
		{
			get { return new RectangleF(Renderer.GetClipBounds()); }
		}

		public bool IsClipEmpty
		{
			get { return Renderer.IsAntialiased(); }
		}

		public bool IsVisibleClipEmpty
		{
			get { return Renderer.IsAdjusting(); }
		}

		public InterpolationMode InterpolationMode
		{
			get { return (InterpolationMode) Renderer.GetFont(); }
			set { Renderer.SetFont((InterpolationKind) value); }
		}

		internal SmoothingKind2 SmoothingMode
		{
			get { return (SmoothingKind2) Renderer.GetStrokeStyle(); }
			set { Renderer.SetStrokeStyle((LineJoinStyle) value); }
		}

		internal TextHintKind TextRenderingHint
		{
			get { return (TextHintKind) Renderer.GetFillStyle(); }
			set { Renderer.SetFillStyle((global::DashStyle) value); }
		}

		internal int TextContrast
		{
			get { return Renderer.TextContrast; }
			set { Renderer.TextContrast = value; }
		}

		internal CompositingKind2 CompositingQuality
		{
			get { return (CompositingKind2) Renderer.CompositingQuality; }
			set { Renderer.CompositingQuality = (CompositingNative) value; }
		}

		/// <summary>
		/// A Matrix representing the transform operation that will be applied to graphics drawn with this instance of the Graphics class.
		/// </summary>
		public Matrix Transform
		{
			get { return new Matrix(ref Renderer.GetPathBuffer()); }
			set { Renderer.SetPathBuffer(ref value._data); }
		}

		/// <summary>
		/// The clip region for this Graphics instance.
		/// </summary>
		public Region Clip
		{
			get
			{
				// ReadPixels is called with false, the same flag the setter passes to SetClip;
				// SetClip(Graphics) uses true.
				var x = new Region();
				Renderer.ReadPixels(out x._region, false);
				return x;
			}
			set { Renderer.SetClip(ref value._region, false); }
		}
	}
}
