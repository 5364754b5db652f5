using System;
using WebAlvetor.ImageGlue6;
using WebAlvetor.ImageGlue6.Internal;

namespace WebAlvetor.ImageGlue6.GDIPlus
{
	/// <summary>
	/// An object that wraps a Canvas in a GDI+ Graphics object.
	/// </summary>
	[System.ComponentModel.Category("Component"), System.ComponentModel.Description("An object that wraps a Canvas in a Graphics object.")]
	public class CanvasWrapper : System.ComponentModel.Component
	{
		/// <summary>
		/// Wraps a Canvas in a Graphics object.
		/// </summary>
		/// <param name="inCanvas">An ImageGlue Canvas object.</param>
		[
		System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Wraps a Canvas in a Graphics object.")
		]
		public virtual System.Drawing.Graphics Wrap(ref Canvas inCanvas)
		{
			// A null canvas is rejected before any state changes, so a failed call leaves the
			// wrapper unchanged.
			if (inCanvas == null)
			{
				throw IGException.Create(StringTable.adwg(1990430175));
			}
			// Only one canvas can be wrapped at a time; Unwrap must run before this wrapper takes
			// another.
			if (mCanvas != null)
			{
				throw IGException.Create(StringTable.adwg(1990429703));
			}
			mCanvas = inCanvas;
			// The canvas is rendered to its internal bitmap before the device context is taken, so
			// drawing through the Graphics reaches that bitmap.
			mCanvas.RenderToInternalBitmap();
			mHDC = (IntPtr)mCanvas.CurrentImage.oaj();
			mGraphics = System.Drawing.Graphics.FromHdc(mHDC);
			// The caller's reference is cleared because the wrapper now holds the canvas until
			// Unwrap returns it.
			inCanvas = null;
			return mGraphics;
		}
		/// <summary>
		/// Unwraps the Canvas from the Graphics object.
		/// </summary>
		/// <param name="inGraphics">The GDI+ Graphics object returned from the Wrap method.</param>
		/// <returns>
		/// An ImageGlue Canvas object containing the new Graphics.
		/// </returns>
		[
		System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Unwraps the Canvas from the Graphics object.")
		]
		public virtual Canvas Unwrap(ref System.Drawing.Graphics inGraphics)
		{
			Canvas canvas = mCanvas;
			// Only the exact Graphics instance returned by Wrap is accepted, compared by
			// reference.
			if ((object)inGraphics != (object)mGraphics)
			{
				throw IGException.Create(StringTable.adwg(1990429735));
			}
			// The Graphics is disposed before this runs and the handle is cleared, reversing the
			// order used in Wrap.
			inGraphics.Dispose();
			mCanvas.CurrentImage.oak();
			inGraphics = mGraphics = null;
			mHDC = IntPtr.Zero;
			// Clearing the fields before returning lets this wrapper accept another Wrap call.
			mCanvas.ReplaceWithBitmap();
			mCanvas = null;
			return canvas;
		}

		System.Drawing.Graphics mGraphics = null;

		Canvas mCanvas = null;

		IntPtr mHDC = IntPtr.Zero;

	}

}
