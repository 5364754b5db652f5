using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace WebAlvetor.ImageGlue6.GDIPlus {
    /// <summary>
    /// An object that wraps a Graphics object in a Canvas.
    /// </summary>
    [Category("Component"), Description("An object that wraps a Graphics object in a Canvas.")]
    public class GraphicsWrapper : Component {

        // members
        private Canvas mCanvas = null;
        private Graphics mGraphics = null;

        /// <summary>
        /// Initializes a new instance of the GraphicsWrapper class.
        /// </summary>
        public GraphicsWrapper() {
        }
        /// <summary>
        /// Wraps a Graphics object in a Canvas.
        /// </summary>
        /// <param name="inGraphics">The graphics object to wrap.</param>
        /// <returns>The wrapping canvas.</returns>
        [Category("Operation"), Description("Wraps a Graphics object in a Canvas.")]
        public virtual Canvas Wrap(ref Graphics inGraphics) {
            if (inGraphics == null) {
                throw IGException.Create(ManifestStrings.ResolveString(-42394246));
            }
            // Only one Graphics can be wrapped at a time; Unwrap clears the field so the wrapper
            // can be reused.
            if (mGraphics != null) {
                throw IGException.Create(ManifestStrings.ResolveString(-42394288));
            }
            // The field is assigned before the try block, so if wrapping throws, the wrapper still
            // counts as holding this Graphics and a second Wrap fails.
            mGraphics = inGraphics;
            ImageLoader2 mLoader = null;
            System.IntPtr mHDC = System.IntPtr.Zero;
            try {
                mLoader = new ImageLoader2(new ManagedImage());
                // Pending drawing is flushed before the HDC is taken, so that content is part of
                // what the canvas reads.
                mGraphics.Flush();
                mHDC = mGraphics.GetHdc();
                mLoader.GetSource().SetNativePointer(mHDC);
                mCanvas = new Canvas();
                ImageRenderOptions mOptions = new ImageRenderOptions(mCanvas);
                // The canvas is marked as having alpha before its viewport is computed from the
                // device context.
                mOptions.SetHasAlpha(true);
                mLoader.ComputeViewport(mCanvas, mOptions);
            } finally {
                if (mLoader != null) {
                    mLoader.Dispose();
                }
                if (mHDC != System.IntPtr.Zero) {
                    mGraphics.ReleaseHdc(mHDC);
                }
            }
            return mCanvas;
        }
        /// <summary>
        /// Unwraps a GDI+ Graphics context from an ImageGlue Canvas.
        /// </summary>
        /// <param name="inCanvas">The ImageGlue canvas to unwrap.</param>
        /// <returns>The unwrapped GDI+ Graphics object.</returns>
        [Category("Operation"), Description("Unwraps a GDI+ Graphics context from an ImageGlue Canvas.")]
        public virtual Graphics Unwrap(ref Canvas inCanvas) {
            Graphics mResult = mGraphics;
            // Only the canvas returned by Wrap is accepted; a mismatch throws before the Graphics
            // is drawn on.
            if (mCanvas != inCanvas) {
                throw IGException.Create(ManifestStrings.ResolveString(-42394186));
            }

            // The canvas is encoded into a byte array and decoded as a GDI+ Bitmap, then drawn
            // back onto the original Graphics at the canvas size.
            using (System.IO.MemoryStream mStream = new System.IO.MemoryStream(mCanvas.GetAs(ManifestStrings.ResolveString(-42287519), ManifestStrings.ResolveString(-42394131))))
            using (Bitmap mBitmap = new Bitmap(mStream)) {
                mGraphics.DrawImage(mBitmap, 0, 0, mCanvas.Width, mCanvas.Height);
            }

            mGraphics = null;
            mCanvas = null;
            return mResult;
        }
    }
}
