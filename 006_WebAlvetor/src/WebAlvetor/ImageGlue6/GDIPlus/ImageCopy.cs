using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;

	namespace WebAlvetor.ImageGlue6.GDIPlus {
		/// <summary>
		/// Methods for copying between Bitmaps and Canvases.
		/// </summary>
		[Category("Component"), Description("Methods for copying between Bitmaps and Canvases.")]
		public class ImageCopy : Component {

			//constructors
			/// <summary>
			/// Initializes a new instance of the ImageCopy class.
			/// </summary>
			public  ImageCopy() {}

			//static methods
			/// <summary>
			/// Creates a GDI+ Bitmap from an ImageGlue Canvas object.
			/// </summary>
			/// <param name="inCanvas">The source canvas object.</param>
			[Category("Operation"), Description("Creates a GDI+ Bitmap from an ImageGlue Canvas object.")]
			static public Bitmap MakeBitmap(Canvas inCanvas) {
				// Zero-sized canvases are rejected before any data is requested from them.
				if(inCanvas.Width == 0 || inCanvas.Height == 0) {
					throw IGException.Create(ManifestStrings.ResolveString(-42394126));
				}

				byte[] mData;
				// Canvases of the two depths tested here are exported with different arguments
				// from all other depths.
				if(inCanvas.Depth == ManifestStrings.ResolveString(-42399818) || inCanvas.Depth == ManifestStrings.ResolveString(-42399871)) {
					mData = inCanvas.GetAs(ManifestStrings.ResolveString(-42397142), ManifestStrings.ResolveString(-42394131));
				} else {
					mData = inCanvas.GetAs(ManifestStrings.ResolveString(-42397126), string.Empty);
				}

				return (Bitmap)System.Drawing.Image.FromStream(new System.IO.MemoryStream(mData));
			}
			/// <summary>
			/// Creates an ImageGlue Canvas object from a GDI+ Bitmap.
			/// </summary>
			/// <param name="inBitmap">The source Bitmap.</param>
			[Category("Operation"), Description("Creates an ImageGlue Canvas object from a GDI+ Bitmap.")]
			static public Canvas MakeCanvas(Bitmap inBitmap) {
				// Zero-sized bitmaps are rejected before any encoding is done.
				if(inBitmap.Width == 0 || inBitmap.Height == 0) {
					throw IGException.Create(ManifestStrings.ResolveString(-42397174));
				}

				// The starting capacity is an estimate: three bytes per pixel plus 200 bytes, e.g.
				// a 100x50 bitmap gives 15,200 bytes. The stream grows if the saved data is
				// larger.
				System.IO.MemoryStream mStream = new System.IO.MemoryStream(inBitmap.Width * inBitmap.Height * 3 + 200);
				inBitmap.Save(mStream, ImageFormat.Bmp);
				// GetBuffer still returns the buffer after Close, but its length can be larger
				// than the data written, so trailing bytes may be passed along.
				mStream.Close();

				Canvas mCanvas = new Canvas();
				mCanvas.DrawData(mStream.GetBuffer(), ManifestStrings.ResolveString(-42287554), string.Empty);

				return mCanvas;
			}
		}
	}
