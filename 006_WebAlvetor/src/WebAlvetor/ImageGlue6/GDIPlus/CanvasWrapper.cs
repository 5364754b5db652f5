using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace WebAlvetor.ImageGlue6.GDIPlus {
    /// <summary>
    /// An object that wraps a Canvas in a Graphics object.
    /// </summary>
    [Category("Component"), Description("An object that wraps a Canvas in a Graphics object.")]
    public class CanvasWrapper : Component {

        // members
        private Canvas mCanvas = null;
        private Graphics mGraphics = null;
        private System.IntPtr mHDC = System.IntPtr.Zero;

        /// <summary>
        /// Initializes a new instance of the CanvasWrapper class.
        /// </summary>
        public CanvasWrapper() {

        }
        /// <summary>
        /// Wraps a Canvas in a Graphics object.
        /// </summary>
        [Category("Operation"), Description("Wraps a Canvas in a Graphics object.")]
        public virtual Graphics Wrap(ref Canvas inCanvas) {
            if (inCanvas == null) {
                throw IGException.Create(ManifestStrings.ResolveString(-42394383));
            }
            // Only one canvas can be wrapped at a time; Unwrap must be called before this wrapper
            // is reused.
            if (mCanvas != null) {
                throw IGException.Create(ManifestStrings.ResolveString(-42394327));
            }
            mCanvas = inCanvas;
            // The canvas is rendered to its internal bitmap first so that the pointer acquired
            // next refers to current pixel data.
            mCanvas.RenderToInternalBitmap();
            mHDC = mCanvas.CurrentImage.AcquirePointer();
            mGraphics = Graphics.FromHdc(mHDC);
            // The caller's reference is cleared so the canvas can only be reached through this
            // wrapper until Unwrap hands it back.
            inCanvas = null;
            return mGraphics;
        }
        /// <summary>
        /// Unwraps the Canvas from the Graphics object.
        /// </summary>
        /// <param name="inGraphics">The Graphics object.</param>
        /// <returns>The Canvas.</returns>
        [Category("Operation"), Description("Unwraps the Canvas from the Graphics object.")]
        public virtual Canvas Unwrap(ref Graphics inGraphics) {
            Canvas mResult = mCanvas;
            // Only the Graphics returned by Wrap is accepted; any other instance, including null,
            // throws and leaves this wrapper's state unchanged.
            if (mGraphics != inGraphics) {
                throw IGException.Create(ManifestStrings.ResolveString(-42394359));
            }
            // The Graphics is disposed before the pointer is released, reversing the order in
            // which Wrap acquired them.
            inGraphics.Dispose();
            mCanvas.CurrentImage.ReleasePointer();
            mHDC = System.IntPtr.Zero;
            mGraphics = inGraphics = null;
            // This runs after the Graphics is disposed, so drawing done through it is in the
            // bitmap before the canvas takes it back.
            mCanvas.ReplaceWithBitmap();
            mCanvas = null;
            return mResult;
        }
    }
}
