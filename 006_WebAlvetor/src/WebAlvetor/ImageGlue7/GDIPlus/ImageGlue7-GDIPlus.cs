using System;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ImageGlue.Internal;

namespace WebAlvetor.ImageGlue7.GDIPlus {
	/// <summary>
	/// Wrap a canvas in a System.Drawing Graphics context.
	/// </summary>
	[Category("Component")]
	[Description("Wrap a canvas in a System.Drawing Graphics object.")]
	public sealed class CanvasWrapper : IDisposable {
		/// <summary>
		/// Exposes a canvas as a GDI+ Graphics. The canvas is rendered to an image, drawing goes
		/// through that image's device context, and Unwrap draws the image back onto the canvas.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Canvas mCanvas;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XImage mImage;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private System.Drawing.Graphics mGraphics;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr mHDC=IntPtr.Zero;

		/// <summary>
		/// CanvasWrapper constructor.
		/// </summary>
		[Category("Operation")]
		[Description("CanvasWrapper constructor.")]
		public CanvasWrapper(Canvas inCanvas) {
			if(inCanvas==null) {
				throw IGException.Create(ManifestStrings.ResolveString(-42394383));
			}
			
			mCanvas=inCanvas;
			mImage=mCanvas.ToImage();
			// The image is rasterized before its pointer is taken and wrapped as an HDC.
			mImage.Rasterize();
			mHDC=mImage.RealImage.AcquirePointer();
			mGraphics=System.Drawing.Graphics.FromHdc(mHDC);
		}

		/// <summary>
		/// Unwraps the canvas.
		/// </summary>
		[Category("Operation")]
		[Description("Unwraps the canvas.")]
		public void Unwrap() {
			// The Graphics is disposed before the pointer is released, so no drawing is left
			// pending on the HDC.
			if (mGraphics!=null) {
				mGraphics.Dispose();
				mGraphics=null;
			}
			Canvas aCanvas=mCanvas;
			// mCanvas is cleared before drawing. A second Unwrap, including Dispose after Unwrap,
			// then does not draw again.
			mCanvas=null;
			if (mImage!=null) {
				mImage.RealImage.ReleasePointer();
				if (aCanvas==null) {
					mImage.Dispose();
					mImage=null;
				} else {
					try {
						aCanvas.DrawImage(mImage,new DrawOptions(aCanvas));
					} finally {
						mImage.Dispose();
						mImage=null;
					}
				}
			}
		}
		
		/// <summary>
		/// The System.Drawing graphics context
		/// </summary>
		[Category("Settings")]
		[Description("The System.Drawing graphics context")]
		public System.Drawing.Graphics Graphics {
			get {
				return mGraphics;
			}
		}

		void IDisposable.Dispose() {
			Unwrap();
		}
	}
	/// <summary>
	/// Wrap a System.Drawing Graphics context in a Canvas.
	/// </summary>
	[Category("Component")]
	[Description("Wrap a System.Drawing Graphics context in a Canvas.")]
	public sealed class GraphicsWrapper : IDisposable {
		/// <summary>
		/// Exposes a Graphics as a canvas. Its current contents are copied into a new canvas, and
		/// Unwrap draws the canvas back onto the Graphics.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Canvas mCanvas;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private System.Drawing.Graphics mGraphics;

		/// <summary>
		/// GraphicsWrapper constructor.
		/// </summary>
		[Category("Operation")]
		[Description("GraphicsWrapper constructor.")]
		public GraphicsWrapper(System.Drawing.Graphics inGraphics) {
			if (inGraphics==null) {
				throw IGException.Create(ManifestStrings.ResolveString(-42394246));
			}
			mGraphics=inGraphics;
			using(XImage aImg=new XImage(new ManagedImage())) {
				// Flush so that pending GDI+ drawing reaches the device context before it is read.
				mGraphics.Flush();
				IntPtr aDC = mGraphics.GetHdc();
				try {
					aImg.RealImage.SetNativePointer(aDC);
					mCanvas=new Canvas();
					DrawOptions aOpt=new DrawOptions(mCanvas);
					aOpt.Transparency=true;
					aImg.SetDefaultBoundingBox();
					aImg.Draw(mCanvas,aOpt);
				} finally {
					// The HDC is released once the image has been drawn from it, and before the
					// Graphics is used again, because GDI+ rejects calls while it is held.
					mGraphics.ReleaseHdc(aDC);
				}
			}
		}

		/// <summary>
		/// Unwraps a System.Drawing Graphics context from an ImageGlue Canvas.
		/// </summary>
		[Category("Operation")]
		[Description("Unwraps a System.Drawing Graphics context from an ImageGlue Canvas.")]
		public void Unwrap() {
			byte[] aBits=null;
			double aBitsWidth=0;
			double aBitsHeight=0;
			if (mCanvas!=null) {
				if (mGraphics!=null) {
					// Export only while there is still a Graphics to draw onto. Alpha keeps
					// transparent areas from covering the destination.
					mCanvas.Export.UseAlpha=true;
					aBits = mCanvas.GetAs(ManifestStrings.ResolveString(-42287519));
					aBitsWidth = mCanvas.Width;
					aBitsHeight = mCanvas.Height;
				}
				mCanvas.Dispose();
				mCanvas=null;
			}
			if (mGraphics!=null) {
				System.Drawing.Graphics aDest=mGraphics;
				// The Graphics is not disposed because it belongs to the caller. Clearing it first
				// makes a second Unwrap a no-op.
				mGraphics=null;
				if (aBits!=null) {
					using(System.Drawing.Bitmap aSrc=new System.Drawing.Bitmap(new MemoryStream(aBits))) {
						// Drawn at the origin, scaled to the canvas width and height.
						aDest.DrawImage(aSrc,0,0,(float)aBitsWidth,(float)aBitsHeight);
					}
				}
			}
		}

		/// <summary>
		/// The Canvas.
		/// </summary>
		[Category("Settings")]
		[Description("The Canvas.")]
		public Canvas Canvas {
			get {
				return mCanvas;
			}
		}

		void IDisposable.Dispose() {
			Unwrap();
		}
	}
}
