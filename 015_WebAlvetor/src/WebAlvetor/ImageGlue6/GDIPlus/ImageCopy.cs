/*
 * Converts between GDI+ bitmaps and Canvas objects by passing encoded image bytes through memory
 * streams. MakeBitmap asks the canvas for its bytes in one of two encodings, picked by the canvas
 * depth, and decodes them with Image.FromStream. MakeCanvas saves the bitmap as BMP and draws
 * those bytes onto a new Canvas. Both methods reject zero width or height before converting.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using WebAlvetor.ImageGlue6;

namespace WebAlvetor.ImageGlue6.GDIPlus
{
	/// <summary>
	/// Methods for copying between Bitmaps and Canvases.
	/// </summary>
	[System.ComponentModel.Category("Component"), System.ComponentModel.Description("Methods for copying between Bitmaps and Canvases.")]
	public class ImageCopy : System.ComponentModel.Component
	{
		/// <summary>
		/// Creates a GDI+ Bitmap from an ImageGlue Canvas object.
		/// </summary>
		[
		System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Creates a GDI+ Bitmap from an ImageGlue Canvas object.")
		]
		public static System.Drawing.Bitmap MakeBitmap(Canvas inCanvas)
		{
			if (inCanvas.Width == 0 || inCanvas.Height == 0)
			{
				throw IGException.Create(StringTable.adwg(1990429916));
			}
			byte[] data;
			// The two depth values listed here take the first GetAs form, and every other depth
			// takes the second.
			if (inCanvas.Depth == StringTable.adwg(1990432408) || inCanvas.Depth == StringTable.adwg(1990432431))
			{
				data = inCanvas.GetAs(StringTable.adwg(1990427396), StringTable.adwg(1990429891));
			}
			else
			{
				data = inCanvas.GetAs(StringTable.adwg(1990427412), string.Empty);
			}
			// The stream is left open because GDI+ needs it for the life of the returned image.
			System.Drawing.Image image = System.Drawing.Image.FromStream(new System.IO.MemoryStream(data));
			return (System.Drawing.Bitmap)image;
		}
		/// <summary>
		/// Creates an ImageGlue Canvas object from a GDI+ Bitmap.
		/// </summary>
		[
		System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Creates an ImageGlue Canvas object from a GDI+ Bitmap.")
		]
		public static Canvas MakeCanvas(System.Drawing.Bitmap inBitmap)
		{
			if (inBitmap.Width == 0 || inBitmap.Height == 0)
			{
				throw IGException.Create(StringTable.adwg(1990427428));
			}
			// The initial capacity allows three bytes per pixel plus 200, so a 100 by 50 bitmap
			// starts at 15,200 bytes, and the stream grows if needed.
			MemoryStream stream = new MemoryStream(inBitmap.Width * inBitmap.Height * 3 + 200);
			inBitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
			// GetBuffer still works on a closed MemoryStream, so closing here keeps the data.
			stream.Close();
			Canvas digestual = new Canvas();
			digestual.DrawData(stream.GetBuffer(), StringTable.adwg(1990209296), string.Empty);
			return digestual;
		}
	}
}
