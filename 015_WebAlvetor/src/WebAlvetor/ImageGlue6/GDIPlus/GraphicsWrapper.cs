using WebAlvetor.ImageGlue6;

namespace WebAlvetor.ImageGlue6.GDIPlus
{
	/// <summary>
	/// An object that wraps a Graphics object in a Canvas.
	/// </summary>
	[System.ComponentModel.Category("Component"), System.ComponentModel.Description("An object that wraps a Graphics object in a Canvas.")]
	public class GraphicsWrapper : System.ComponentModel.Component
	{
		/// <summary>
		/// Unwraps a GDI+ Graphics context from an ImageGlue Canvas.
		/// </summary>
		[
		System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Unwraps a GDI+ Graphics context from an ImageGlue Canvas.")
		]
		public virtual System.Drawing.Graphics Unwrap(ref Canvas inCanvas)
		{
			System.Drawing.Graphics graphics = mGraphics;
			// The canvas must be the same instance this wrapper holds, compared by reference.
			if ((object)inCanvas != (object)mCanvas)
			{
				throw IGException.Create(StringTable.adwg(1990429848));
			}
			byte[] bDIB = mCanvas.GetAs(StringTable.adwg(1990209359), StringTable.adwg(1990429891));
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(new System.IO.MemoryStream(bDIB));
			// The canvas is drawn at the origin and scaled to its own width and height in the
			// target Graphics.
			mGraphics.DrawImage(bitmap, 0.0f, 0.0f, (float)mCanvas.Width, (float)mCanvas.Height);
			// Clearing both fields ends the pairing, so a second Unwrap with the same canvas fails
			// the reference check unless a new pairing is made.
			mGraphics = null;
			mCanvas = null;
			return graphics;
		}

		System.Drawing.Graphics mGraphics = null;

		Canvas mCanvas = null;

	}
}
